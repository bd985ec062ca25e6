// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and TextMeshPro's TMP_Text:
// the controls keep their values and the event system keeps the selection. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class EventSystem : MonoBehaviour
    {
        static EventSystem instance;
        /// <summary>The scene's event system; made when a scene has none.</summary>
        public static EventSystem current => instance ? instance : instance = new GameObject("EventSystem").AddComponent<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        protected virtual void Start() { }
        public virtual void OnSelect(BaseEventData eventData) { }
        protected bool IsPressed() => false;
        public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }
    public class Button : Selectable { }
    public class Image : MonoBehaviour { }
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
    public class Text : MonoBehaviour
    {
        public string text;
    }
    public class InputField : Selectable
    {
        public string text;
    }
    public class Slider : Selectable
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
