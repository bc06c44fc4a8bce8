/*
 * Builds the tile shown for each product in the search results and handles the favourite and cart
 * buttons on every tile. CreateProductTemplate returns a DataTemplate whose factory creates a new
 * Frame and Grid per item and binds images, labels and the discount ribbon to the bound Product's
 * Name, Price, DiscountPrice, IsDiscount, Picture.ThumbPath and ID. Each tile's two buttons are
 * wired to btnFav_Clicked and btnAddToCart_Clicked, which change the app-wide favourites list or
 * cart through App. Converters are found by key with LookupResource, which checks the page
 * resources before the application's.
 */
using System;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.PopUps;
using LanneVan.Resources;
using Tellenex.Xam;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DevicePage = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Page;
using TellenexControls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Search
{
    public partial class SearchProducts : ContentPage
    {
        /// <summary>
        /// Shared by the ribbon, the discount price label, the button backgrounds and both buttons,
        /// so every tile uses one accent colour.
        /// </summary>
        static readonly Color AccentColor = Color.FromHex("#E53935");
        static readonly Color LightTextColor = Color.FromHex("#FAFAFA");

        /// <summary>
        /// Gets the product from the tapped button's BindingContext rather than its ProductID, then
        /// adds one unit of it to the cart.
        /// </summary>
        void btnAddToCart_Clicked(object sender, EventArgs e)
        {
            var btn = (MMCartButton)sender;
            // A direct cast: a non-Product context throws, while a null context passes through to
            // the check below.
            var product = ((Product)btn.BindingContext);

            // A tile with no binding context yet gives null here, and the tap is ignored.
            if (product == null)
                return;
            // Each tap adds a CartItem with Amount 1 and Order 0, and the value App.AddItemToCart
            // returns is stored back under the "CartItems" property.
            Application.Current.Properties["CartItems"] =
                        App.AddItemToCart(new CartItem
                        {
                            Product = product,
                            Amount = 1,
                            Order = 0
                        });
            // Runs only after the property has been reassigned.
            App.UpdateMobileCart();
        }

        /// <summary>
        /// The heart icon is the only favourite state the button carries: an outline icon means
        /// "not yet a favourite", and a tap flips it.
        /// </summary>
        void btnFav_Clicked(object sender, EventArgs e)
        {
            var btn = (MMFavButton)sender;
            int dataID = btn.ProductID;
            // Depends on the ImageSource string form containing the image name; the template's
            // initial source, heart_outline_128px, contains "outline".
            string icon = btn.ImageSource.ToString();

            if (icon.Contains("outline"))
            {             
                // The new record carries only the product ID in PictureDataID.
                App.FullData.Heart.Add(new PhotoData { PictureDataID = dataID });
                btn.Source = App.RootUri + AppImages.HeartFull;
            }
            else
            {
                // RemoveAll drops every entry with this ID, so a product listed twice is cleared
                // in one tap.
                App.FullData.Heart.RemoveAll(x => x.PictureDataID == dataID);
                // On the favourites page the tile is expected to vanish, so the list is refreshed
                // and the method returns early; the icon is not reset and SyncData is not reached
                // on this path.
                if (PageMode.Equals(RequestedPageMode.Favorites))
                {
                    App.UpdateFavorites?.Invoke();
                    return;
                }
                btn.Source = App.RootUri + AppImages.HeartOutline;
            }
            // Reached after an add, or after a removal outside favourites mode.
            App.SyncData();
        }

        /// <summary>
        /// Page resources win over application resources with the same key; a key found in neither
        /// reaches the application dictionary's indexer, which throws.
        /// </summary>
        object LookupResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The factory runs once for each realized item, so every tile gets its own controls and
        /// its own handler subscriptions.
        /// </summary>
        DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    StyleId = "frame",
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    CornerRadius = 5,
                    HasShadow = false
                };

                // Two columns (star and 30 units) and four rows: picture (star), name (auto),
                // price (25) and buttons (35); most children span both columns.
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

                // Placeholder shown while the product has no picture
                var placeholderImage = new TellenexControls.TintedImage
                {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 140,
                    WidthRequest = 140
                };
                // The placeholder and the product image share the picture cell.
                Grid.SetRow(placeholderImage, 0);
                Grid.SetColumn(placeholderImage, 0);
                Grid.SetColumnSpan(placeholderImage, 2);
                // Both images use the same visibility converter on ThumbPath, with parameter
                // "False" here and "True" on the product image.
                placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath",
                        converter: (IValueConverter)LookupResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                // The markup extension is called from code with no service provider.
                placeholderImage.SetValue(TellenexControls.TintedImage.SourceProperty,
                    (ImageSource)new ImageResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue(null));
                // A dynamic resource, so the tint follows later changes to "ImageTintcolor".
                placeholderImage.SetDynamicResource(TellenexControls.TintedImage.TintColorProperty, "ImageTintcolor");
                grid.Children.Add(placeholderImage);

                var productImage = new TellenexControls.Image
                {
                    Margin = new Thickness(5),
                    HeightRequest = 140,
                    WidthRequest = 140
                };
                Grid.SetRow(productImage, 0);
                Grid.SetColumn(productImage, 0);
                Grid.SetColumnSpan(productImage, 2);
                productImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath",
                        converter: (IValueConverter)LookupResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                // The image source is built from ThumbPath by prodImageConverter.
                productImage.SetBinding(TellenexControls.Image.SourceProperty,
                    new Binding("Picture.ThumbPath",
                        converter: (IValueConverter)LookupResource("prodImageConverter")));
                grid.Children.Add(productImage);

                var nameLabel = new TellenexControls.Label
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 1);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                // Long names are cut after two lines with a trailing ellipsis.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                // Value1 takes the converted price and Value2 the localized "Pcs" text.
                var priceLabel = new MultiLabel
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Value2 = (string)new MLExtension { Text = "Pcs" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                // The discount price label shares this row; it is start-aligned and this one
                // end-aligned, so the two sit at opposite ends.
                Grid.SetRow(priceLabel, 2);
                Grid.SetColumn(priceLabel, 0);
                Grid.SetColumnSpan(priceLabel, 2);
                priceLabel.SetBinding(MultiLabel.Value1Property,
                    new Binding("Price",
                        converter: (IValueConverter)LookupResource("Currency"),
                        stringFormat: "{0}"));
                grid.Children.Add(priceLabel);

                // Diagonal ribbon over the picture of discounted products
                var discountBadge = new TellenexControls.Label
                {
                    Margin = new Thickness(-35, 20, 0, 0),
                    Padding = new Thickness(40, 0, 40, 0),
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Rotation = -45,
                    Text = (string)new MLExtension { Text = "Discount" }.ProvideValue(null),
                    TextColor = LightTextColor,
                    VerticalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The -35 left margin, 40-unit side padding and -45 degree rotation let the ribbon
                // reach across the top-left corner of the picture cell.
                Grid.SetRow(discountBadge, 0);
                Grid.SetColumn(discountBadge, 0);
                Grid.SetColumnSpan(discountBadge, 2);
                // Set here as well as being visible only for IsDiscount products, so a hidden
                // ribbon keeps its colour for reuse.
                discountBadge.SetValue(TellenexControls.Label.BackgroundColorProperty, AccentColor);
                discountBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDiscount"));
                grid.Children.Add(discountBadge);

                var discountPriceLabel = new MultiLabel
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    BackgroundColor = AccentColor,
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = LightTextColor,
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(discountPriceLabel, 2);
                Grid.SetColumn(discountPriceLabel, 0);
                Grid.SetColumnSpan(discountPriceLabel, 2);
                // Shown only when IsDiscount is true; this is the label drawn with strikethrough,
                // bound to DiscountPrice.
                discountPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDiscount"));
                discountPriceLabel.SetBinding(MultiLabel.Value1Property,
                    new Binding("DiscountPrice",
                        converter: (IValueConverter)LookupResource("Currency"),
                        stringFormat: "{0}"));
                grid.Children.Add(discountPriceLabel);

                // Two equal half-width columns hold the favourite and cart buttons in the 35-unit
                // bottom row.
                var buttonGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                Grid.SetRow(buttonGrid, 3);
                Grid.SetColumnSpan(buttonGrid, 2);
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                // The buttons are 30 units high, so these boxes fill the rest of each 35-unit cell
                // with the same accent colour.
                var leftBackground = new BoxView { BackgroundColor = AccentColor };
                Grid.SetColumn(leftBackground, 0);
                buttonGrid.Children.Add(leftBackground);

                var rightBackground = new BoxView { BackgroundColor = AccentColor };
                Grid.SetColumn(rightBackground, 1);
                buttonGrid.Children.Add(rightBackground);

                // Starts on the outline heart, the state btnFav_Clicked reads as "not a
                // favourite".
                var btnFav = new MMFavButton
                {
                    StyleId = "btnFav",
                    Padding = new Thickness(0, 3, 0, 3),
                    BackgroundColor = AccentColor,
                    CornerRadius = 0,
                    HeightRequest = 30,
                    Source = (ImageSource)new ImageResourceExtension { Source = "LanneVan.Resources.Images.ios.heart_outline_128px" }.ProvideValue(null)
                };
                Grid.SetColumn(btnFav, 0);
                btnFav.Clicked += btnFav_Clicked;
                // btnFav_Clicked reads this ProductID to add or remove the favourite.
                btnFav.SetBinding(MMFavButton.ProductIDProperty, new Binding("ID"));
                buttonGrid.Children.Add(btnFav);

                var btnCart = new MMCartButton
                {
                    StyleId = "btnCart",
                    Padding = new Thickness(0, 3, 0, 3),
                    BackgroundColor = AccentColor,
                    CornerRadius = 0,
                    HeightRequest = 30,
                    Source = (ImageSource)new ImageResourceExtension { Source = "LanneVan.Resources.Images.ios.add_shopping_cart_128px" }.ProvideValue(null)
                };
                Grid.SetColumn(btnCart, 1);
                btnCart.Clicked += btnAddToCart_Clicked;
                // Bound for symmetry with the heart button; btnAddToCart_Clicked reads the
                // BindingContext instead.
                btnCart.SetBinding(MMCartButton.ProductIDProperty, new Binding("ID"));
                buttonGrid.Children.Add(btnCart);

                grid.Children.Add(buttonGrid);

                // The frame is the template's root; its BindingContext, the Product, flows down to
                // every child binding.
                frame.Content = grid;
                return frame;
            });
        }
    }
}
