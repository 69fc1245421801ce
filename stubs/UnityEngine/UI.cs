// Stand-in for the Unity engine's UI components: only what the game's scripts call. Nothing renders.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Component
    {
        public string text { get; set; }
    }
}
