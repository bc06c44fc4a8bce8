/*
 * Markup extensions that let XAML in the standard forms namespace look up translated text or
 * embedded images. Both image extensions delegate to FromResource, which resolves a name against
 * the manifest resources of the assembly that holds App.
 */
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "LanneVan")]

namespace LanneVan
{
    [ContentProperty(nameof(Text))]
    public class MLExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return MultiLanguage.Translate(Text);
        }
    }

    [ContentProperty(nameof(Source))]
    public class ImageMultiResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageExtension.FromResource(Source);
        }
    }

    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageExtension.FromResource(Source);
        }
    }

    public static class ImageExtension
    {
        public static ImageSource FromResource(string Resource)
        {
            if (string.IsNullOrEmpty(Resource))
                return null;
            Assembly assembly = typeof(App).Assembly;
            string[] names = assembly.GetManifestResourceNames();
            // An exact match wins; otherwise the name plus exactly one further dot segment is
            // accepted. For example, "Img.logo" matches "Img.logo.png" but not
            // "Img.logo.dark.png". Failing both, the given name passes through unchanged.
            string name = names.FirstOrDefault(x => x == Resource)
                ?? names.FirstOrDefault(x => x.StartsWith(Resource + ".", StringComparison.Ordinal) && x.IndexOf('.', Resource.Length + 1) < 0)
                ?? Resource;
            return ImageSource.FromResource(name, assembly);
        }
    }
}
