// Stands in for UnityEngine.SpriteRenderer: holds a sprite, a colour and a sorting order; draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_SortingOrder;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }
}
