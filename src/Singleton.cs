using UnityEngine;

/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : MonoSingleton<MyClassName> {}
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    // Check to see if we're about to be destroyed.
    private static bool applicationIsQuitting = false;

    public MonoSingleton()
    {
        if (_instance == null)
        {
            _instance = this as T;
            applicationIsQuitting = false;
        }

#if UNITY_EDITOR
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnEditorSceneLoaded;
#endif
    }

    #if UNITY_EDITOR
	private void OnEditorSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode load)
    {
        Debug.Log("OnEditorSceneLoaded()");
        _instance = null;
    }
    #endif

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting) {
                return null;
            }
            return _instance;
        }
    }

    public static bool HasInstance
    {
        get { return !IsDestroyed; }
    }

    public static bool IsDestroyed
    {
        get
        {
            if (_instance == null)
            {
                return true;
            }
            return false;
        }
    }

	#if UNITY_EDITOR
	[System.NonSerialized]
	#endif
	private static T _instance;

    protected virtual void OnDestroy()
    {
        if (_instance != this) return;
        _instance = null;
        applicationIsQuitting = true;
    }

    protected virtual void OnApplicationQuit()
    {
        if (_instance != this) return;
        _instance = null;
        applicationIsQuitting = true;
    }
}
