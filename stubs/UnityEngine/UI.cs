// Stand-in for the Unity engine's UnityEngine.UI: a text and an input field, with no drawing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
