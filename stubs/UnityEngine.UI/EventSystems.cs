// Stands in for UnityEngine.EventSystems: pointer-down events and the data handed to their handlers.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        /// <summary>The object the pointer is over (the one pressed, not the handler's).</summary>
        public GameObject pointerEnter;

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
                var data = new PointerEventData { pointerEnter = target };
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
