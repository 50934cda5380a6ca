// Stand-in for Unity's UI components (UnityEngine.UI): the fields the scripts read and write.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour { }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}
