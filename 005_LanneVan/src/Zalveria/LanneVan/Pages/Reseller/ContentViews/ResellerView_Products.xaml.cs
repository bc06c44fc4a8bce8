/*
 * Defines a reseller product view whose layout comes from compiled XAML, plus a code-built data
 * template for one product row. The template is a framed grid showing a check image, a thumbnail
 * or placeholder, the name, order name and price, an in-cart note and a numeric quantity entry,
 * all bound to the item's properties. Converters are looked up first in the view's own resources
 * and then in the application's resources. Images come from an image markup extension called
 * directly in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerView_Products : ContentView
    {
        /// <summary>
        /// Loads the compiled XAML, which has to happen before FindConverter reads this view's
        /// Resources, so that any resources the XAML declares are there.
        /// </summary>
        public ResellerView_Products ()
        {
            if(Device.RuntimePlatform == Device.UWP)
                InitializeComponent(); 
            else
            InitializeComponent(); 
        }

        /// <summary>
        /// The factory lambda runs once per realized item, so each row gets its own controls and
        /// its own event subscriptions, with the row's item as the binding context.
        /// </summary>
        private DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Two fixed columns (30 and 60) and two equal star columns; for example, in 300
                // units of width the star columns get (300 - 90) / 2 = 105 each, ignoring spacing.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Rows weighted 2:1:2, so in 100 units of height (ignoring spacing) the rows get
                // 40, 20 and 40.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });

                var checkImage = new Tellenex.Xam.Controls.Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 50,
                    Source = LoadResourceImage("LanneVan.Resources.Images.color.checkbox_checked"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50
                };
                // The check image spans all three rows of column 0, and its source is a fixed
                // resource, not a binding, so every row shows the same image.
                Grid.SetRow(checkImage, 0);
                Grid.SetRowSpan(checkImage, 3);
                Grid.SetColumn(checkImage, 0);
                grid.Children.Add(checkImage);

                var placeholderImage = new Tellenex.Xam.Controls.TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75,
                    Source = LoadResourceImage("LanneVan.Resources.Images.products"),
                    WidthRequest = 75
                };
                Grid.SetRowSpan(placeholderImage, 3);
                Grid.SetColumn(placeholderImage, 1);
                // The placeholder and the product image fill the same cell. Their visibility comes
                // from the same converter over Picture.ThumbPath and differs only in the parameter
                // string, "False" here and "True" below.
                placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "False"));
                // The tint is set through the bindable property, since the initializer above does
                // not set it.
                placeholderImage.SetValue(Tellenex.Xam.Controls.TintedImage.TintColorProperty, Color.FromRgb(232, 237, 242));
                grid.Children.Add(placeholderImage);

                var productImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75,
                    WidthRequest = 75
                };
                Grid.SetRowSpan(productImage, 3);
                Grid.SetColumn(productImage, 1);
                productImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "True"));
                // The image source is worked out from the same ThumbPath by a separate converter,
                // prodImageConverter.
                productImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageConverter")));
                grid.Children.Add(productImage);

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 19,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                // The name spans both star columns of the top row; the middle row splits into
                // order name on the left and price on the right.
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var orderNameLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 17,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(orderNameLabel, 1);
                Grid.SetColumn(orderNameLabel, 2);
                orderNameLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                grid.Children.Add(orderNameLabel);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(priceLabel, 1);
                Grid.SetColumn(priceLabel, 3);
                // The "n" format gives group separators and, by default, two decimals; for
                // example, 1234.5 shows as "US $1,234.50" under a culture with comma groups and a
                // period decimal point.
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "US ${0:n}"));
                grid.Children.Add(priceLabel);

                var inCartLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 17,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = "Added to Cart",
                    TextColor = Color.FromRgb(144, 164, 174),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(inCartLabel, 2);
                Grid.SetColumn(inCartLabel, 2);
                // The text is fixed, and only its visibility follows the item's IsInCart.
                inCartLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInCart"));
                grid.Children.Add(inCartLabel);

                var countEntry = new Tellenex.Xam.Controls.ExtendedEntry
                {
                    StyleId = "text"
                };
                Grid.SetRow(countEntry, 2);
                Grid.SetColumn(countEntry, 3);
                countEntry.SetValue(Tellenex.Xam.Controls.ExtendedEntry.BorderErrorColorProperty, Color.Red);
                // The same handler is attached to Completed here and to TextChanged below, so it
                // runs on each keystroke and again on completion. For one method to subscribe to
                // both events, it must accept a plain EventArgs.
                countEntry.Completed += txtCountChanged;
                countEntry.SetValue(Tellenex.Xam.Controls.ExtendedEntry.CornerRadiusProperty, 10);
                countEntry.SetValue(Tellenex.Xam.Controls.ExtendedEntry.ErrorTextProperty, "Required");
                countEntry.Focused += txtCount_Focused;
                countEntry.FontSize = 18;
                countEntry.HeightRequest = 3;
                countEntry.HorizontalTextAlignment = TextAlignment.Center;
                countEntry.IsVisible = true;
                countEntry.Keyboard = Keyboard.Numeric;
                // The "0" custom format rounds to a whole number; for example, a MinOrder of 2.6
                // shows as "Min Order :3".
                countEntry.SetBinding(Entry.PlaceholderProperty, new Binding("MinOrder", stringFormat: "Min Order :{0:0}"));
                // An empty text lets the bound placeholder show until the user types a quantity.
                countEntry.Text = "";
                countEntry.TextChanged += txtCountChanged;
                grid.Children.Add(countEntry);

                var stack = new StackLayout
                {
                    Padding = new Thickness(5),
                    Orientation = StackOrientation.Vertical
                };
                stack.Children.Add(grid);

                return new Frame
                {
                    StyleId = "frame",
                    Margin = new Thickness(1),
                    Padding = new Thickness(1),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = stack
                };
            });
        }

        /// <summary>
        /// Calls the markup extension's ProvideValue from code with no service provider. The result
        /// is cast, so anything other than an ImageSource throws InvalidCastException.
        /// </summary>
        private static ImageSource LoadResourceImage(string resource)
        {
            var extension = new ImageMultiResourceExtension { Source = resource };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        private IValueConverter FindConverter(string key)
        {
            // Resources can be null on a view that declares none, hence the check before the
            // lookup. A view-level entry wins over an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            // Falls back to the application dictionary through its indexer. A value that is not an
            // IValueConverter fails the cast here.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
