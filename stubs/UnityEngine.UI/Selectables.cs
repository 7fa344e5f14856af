// Stands in for UnityEngine.UI's Selectable, Button, Toggle and InputField, with host calls that press, flip and type into them.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>Whether a user could use it now: interactable, enabled and active in the hierarchy.</summary>
        protected bool Usable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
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
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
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
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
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
