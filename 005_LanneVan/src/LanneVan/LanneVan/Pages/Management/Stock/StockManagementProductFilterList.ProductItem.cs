/*
 * Builds the item template for the product filter list in code rather than XAML. Each item is a
 * frame around a grid that shows the product picture or a placeholder, the product's name, article
 * code and OEM code, a stock count, and the order and ordered-product counts. The DataTemplate
 * wraps a factory, so every item gets its own new controls, and all shown values come from
 * bindings on that item's BindingContext. Value converters are looked up by key each time the
 * factory runs, first in the page's resources and then in the application's.
 */
using System.ComponentModel;
using System.Timers;

using Xamarin.Forms;

using LanneVan.Models;
using Rg.Plugins.Popup.Extensions;
using Tellenex.Xam.Dialogs;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using P42.Utils;
using LanneVan.CustomControls;
using Controls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockManagementProductFilterList : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateProductItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Page resources win over application resources for the same key. A null comes
                // back when neither dictionary has the key or the value is not an IValueConverter,
                // and the binding then runs with no converter.
                IValueConverter FindConverter(string key)
                {
                    if (Resources != null && Resources.TryGetValue(key, out var value))
                        return value as IValueConverter;
                    if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                        return value as IValueConverter;
                    return null;
                }

                var frame = new Frame
                {
                    Padding = new Thickness(10),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // A dynamic resource rather than a fixed colour, so a later change to "FrameColor"
                // in the resources reaches items already on screen.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameColor");

                // Five rows and three columns. Row 0 is fixed at 40 for the name and the other
                // four rows size to their content. The columns are 75 for the picture, a 5-wide
                // gap, and the rest for text.
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = 40 });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 75 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Placeholder shown while the product has no picture
                var placeholderImage = new Controls.TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 65,
                    WidthRequest = 65,
                    Source = (ImageSource)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue(null)
                };
                // The placeholder and the real image bind the same path through the same
                // converter, with parameters "False" and "True" respectively. What each parameter
                // yields is decided by that converter resource.
                placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Product.Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "False"));
                placeholderImage.SetDynamicResource(Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                // Grid.Children.Add(view, left, right, top, bottom) takes exclusive right and
                // bottom bounds. Here 0, 1, 0, 2 means column 0 spanning rows 0 and 1, so both
                // images share that cell.
                grid.Children.Add(placeholderImage, 0, 1, 0, 2);

                var productImage = new Controls.Image
                {
                    HeightRequest = 65,
                    WidthRequest = 65
                };
                productImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Product.Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "True"));
                // The picture itself comes from converting the thumbnail path, so what the image
                // shows depends entirely on "prodImageConverter".
                productImage.SetBinding(Controls.Image.SourceProperty,
                    new Binding("Product.Picture.ThumbPath", converter: FindConverter("prodImageConverter")));
                grid.Children.Add(productImage, 0, 1, 0, 2);

                var nameLabel = new Controls.Label
                {
                    AutoFit = Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Start
                };
                nameLabel.SetBinding(Controls.Label.TextProperty, "Product.Name");
                // The name goes in the fixed 40-high row and wraps by word. The codes and counts
                // below it truncate at the tail instead.
                grid.Children.Add(nameLabel, 2, 0);

                var articleCodeLabel = new Controls.Label
                {
                    AutoFit = Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                articleCodeLabel.SetBinding(Controls.Label.TextProperty, "Product.ArticleCode");
                grid.Children.Add(articleCodeLabel, 2, 1);

                var oemCodeLabel = new Controls.Label
                {
                    AutoFit = Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                oemCodeLabel.SetBinding(Controls.Label.TextProperty, "Product.OemCode");
                grid.Children.Add(oemCodeLabel, 2, 2);

                var stocksTitleLabel = new Controls.Label
                {
                    AutoFit = Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Text = "Stocks"
                };
                // The title and the count both take column 2, row 3. The title aligns to the start
                // while the count aligns to the end with side padding, so in that one cell the
                // title reads on the left and the value on the right.
                grid.Children.Add(stocksTitleLabel, 2, 3);

                var stockCountLabel = new Controls.Label
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    AutoFit = Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                stockCountLabel.SetBinding(Controls.Label.TextProperty, "StockCount");
                grid.Children.Add(stockCountLabel, 2, 3);

                var ordersTitleLabel = new MultiLabel
                {
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // A fixed heading split across the three values. It lines up with the count label
                // placed in the same cell just below.
                ordersTitleLabel.SetValue(MultiLabel.Value1Property, "Orders");
                ordersTitleLabel.SetValue(MultiLabel.Value2Property, "/");
                ordersTitleLabel.SetValue(MultiLabel.Value3Property, "Ordered Products");
                grid.Children.Add(ordersTitleLabel, 2, 4);

                var orderCountLabel = new MultiLabel
                {
                    Padding = new Thickness(5, 0, 5, 0),
                    FontFamily = "Medium",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Only the first and third values are bound, to OrderCount and OrderProductCount,
                // with a fixed "/" between them. They appear under the heading's "Orders / Ordered
                // Products" at the right of row 4.
                orderCountLabel.SetBinding(MultiLabel.Value1Property, "OrderCount");
                orderCountLabel.SetValue(MultiLabel.Value2Property, "/");
                orderCountLabel.SetBinding(MultiLabel.Value3Property, "OrderProductCount");
                grid.Children.Add(orderCountLabel, 2, 4);

                // The frame is the root view that the template returns for each item.
                frame.Content = grid;
                return frame;
            });
        }
    }
}
