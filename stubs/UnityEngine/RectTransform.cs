// Stand-in for UnityEngine.RectTransform: a Transform with a rectangle size (values only).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
