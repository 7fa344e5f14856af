// Stands in for UnityEngine.EventSystems: pointer-down events and the data handed to their handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        /// <summary>The object the pointer is over (the one pressed, not the handler's).</summary>
        public GameObject pointerEnter;
        /// <summary>The object whose handler took the press.</summary>
        public GameObject pointerPress;

        /// <summary>
        /// Host call: a press on target. The nearest active object from target up its parents that has
        /// enabled IPointerDownHandler components gets OnPointerDown on each. Returns false when none did.
        /// </summary>
        public static bool Press(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                var data = new PointerEventData { pointerEnter = target, pointerPress = t.gameObject };
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (!(c is IPointerDownHandler handler)) continue;
                    if (c is Behaviour b && !b.enabled) continue;
                    handler.OnPointerDown(data);
                    handled = true;
                }
                if (handled) return true;
            }
            return false;
        }
    }
}
