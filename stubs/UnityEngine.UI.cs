// Stand-in for Unity's UI components: the fields the game's scripts set, kept for the host's
// screen. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }
}
