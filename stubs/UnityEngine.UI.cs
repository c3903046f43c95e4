// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent (UnityEngine.Events): state only, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [Serializable] class PersistentCall { public Component target; public string method; }
        // the calls wired in the scene (the host's part, as the editor's): RemoveAllListeners keeps them
        List<PersistentCall> persistentCalls;
        [NonSerialized] List<UnityAction> listeners;
        List<PersistentCall> PersistentCalls => persistentCalls ?? (persistentCalls = new List<PersistentCall>());
        List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());
        public void AddPersistentListener(Component target, string method) => PersistentCalls.Add(new PersistentCall { target = target, method = method });
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveAllListeners() => Listeners.Clear();
        public void Invoke()
        {
            foreach (var p in PersistentCalls.ToArray()) Engine.Call(p.target, p.method, null);
            foreach (var l in Listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image { get => GetComponent<Image>(); }
        public bool IsActive() => isActiveAndEnabled;
        /// <summary>
        /// Reads only the interactable field; Unity also returns false when an enclosing
        /// CanvasGroup disallows interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Setting value neither clamps it nor raises an event, unlike Unity's Slider.
        /// </summary>
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Only imported by the scripts.</summary>
    public interface IEventSystemHandler { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only imported by the scripts.</summary>
    public interface ILocalUser { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
