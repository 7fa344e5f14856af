// Stands in for UnityEngine.SpriteRenderer: holds a sprite, a colour and a sorting order; draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [SerializeField] Sprite shownSprite;
        [SerializeField] Color tint = Color.white;
        [SerializeField] int drawOrder;

        public Sprite sprite { get => shownSprite; set => shownSprite = value; }
        public Color color { get => tint; set => tint = value; }
        public int sortingOrder { get => drawOrder; set => drawOrder = value; }
    }
}
