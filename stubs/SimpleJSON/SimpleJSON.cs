// Stand-in for the SimpleJSON plugin: src only names its namespace in a using line.
namespace SimpleJSON
{
    internal static class Marker
    {
    }
}
