// Stand-in for P42.Utils: the namespace the app imports (`using P42.Utils;`); no member of it is called (headless).
namespace P42.Utils
{
    static class NamespaceMarker
    {
    }
}
