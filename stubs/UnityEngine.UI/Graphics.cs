// Stands in for UnityEngine.UI's Graphic, Text and Image: UI components that hold a colour, text or sprite (nothing is drawn).
namespace UnityEngine.UI
{
    /// <summary>Base of UI visuals; iTween's FadeTo and ColorTo change color (alpha included).</summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color tint = Color.white;

        public virtual Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string content = "";

        public virtual string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite shownSprite;
        [SerializeField] float fill = 1f;

        public Sprite sprite
        {
            get { return shownSprite; }
            set { shownSprite = value; }
        }

        /// <summary>Share of the image shown, 0 to 1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>Would size the rect to the sprite; nothing is drawn here, so it keeps its size.</summary>
        public void SetNativeSize() { }
    }
}
