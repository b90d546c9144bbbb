// Stand-in for the game engine's UI, events and scene loading (not the real engine).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Maps the screen point onto the rect as onto a full-screen canvas: the screen centre falls
        /// on the rect's centre, scaled by the rect's height over the screen's.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            float scale = rect.rect.height / Screen.height;
            localPoint = rect.rect.center + (screenPoint - new Vector2(Screen.width * 0.5f, Screen.height * 0.5f)) * scale;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public sealed class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Button : MonoBehaviour
    {
        public sealed class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        /// <summary>What a click does: calls every listener in order.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    /// <summary>
    /// A load takes effect at the end of the frame: every root object not kept by DontDestroyOnLoad
    /// is destroyed, the scene becomes active and sceneLoaded is raised so that the host builds its
    /// objects. A scene's build index is the order in which it was first loaded.
    /// </summary>
    public static class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static string pending;
        static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { pending = names[sceneBuildIndex]; }
        public static Scene GetActiveScene() { return active; }

        internal static void FinishLoad()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            foreach (Transform t in Engine.roots.ToArray())
            {
                if (!t.gameObject.dont_destroy)
                {
                    Engine.DestroyNow(t.gameObject);
                }
            }
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            active = new Scene { name = name, buildIndex = names.IndexOf(name) };
            if (sceneLoaded != null)
            {
                sceneLoaded(active, LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            names.Clear();
            pending = null;
            active = new Scene();
            sceneLoaded = null;
        }
    }
}
