/*
 * Builds a product tile in code: a framed two-row grid with an 80-unit image row above a 40-unit
 * name row. The image row stacks two 75-unit images. Both bind their visibility to PartTypeIcon
 * through the same converter, with parameters "False" and "True", so the converter picks between a
 * generic products image and the part-type icon. Converters are fetched through
 * FindStaticResource.
 */
using LanneVan.Models.Api;
using LanneVan.Models.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models.Job;
using Tellenex.Xam.Core.Tools;
using P42.Utils;
using TellenexControls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Home : ContentView
    {
        public CustomerView_Home()
        {

            InitializeComponent();
        }

        private View CreateProductItemView()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false
            };
            // A dynamic resource lets the background follow the resource if the theme dictionary
            // changes at runtime.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var imageStack = new StackLayout();
            Grid.SetRow(imageStack, 0);

            var defaultImage = new TellenexControls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75
            };
            // This image gets parameter "False" and the part-type image below gets "True", so one
            // converter can answer differently for each image from the same PartTypeIcon value.
            defaultImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PartTypeIcon",
                converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                converterParameter: "False"));
            // The markup extension is called directly, outside XAML, with no service provider, and
            // its result is cast to an image source.
            defaultImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
            {
                Source = "LanneVan.Resources.Images.products"
            }).ProvideValue(null);
            defaultImage.SetDynamicResource(TellenexControls.TintedImage.TintColorProperty, "ImageTintcolor");
            defaultImage.WidthRequest = 75;
            imageStack.Children.Add(defaultImage);

            var partTypeImage = new TellenexControls.Image
            {
                HeightRequest = 75
            };
            partTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PartTypeIcon",
                converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                converterParameter: "True"));
            // The same PartTypeIcon value also supplies the icon itself, turned into a source by
            // the "FromResource" converter.
            partTypeImage.SetBinding(TellenexControls.Image.SourceProperty, new Binding("PartTypeIcon",
                converter: (IValueConverter)FindStaticResource("FromResource")));
            partTypeImage.WidthRequest = 75;
            imageStack.Children.Add(partTypeImage);

            grid.Children.Add(imageStack);

            var nameLabel = new TellenexControls.Label
            {
                AutoFit = TellenexControls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            Grid.SetRow(nameLabel, 1);
            // None of these bindings sets a source, so they resolve against the BindingContext
            // that the tile inherits.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Looks in the view's own resources first and then in the application's. A missing key
        /// gives null, which the call sites pass on as no converter.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
