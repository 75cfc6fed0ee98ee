// Stand-in for the game engine's UI text (UnityEngine.UI.Text): it keeps the string for the host to
// show; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
