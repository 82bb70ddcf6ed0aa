// Plain stand-in of the Unity engine's UI scripting API, not the engine: nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; }
    }

    public class Text : Component
    {
        public string text { get; set; }
    }
}
