// Stand-in for Forms9Patch: Image, Fill, ImageSource.FromMultiResource and the ImageMultiResource markup extension (headless: the source is kept, not drawn).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms9Patch
{
    public enum Fill
    {
        None,
        Fill,
        AspectFill,
        AspectFit,
        Tile,
        NinePatch
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(Xamarin.Forms.ImageSource), typeof(Image), null);
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Fill), typeof(Image), Fill.Fill);
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(Image), Color.Default);
        public static readonly BindableProperty CapInsetsProperty = BindableProperty.Create(nameof(CapInsets), typeof(Thickness), typeof(Image), new Thickness(-1));

        [Xamarin.Forms.TypeConverter(typeof(ImageSourceConverter))]
        public Xamarin.Forms.ImageSource Source { get => (Xamarin.Forms.ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Fill Fill { get => (Fill)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
        public Thickness CapInsets { get => (Thickness)GetValue(CapInsetsProperty); set => SetValue(CapInsetsProperty, value); }
    }

    public static class ImageSource
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Xamarin.Forms.ImageSource FromMultiResource(string resourceId, Assembly assembly = null)
        {
            if (string.IsNullOrEmpty(resourceId))
                throw new ArgumentNullException(nameof(resourceId));
            return new MultiResourceImageSource(resourceId, assembly ?? Assembly.GetCallingAssembly());
        }
    }

    // An embedded resource named by its id without extension, e.g. "App.Images.logo" for "App.Images.logo.png" or "App.Images.logo@2x.png".
    sealed class MultiResourceImageSource : StreamImageSource
    {
        static readonly Regex Suffix = new Regex(@"^(@\d+(\.\d+)?x)?\.[A-Za-z0-9]+$");

        readonly string resourceId;
        readonly Assembly assembly;

        public MultiResourceImageSource(string resourceId, Assembly assembly)
        {
            this.resourceId = resourceId;
            this.assembly = assembly;
            Stream = token => Task.FromResult(Open());
        }

        Stream Open()
        {
            var name = assembly.GetManifestResourceNames()
                .Where(n => n == resourceId || n.StartsWith(resourceId, StringComparison.Ordinal) && Suffix.IsMatch(n.Substring(resourceId.Length)))
                .OrderBy(n => n.Length)
                .FirstOrDefault();
            return name == null ? null : assembly.GetManifestResourceStream(name);
        }

        public override string ToString() => "Resource: " + resourceId;
    }

    [ContentProperty(nameof(Source))]
    public class ImageMultiResourceExtension : IMarkupExtension<Xamarin.Forms.ImageSource>
    {
        public string Source { get; set; }

        public Xamarin.Forms.ImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;
            var root = (serviceProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject;
            var assembly = root?.GetType().Assembly ?? Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
            return ImageSource.FromMultiResource(Source, assembly);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
