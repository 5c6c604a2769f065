// Stand-in for the Persian text shaper: the renderer stand-in draws nothing, so the text stays in logical order.
namespace System.Collections
{
    public static class Fa
    {
        public static string faConvert(this string s)
        {
            return s;
        }
    }
}
