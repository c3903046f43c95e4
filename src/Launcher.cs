/*
 * Startup scene: picks a quality level from device memory, sets the language from the device
 * culture with English as default, then loads the Loading scene asynchronously and tells it
 * through Session to load Menus next.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Linq;

public class Launcher : MonoBehaviour 
{
    [Serializable]
    public struct MemoryQuality
    {
        public int memorySize;
        public string levelName;
    }

    public MemoryQuality[] QualityLevels;

    void Awake()
	{
        SetQuality();

        SetLanguage();

        StartCoroutine(LoadMainMenu());
    }

    private void SetLanguage()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        languageManager.VerboseLogging = true;

        languageManager.defaultLanguage = "en";

        SmartCultureInfo systemLanguage = languageManager.GetDeviceCultureIfSupported();
        if (systemLanguage != null)
            languageManager.ChangeLanguage(systemLanguage);

        LanguageManager.SetDontDestroyOnLoad();
    }

    private void SetQuality()
    {
        Application.targetFrameRate = 60;

        var memorySize = SystemInfo.systemMemorySize;

        bool qualityIsSet = false;
        // The first entry whose memorySize exceeds device memory wins, so entries are expected in
        // ascending order: with {2048 Low, 4096 Medium}, a 3000 MB device gets Medium.
        foreach(MemoryQuality memorytype in QualityLevels)
        {
            if (memorySize >= memorytype.memorySize)
                continue;

            int qualityLevel = Array.IndexOf(QualitySettings.names, memorytype.levelName);
            QualitySettings.SetQualityLevel(qualityLevel);
            qualityIsSet = true;
            break;
        }

        if (qualityIsSet)
            return;

        // When no threshold exceeds device memory, the last entry is used; with an empty
        // QualityLevels, Last throws.
        QualitySettings.SetQualityLevel(Array.IndexOf(QualitySettings.names, QualityLevels.Last().levelName));

    }

    private IEnumerator LoadMainMenu()
    {
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        AsyncOperation loader = SceneManager.LoadSceneAsync("Loading");
        // Set in the same frame as the load starts, before the Loading scene activates and reads
        // it.
        Session.Instance.LoaderScreenName = "Menus";

        while(!loader.isDone)
        {
            yield return 0;
        }

        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

}
