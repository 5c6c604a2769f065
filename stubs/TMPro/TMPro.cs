// Stand-in for TextMesh Pro (TMPro): text components that keep their text; the renderer stand-in draws nothing.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
