// Stands in for UnityEngine.UI's Selectable, Button, Toggle and InputField, with host calls that press, flip and type into them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool canInteract = true;

        public bool interactable
        {
            get { return canInteract; }
            set { canInteract = value; }
        }

        /// <summary>Whether a user could use it now: interactable, enabled and active in the hierarchy.</summary>
        protected bool Usable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable
    {
        [SerializeField] UnityEvent clicked = new UnityEvent();

        public UnityEvent onClick
        {
            get { return clicked; }
        }

        /// <summary>Host call: a tap. Invokes onClick when usable; returns whether it did.</summary>
        public bool Click()
        {
            if (!Usable()) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool ticked;

        public bool isOn
        {
            get { return ticked; }
            set { ticked = value; }
        }

        /// <summary>Host call: a tap. Flips isOn when usable; returns whether it did.</summary>
        public bool Click()
        {
            if (!Usable()) return false;
            isOn = !isOn;
            return true;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string content = "";
        [SerializeField] UnityEvent<string> editEnded = new UnityEvent<string>();

        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }

        public UnityEvent<string> onEndEdit
        {
            get { return editEnded; }
        }

        /// <summary>Host call: the user types text and ends the edit. Returns false when not usable.</summary>
        public bool Type(string text)
        {
            if (!Usable()) return false;
            this.text = text;
            onEndEdit.Invoke(this.text);
            return true;
        }
    }
}
