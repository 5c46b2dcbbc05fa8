// Stand-in for Unity's SpriteRenderer (UnityEngine can't be had here): the sprite and tint are kept, nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
