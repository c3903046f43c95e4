/*
 * Keeps one lazily created store of objects keyed by a fixed set of sections. It writes that store
 * to savegame.dat under the app's persistent data path with BinaryFormatter, and reads it back
 * from there. save serializes the whole instance and overwrites the file. load deserializes a copy
 * and moves its known sections into the live instance, so references to Instance stay valid. Both
 * log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable()]
public class SettingsStorage
{
    public enum Section
    {
        Upgrades,
        Achievements,
        Missions
    }
    /// <summary>
    /// Values are held as object, so each stored value must itself be serializable for
    /// BinaryFormatter to save it.
    /// </summary>
    public Dictionary<Section, object> props = new Dictionary<Section, object>();

    private static SettingsStorage _instance = null;
    private static string filePath;

    public static SettingsStorage Instance { get { return _instance == null ? _instance = new SettingsStorage() : _instance; } }

    static SettingsStorage()
    {
		string fileName = "savegame.dat";
        filePath = System.IO.Path.Combine(Application.persistentDataPath, fileName);
    }

    private SettingsStorage() { }

    public object this[Section key]
    {
        get
        {
            // A missing section throws inside the dictionary and becomes null here, so callers
            // can't tell an absent section from a stored null.
            try
            {
                return props[key];
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        // Adds or replaces one section without touching the others.
        set
        {
            props[key] = value;
        }
    }
    public static void save()
    {
        Stream stream = null;
        try
        {
            IFormatter formatter = new BinaryFormatter();
            // FileMode.Create creates or truncates the file, so each save replaces the previous
            // one as a whole.
            stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
            formatter.Serialize(stream, Instance);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Config saving failed: " + ex.Message);
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }
    }

    public static bool load()
    {
        Stream stream = null;
        try
        {
            IFormatter formatter = new BinaryFormatter();
            stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            var loadedInstance = (SettingsStorage)formatter.Deserialize(stream);
            // Sections that aren't defined members of the enum are skipped. Sections already in
            // Instance but absent from the file keep their current values.
            foreach (Section sect in loadedInstance.props.Keys)
                if (System.Enum.IsDefined(typeof(Section), sect))
                    Instance[sect] = loadedInstance[sect];
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("Config loading failed: " + ex.Message);
            // A missing file, a read error or a file that doesn't deserialize to SettingsStorage
            // ends here with false; the log carries only the exception message.
            return false;
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }
        return true;
    }

    /// <summary>
    /// Removes the save file on disk; the in-memory Instance is left as it is.
    /// </summary>
    public static void DeleteConfigFile()
    {
        File.Delete(filePath);
        Debug.LogWarning(filePath + " deleted!");
    }
}
