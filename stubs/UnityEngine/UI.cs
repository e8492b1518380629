// Stand-in for the Unity engine, written from the game's calls: UI, events and scene loading.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Not a MonoBehaviour here, unlike Unity's, so it gets no messages.
    /// </summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded after the current frame.
        public static void LoadScene(string sceneName)
        {
            Engine.next = sceneName;
        }
    }
}
