/*
 * Resolves a resource name to an image source by searching the manifest resources of every loaded
 * non-dynamic assembly. If no assembly holds a match, it falls back to the plain name.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Extensions
{
    public static class ResourceExtensions
    {
        // an embedded image named without its file extension, from whichever loaded assembly holds it
        public static ImageSource FromResource(this string resource)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                // A name matches exactly or with one more dot-separated suffix. For resource a.b,
                // a.b.png matches, but a.b.c.png does not, because no further dot may follow.
                var name = assembly.GetManifestResourceNames().FirstOrDefault(x => x == resource || x.StartsWith(resource + ".", StringComparison.Ordinal) && x.IndexOf('.', resource.Length + 1) < 0);
                if (name != null)
                    return ImageSource.FromResource(name, assembly);
            }
            return ImageSource.FromResource(resource);
        }
    }
}
