/*
 * Runs in the Loading scene: frees unused assets and forces a collection, then takes the target
 * scene from Session, clears it and loads that scene asynchronously at below-normal background
 * priority.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour 
{
    private IEnumerator LoadScreenAsync(string screenName)
    {
        if (screenName == string.Empty)
            yield break;

        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        AsyncOperation loader = SceneManager.LoadSceneAsync(screenName);

        while (!loader.isDone)
        {
            yield return 0;
        }

        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    void Awake () 
    {
		Resources.UnloadUnusedAssets();
		GC.Collect();

        string loadScreenName = Session.Instance.LoaderScreenName;
        // Cleared before loading, so a later load of this scene with no new name set stops at the
        // empty-name check.
        Session.Instance.LoaderScreenName = string.Empty;
        StartCoroutine(LoadScreenAsync(loadScreenName));
    }
}
