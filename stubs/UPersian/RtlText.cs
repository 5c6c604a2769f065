// Stand-in for UPersian's RtlText: a Text whose BaseText is the logical text (the renderer stand-in draws nothing).
namespace UPersian.Components
{
    public class RtlText : UnityEngine.UI.Text
    {
        public string BaseText
        {
            get { return base.text; }
            set { base.text = value; }
        }
    }
}
