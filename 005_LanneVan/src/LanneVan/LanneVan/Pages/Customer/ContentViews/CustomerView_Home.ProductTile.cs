/*
 * Builds, in code, the item template for a product tile on the customer home view: a framed grid
 * with a 90-unit image row above a 20-unit price row. Each tile holds a tinted placeholder image
 * and a product thumbnail whose visibility comes from one converter given opposite parameters. A
 * struck-through discount price sits over the price row. Converters and colours are looked up by
 * key through FindResource, which checks the view's own resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    public partial class CustomerView_Home : ContentView
    {
        internal DataTemplate LoadDataTemplate() { return 
            new DataTemplate(() =>
            {
                // The placeholder and the thumbnail bind IsVisible to the same path and converter
                // with parameters "False" and "True", so which image shows depends on that
                // converter's output for Picture.ThumbPath.
                var productImage = new Tellenex.Xam.Controls.TintedImage { Aspect = Aspect.AspectFit, HeightRequest = 90, Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null), WidthRequest = 90, };
                productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Picture.ThumbPath", Converter = FindResource("prodImageIsVisibleConverter") as IValueConverter, ConverterParameter = "False" });
                productImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");

                var thumbnailImage = new Tellenex.Xam.Controls.Image { HeightRequest = 90, WidthRequest = 90, };
                thumbnailImage.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Picture.ThumbPath", Converter = FindResource("prodImageIsVisibleConverter") as IValueConverter, ConverterParameter = "True" });
                // The thumbnail's image source is derived from the same Picture.ThumbPath value
                // through prodImageConverter.
                thumbnailImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding { Path = "Picture.ThumbPath", Converter = FindResource("prodImageConverter") as IValueConverter });

                var imageLayout = new StackLayout
                {
                    Children =
                    {
                        productImage,
                        thumbnailImage
                    }
                };
                // Row 0 is the fixed 90-unit row, matching the 90x90 size requested by both
                // images.
                Grid.SetRow(imageLayout, 0);

                // The -20 top margin lifts the discount label out of row 1 into the bottom of the
                // image row, so it sits above the price instead of on it.
                var discountLabel = new Tellenex.Xam.Controls.Label { FontFamily = "Medium", FontSize = 13, HorizontalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, Margin = new Thickness(0, -20, 0, 0), Padding = new Thickness(5, 0, 5, 0), TextColor = new Color(1, 1, 1, 1), TextDecorations = TextDecorations.Strikethrough, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Center, };
                Grid.SetRow(discountLabel, 1);
                discountLabel.SetDynamicResource(Tellenex.Xam.Controls.Label.BackgroundColorProperty, "WarningRed");
                // Visibility is driven by DiscountPrice through hideifnullzeroconverter with
                // parameter "true", independently of the label's text binding below.
                discountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "DiscountPrice", Converter = FindResource("hideifnullzeroconverter") as IValueConverter, ConverterParameter = "true" });
                discountLabel.SetBinding(Label.TextProperty, new Binding { Path = "DiscountPrice", Converter = FindResource("Currency") as IValueConverter });

                var priceLabel = new Tellenex.Xam.Controls.Label { AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width, FontFamily = "Medium", FontSize = 16, HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center, };
                Grid.SetRow(priceLabel, 1);
                // The format " {0}" puts a leading space before the currency-converted price.
                priceLabel.SetBinding(Label.TextProperty, new Binding { Path = "Price", StringFormat = " {0}", Converter = FindResource("Currency") as IValueConverter });

                // Both labels share row 1; a Grid draws later children on top, so priceLabel is
                // drawn over discountLabel wherever they overlap.
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5,
                    HasShadow = false,
                    WidthRequest = 100,
                    Content = new Grid
                    {
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(90) },
                            new RowDefinition { Height = new GridLength(20) }
                        },
                        Children = {
                            imageLayout,
                            discountLabel,
                            priceLabel
                        }
                    }
                };
                // A dynamic resource lets the tile background follow later changes to that
                // resource key.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
                return frame;
            });
        }

        /// <summary>
        /// Returns null when neither dictionary has the key; callers cast with "as
        /// IValueConverter", so a missing or non-converter entry leaves the binding with no
        /// converter.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The null-conditional guards against Application.Current being null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
