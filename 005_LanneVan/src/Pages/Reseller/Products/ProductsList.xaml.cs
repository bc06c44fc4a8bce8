/*
 * Builds in code the list-cell template for a reseller product page. A factory method returns a
 * DataTemplate whose lambda makes a new Frame for each list item. Each cell binds to the item's
 * thumbnail path, name, OEM code, order name, price, in-cart flag and minimum order, using
 * converters read from the page's own Resources. The quantity entry in every cell reports its
 * events to handlers on the page, so all cells share those handlers and the grid inside the Frame
 * places every view.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList : ContentPage
    {
        /// <summary>
        /// Each call returns a new template, and its lambda runs once for every cell the list
        /// creates, so each item gets its own controls. All of them capture this page for resource
        /// lookups and event handlers.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Every view is created and bound before it goes into the grid, so bindings and event
            // hookups are in place when the returned Frame later receives its item as binding
            // context.
            return new DataTemplate(() =>
            {
                //Placeholder shown when the product has no picture
                var placeholderImage = new Tellenex.Xam.Controls.TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.products", typeof(ProductsList).Assembly),
                    TintColor = Color.FromHex("E8EDF2"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 75
                };
                // Both images bind the same ThumbPath through the same converter with opposite
                // parameters, False here and True for the product image, so the converter decides
                // which one shows. The key is read as each cell is built, so it must already be in
                // this page's Resources.
                placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)this.Resources["prodImageIsVisibleConverter"], converterParameter: "False"));

                //Product picture
                var productImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75,
                    WidthRequest = 75
                };
                productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)this.Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
                // The source comes from the same path but through a separate converter, so
                // visibility and the loaded image are decided apart.
                productImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)this.Resources["prodImageConverter"]));

                //Header product name
                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                //Oem code
                var oemCodeLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.End
                };
                oemCodeLabel.SetBinding(Label.TextProperty, "OemCode");

                //Reservation id
                var orderNameLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.End
                };
                orderNameLabel.SetBinding(Label.TextProperty, "OrderName");

                //Price
                var priceLabel = new Label
                {
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The Currency converter runs first and StringFormat is then applied to its
                // output, so the shown text is the converted price with one leading space.
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)this.Resources["Currency"], stringFormat: " {0}"));

                //In cart indicator
                var cartImage = new Forms9Patch.Image
                {
                    Margin = new Thickness(0, 0, 0, 5),
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 50,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.color.cart_color", typeof(ProductsList).Assembly),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50
                };
                cartImage.SetBinding(VisualElement.IsVisibleProperty, "IsInCart");

                //MinOrder text
                var minOrderLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The 0 custom format drops the decimals with rounding, so a MinOrder of 3.7 shows
                // as Min Order: 4 pcs.
                minOrderLabel.SetBinding(Label.TextProperty, new Binding("MinOrder", stringFormat: "Min Order: {0:0} pcs"));

                //Entry of count
                var countEntry = new Tellenex.Xam.Controls.ExtendedEntry
                {
                    StyleId = "text",
                    BorderErrorColor = Color.Red,
                    CornerRadius = 10,
                    ErrorText = "Required",
                    FontSize = 15,
                    HeightRequest = 25,
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = true,
                    Keyboard = Keyboard.Numeric
                };
                // The same handler serves Completed and TextChanged. Completed passes a plain
                // EventArgs, while TextChanged passes TextChangedEventArgs.
                countEntry.Completed += txtCountChanged;
                countEntry.Focused += txtCount_Focused;
                // The placeholder repeats the minimum order text. It only shows when the entry is
                // empty, because Text starts out as the MinOrder value.
                countEntry.SetBinding(Entry.PlaceholderProperty, new Binding("MinOrder", stringFormat: "Min Order: {0:0} pcs"));
                // OneWay means the typed quantity is never written back into MinOrder. The entry
                // starts at the minimum, and what the user types reaches the page only through the
                // handlers.
                countEntry.SetBinding(Entry.TextProperty, "MinOrder", BindingMode.OneWay);
                // Because Text is bound, TextChanged also fires when the cell gets its item and
                // MinOrder is pushed in, not only when the user types.
                countEntry.TextChanged += txtCountChanged;

                // The bottom margin of -5 against the top margin of 2 draws consecutive cards
                // closer than positive margins would allow.
                return new Frame()
                {
                    Margin = new Thickness(2, 2, 2, -5),
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#FBFBFB"),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = new StackLayout
                    {
                        Padding = new Thickness(5),
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new Grid
                            {
                                // Two fixed columns of 30 and 90 come first, and the remaining
                                // width is split evenly between two star columns. The rows add up
                                // to 40+30+30+15 = 115, and no child starts in the last row of 15,
                                // so that row only adds bottom space.
                                ColumnDefinitions =
                                {
                                    new ColumnDefinition{ Width = new GridLength(30) },
                                    new ColumnDefinition{ Width = new GridLength(90) },
                                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                                },
                                RowDefinitions =
                                {
                                    new RowDefinition{ Height = new GridLength(40) },
                                    new RowDefinition{ Height = new GridLength(30) },
                                    new RowDefinition{ Height = new GridLength(30) },
                                    new RowDefinition{ Height = new GridLength(15) }
                                },
                                Children =
                                {
                                    //Check image
                                    {
                                        new Tellenex.Xam.Controls.Image
                                        {
                                            // The numbers after this image are left, right, top
                                            // and bottom, with the right and bottom ends
                                            // exclusive. So 0, 1, 0, 3 puts it in column 0 across
                                            // rows 0 to 2, and the cart image later placed at
                                            // column 0, row 2 shares that cell and draws above it.
                                            Aspect = Aspect.AspectFit,
                                            HeightRequest = 50,
                                            Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.color.checkbox_circ_chk_256", typeof(ProductsList).Assembly),
                                            VerticalOptions = LayoutOptions.Center,
                                            WidthRequest = 50
                                        },
                                        0, 1, 0, 3
                                    },
                                    //Product picture or placeholder
                                    {
                                        new Grid
                                        {
                                            // Both images share this one-cell grid and sit on top
                                            // of each other, so only their visibility tells them
                                            // apart. End alignment with a bottom margin of 10
                                            // keeps the picture 10 units above the bottom of rows
                                            // 0 to 2, which are 100 units tall.
                                            Margin = new Thickness(0, 0, 0, 10),
                                            VerticalOptions = LayoutOptions.End,
                                            Children =
                                            {
                                                placeholderImage,
                                                productImage
                                            }
                                        },
                                        1, 2, 0, 3
                                    },
                                    //Header product name
                                    { nameLabel, 0, 4, 0, 1 },
                                    //OEM code and reservation header
                                    {
                                        new StackLayout
                                        {
                                            // The top margin of -10 lifts the OEM code and order
                                            // labels into the name row. This stack spans columns 2
                                            // to 3 and rows 1 to 2, so the price, the minimum
                                            // order text and the count entry, added later into
                                            // those cells, overlap it and draw on top.
                                            Spacing = 2,
                                            Margin = new Thickness(0, -10, 0, 0),
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                oemCodeLabel,
                                                orderNameLabel
                                            }
                                        },
                                        2, 4, 1, 3
                                    },
                                    //Price
                                    { priceLabel, 3, 1 },
                                    //In cart indicator
                                    { cartImage, 0, 2 },
                                    //MinOrder text
                                    { minOrderLabel, 2, 2 },
                                    //Entry of count
                                    { countEntry, 3, 2 }
                                }
                            }
                        }
                    }
                };
            });
        }
    }
}
