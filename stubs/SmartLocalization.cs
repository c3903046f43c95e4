// Stand-in for SmartLocalization: a LanguageManager over the game's language files (Resources/Localization/
// Language.<code>.txt, key=value lines). A missing key gives null, as the library does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public SmartCultureInfo(string languageCode, string englishName) { this.languageCode = languageCode; this.englishName = englishName; }
    }

    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        public string defaultLanguage = "en";
        public bool VerboseLogging;
        public Action<LanguageManager> OnChangeLanguage;

        public static bool HasInstance => instance;
        public static LanguageManager Instance
        {
            get
            {
                if (!instance)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    instance.Load(instance.defaultLanguage);
                }
                return instance;
            }
        }

        static TextAsset File(string code) => Resources.Load<TextAsset>("Localization/Language." + code);

        bool Load(string code)
        {
            var file = File(code);
            if (file == null) return false;
            texts.Clear();
            foreach (var line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
            }
            if (VerboseLogging) Debug.Log("LanguageManager: loaded " + code + " (" + texts.Count + " keys)");
            return true;
        }

        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            var code = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // englishName is also set to the two-letter code, not to an English language name.
            return File(code) != null ? new SmartCultureInfo(code, code) : null;
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            if (Load(culture.languageCode)) OnChangeLanguage?.Invoke(this);
        }

        public static void SetDontDestroyOnLoad() => DontDestroyOnLoad(Instance.gameObject);

        public string GetTextValue(string key) => key != null && texts.TryGetValue(key, out var v) ? v : null;
    }
}
