// Stands in for UnityEngine.UI's Graphic, Text and Image: UI components that hold a colour, text or sprite (nothing is drawn).
namespace UnityEngine.UI
{
    /// <summary>Base of UI visuals; iTween's FadeTo and ColorTo change color (alpha included).</summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Share of the image shown, 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Would size the rect to the sprite; nothing is drawn here, so it keeps its size.</summary>
        public void SetNativeSize() { }
    }
}
