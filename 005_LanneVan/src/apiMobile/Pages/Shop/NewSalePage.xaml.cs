/*
 * Builds in code the view for one product card on the sales page: a picture area, name, price, an
 * optional discount ribbon with the old price, and an add-to-cart button. CreateProductTemplate
 * creates every element, lays it out in a grid and binds it to properties of the bound product
 * item (Picture.ThumbPath, Name, Price, DiscountPrice, IsDiscount, ID). Converters come from
 * FindStaticResource, which checks the page's own resources before the application's. The cart
 * button's click goes to btnAddToCart_Clicked, and the button carries the product's ID.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.CustomControls;

using Grid = Xamarin.Forms.Grid;

using Image = Tellenex.Xam.Controls.Image;
using Label = Tellenex.Xam.Controls.Label;
using TintedImage = Tellenex.Xam.Controls.TintedImage;

namespace LanneVan.Pages.Shop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSalePage : ContentPage
    {
        
        
        public NewSalePage()
        {
            // Loads the page's XAML, which also fills the page Resources that FindStaticResource
            // searches first, so it has to run before any template is built.
            this.InitializeComponent();
        }

        /// <summary>
        /// Looks a resource up by key, page level first and application level second, so a page
        /// entry overrides an application entry with the same key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // Reached when the page has no resources or lacks the key; the application
            // dictionary's indexer decides what happens if the key is missing there too.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a new, unshared element tree on each call, with the cart click handler attached
        /// to that tree's button; every value inside comes from bindings to the item's properties.
        /// </summary>
        private View CreateProductTemplate()
        {
            // Colour components are given as fractions from 0 to 1 with alpha 1, so both colours
            // are fully opaque.
            var accentColor = new Color(0.8980392217636108, 0.2235294133424759, 0.2078431397676468, 1d);
            var lightTextColor = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1d);
            // All three converters are cast to IValueConverter, so a resource under one of these
            // keys that is of another type fails the cast here.
            var imageIsVisibleConverter = (IValueConverter)FindStaticResource("prodImageIsVisibleConverter");
            var imageConverter = (IValueConverter)FindStaticResource("prodImageConverter");
            var currencyConverter = (IValueConverter)FindStaticResource("Currency");

            var frame = new Frame
            {
                StyleId = "frame",
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 5f,
                HasShadow = false
            };

            // Two columns: the first takes all remaining width, the second is fixed at 30. Four
            // rows: the picture row stretches, the name row sizes to its text, then fixed rows of
            // 25 for prices and 35 for the cart bar.
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

            // Placeholder image shown when the product has no picture
            var placeholderImage = new TintedImage
            {
                Margin = new Thickness(5),
                Aspect = Aspect.AspectFit,
                HeightRequest = 140d,
                WidthRequest = 140d
            };
            Grid.SetRow(placeholderImage, 0);
            Grid.SetColumn(placeholderImage, 0);
            Grid.SetColumnSpan(placeholderImage, 2);
            // Both images bind the same path through the same converter but pass opposite
            // parameters ("False" here, "True" for the product image), so one converter can decide
            // which of the two is visible.
            placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: imageIsVisibleConverter, converterParameter: "False"));
            placeholderImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);
            placeholderImage.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");
            grid.Children.Add(placeholderImage);

            var productImage = new Image
            {
                Margin = new Thickness(5),
                HeightRequest = 140d,
                WidthRequest = 140d
            };
            Grid.SetRow(productImage, 0);
            Grid.SetColumn(productImage, 0);
            Grid.SetColumnSpan(productImage, 2);
            productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: imageIsVisibleConverter, converterParameter: "True"));
            // The thumbnail path goes through a second converter to become the image source, and
            // the visibility comes from the first.
            productImage.SetBinding(Image.SourceProperty, new Binding("Picture.ThumbPath", converter: imageConverter));
            grid.Children.Add(productImage);

            var nameLabel = new Label
            {
                Padding = new Thickness(5, 0, 5, 0),
                FontAttributes = FontAttributes.None,
                FontSize = 14d,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 0);
            // Every row element spans both columns, so the fixed 30-wide column never holds
            // content of its own here.
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            var priceLabel = new MultiLabel
            {
                Padding = new Thickness(5, 0, 5, 0),
                FontFamily = "Medium",
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(priceLabel, 2);
            Grid.SetColumn(priceLabel, 0);
            Grid.SetColumnSpan(priceLabel, 2);
            // The price is formatted by the currency converter; "{0}" leaves the converted text
            // unchanged. Value2 is set once from the "Pcs" text rather than bound.
            priceLabel.SetBinding(MultiLabel.Value1Property, new Binding("Price", converter: currencyConverter, stringFormat: "{0}"));
            priceLabel.Value2 = (string)((IMarkupExtension)new MLExtension { Text = "Pcs" }).ProvideValue(null);
            grid.Children.Add(priceLabel);

            // Diagonal ribbon over the image for discounted products
            var discountLabel = new Label
            {
                Margin = new Thickness(-35, 20, 0, 0),
                Padding = new Thickness(40, 0, 40, 0),
                FontFamily = "Medium",
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Rotation = -45d,
                TextColor = lightTextColor,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(discountLabel, 0);
            Grid.SetColumn(discountLabel, 0);
            Grid.SetColumnSpan(discountLabel, 2);
            discountLabel.SetValue(Label.BackgroundColorProperty, accentColor);
            discountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDiscount"));
            // Visibility follows IsDiscount, but the text is fixed.
            discountLabel.Text = (string)((IMarkupExtension)new MLExtension { Text = "Discount" }).ProvideValue(null);
            grid.Children.Add(discountLabel);

            // Shares row 2 with the normal price, aligned to the start while the price is aligned
            // to the end, so on discounted items both show side by side.
            var oldPriceLabel = new MultiLabel
            {
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = accentColor,
                FontFamily = "Medium",
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = lightTextColor,
                TextDecorations = TextDecorations.Strikethrough,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(oldPriceLabel, 2);
            Grid.SetColumn(oldPriceLabel, 0);
            Grid.SetColumnSpan(oldPriceLabel, 2);
            oldPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDiscount"));
            // Binds DiscountPrice even though the text is struck through.
            oldPriceLabel.SetBinding(MultiLabel.Value1Property, new Binding("DiscountPrice", converter: currencyConverter, stringFormat: "{0}"));
            grid.Children.Add(oldPriceLabel);

            var cartGrid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            // No column is set, so the bar starts in column 0 and spans both columns of the outer
            // grid.
            Grid.SetRow(cartGrid, 3);
            Grid.SetColumnSpan(cartGrid, 2);
            cartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            cartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            // Two boxes, each half the width, fill the bar with the accent colour behind the
            // button.
            var leftBox = new BoxView { BackgroundColor = accentColor };
            Grid.SetColumn(leftBox, 0);
            cartGrid.Children.Add(leftBox);

            var rightBox = new BoxView { BackgroundColor = accentColor };
            Grid.SetColumn(rightBox, 1);
            cartGrid.Children.Add(rightBox);

            var btnCart = new MMCartButton
            {
                StyleId = "btnCart",
                Padding = new Thickness(0, 3, 0, 3),
                BackgroundColor = accentColor,
                CornerRadius = 0,
                HeightRequest = 30d
            };
            Grid.SetColumn(btnCart, 0);
            // The button spans both halves and covers the boxes, so the whole bar acts as the
            // button.
            Grid.SetColumnSpan(btnCart, 2);
            btnCart.Clicked += btnAddToCart_Clicked;
            // The item's ID goes onto the button so the click handler can tell which product was
            // chosen.
            btnCart.SetBinding(MMCartButton.ProductIDProperty, new Binding("ID"));
            btnCart.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.ios.add_shopping_cart_128px" }).ProvideValue(null);
            cartGrid.Children.Add(btnCart);

            grid.Children.Add(cartGrid);

            // The frame's rounded corners with zero padding and no shadow make up the card's
            // outline around the grid.
            frame.Content = grid;
            return frame;
        }
    }
}
