// Stand-in for the engine: SceneManagement (through the player's hook), EventSystems, and the Video/Rendering namespaces.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: builds scene N after the loop has destroyed the objects of the current one.
        public static Action<int> sceneBuilder;
        internal static int requested = -1;
        public static void LoadScene(int sceneBuildIndex) { requested = sceneBuildIndex; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public class EventSystem : Behaviour
    {
        static EventSystem currentSystem;
        // The scene's event system; one is made if the scene has none.
        public static EventSystem current
        {
            get => currentSystem ? currentSystem : currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            set => currentSystem = value;
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

// Namespaces that src/ imports (dlgbox.cs, asi_logice.InitConnectionsProperties.cs) and takes nothing from.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
