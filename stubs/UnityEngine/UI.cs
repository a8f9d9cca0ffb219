// Stand-in for Unity's UI (UnityEngine.UI): the graphics and controls Paper Lotus uses.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool IsActive() => isActiveAndEnabled;
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize() { }
    }
    public class Slider : MonoBehaviour { public float value; }
}
