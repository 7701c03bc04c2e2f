// Stand-in for the Unity engine's UI (UnityEngine.UI): the values of texts, images and sliders.
// Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
