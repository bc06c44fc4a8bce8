/*
 * Builds, in code, the item layout for a product list on a stock management page. Each item is a
 * rounded frame holding a grid, with a product image on the left and the name, article code, OEM
 * code, stock count and order counts stacked on the right. LoadDataTemplate creates the controls
 * and binds them to paths on the item's binding context. It calls FindResource to fetch value
 * converters by key. FindResource searches parentValues first, in order, and then the
 * application's resources, so a key found on an element in parentValues wins over an app-wide one.
 */
using Tellenex.Xam.Controls.Enums;
using LanneVan.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockManagementProductFilterList : ContentPage
    {
        private sealed partial class aqj
        {
            /// <summary>
            /// Each call returns a new Frame with its own grid and controls, so no control is
            /// shared between list items.
            /// </summary>
            internal object LoadDataTemplate ()
            {
                var emp = new Frame ();
                emp.Padding = new Thickness (10d);
                // This is a dynamic resource, so the background follows later changes to
                // "FrameColor" instead of taking its value once.
                emp.SetDynamicResource (VisualElement.BackgroundColorProperty, "FrameColor");
                emp.CornerRadius = 5f;
                emp.HasShadow = false;

                // The grid has five rows and three columns. Row 0 is fixed at 40 units and the
                // other rows size to their content. Column 0 is 75 wide for the image, column 1 is
                // a 5-unit gap, and column 2 takes the remaining width for the text.
                var btn = new Grid ();
                btn.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
                btn.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
                btn.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
                btn.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (75) });
                btn.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (5) });
                btn.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

                // img and img1 fill the same cell, spanning rows 0–1 of column 0. Both use the
                // same converter on ThumbPath, with parameter "False" here and "True" below, so
                // which image shows depends on how that converter treats each parameter.
                var img = new global::Tellenex.Xam.Controls.TintedImage ();
                Grid.SetRow (img, 0);
                Grid.SetRowSpan (img, 2);
                Grid.SetColumn (img, 0);
                img.Aspect = Aspect.AspectFit;
                img.HeightRequest = 65d;
                // If FindResource finds no key it returns null, and the cast gives a null
                // converter, so the binding is created with no converter.
                img.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource ("prodImageIsVisibleConverter"), converterParameter: "False"));
                var placeholderSource = new ImageMultiResourceExtension ();
                placeholderSource.Source = "LanneVan.Resources.Images.products";
                // The markup extension is evaluated here with a null service provider, so the
                // placeholder source is resolved once, when this item is built.
                img.Source = (ImageSource)((IMarkupExtension)placeholderSource).ProvideValue (null);
                // The tint is also a dynamic resource, so the placeholder's tint tracks later
                // changes to "ImageTintcolor".
                img.SetDynamicResource (global::Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                img.WidthRequest = 65d;
                btn.Children.Add (img);

                var img1 = new global::Tellenex.Xam.Controls.Image ();
                Grid.SetRow (img1, 0);
                Grid.SetRowSpan (img1, 2);
                Grid.SetColumn (img1, 0);
                img1.HeightRequest = 65d;
                img1.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource ("prodImageIsVisibleConverter"), converterParameter: "True"));
                // The displayed source comes from ThumbPath through prodImageConverter. This
                // binding is separate from the visibility binding above.
                img1.SetBinding (global::Tellenex.Xam.Controls.Image.SourceProperty, new Binding ("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource ("prodImageConverter")));
                img1.WidthRequest = 65d;
                btn.Children.Add (img1);

                // Rows 0 to 2 of column 2 hold the bound product name, article code and OEM code.
                // The name wraps over several lines, while the codes are cut off at the end when
                // too long.
                var lblName = new global::Tellenex.Xam.Controls.Label ();
                Grid.SetRow (lblName, 0);
                Grid.SetColumn (lblName, 2);
                lblName.AutoFit = AutoFit.Height;
                lblName.SetValue (Label.FontFamilyProperty, "Medium");
                lblName.SetValue (Label.FontSizeProperty, 16d);
                lblName.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                lblName.SetBinding (Label.TextProperty, new Binding ("Product.Name"));
                lblName.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Start);
                btn.Children.Add (lblName);

                var lblPartNo = new global::Tellenex.Xam.Controls.Label ();
                Grid.SetRow (lblPartNo, 1);
                Grid.SetColumn (lblPartNo, 2);
                lblPartNo.AutoFit = AutoFit.Height;
                lblPartNo.SetValue (Label.FontFamilyProperty, "Medium");
                lblPartNo.SetValue (Label.FontSizeProperty, 14d);
                lblPartNo.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblPartNo.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                lblPartNo.SetBinding (Label.TextProperty, new Binding ("Product.ArticleCode"));
                btn.Children.Add (lblPartNo);

                var lblPartNo21 = new global::Tellenex.Xam.Controls.Label ();
                Grid.SetRow (lblPartNo21, 2);
                Grid.SetColumn (lblPartNo21, 2);
                lblPartNo21.AutoFit = AutoFit.Height;
                lblPartNo21.SetValue (Label.FontFamilyProperty, "Medium");
                lblPartNo21.SetValue (Label.FontSizeProperty, 14d);
                lblPartNo21.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblPartNo21.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                lblPartNo21.SetBinding (Label.TextProperty, new Binding ("Product.OemCode"));
                btn.Children.Add (lblPartNo21);

                // lblStocks and lblStocksVal share row 3 of column 2. The caption is aligned to
                // the start and the bound StockCount to the end, so they sit on one line at
                // opposite edges. The 5-unit side padding on the value keeps it off the right
                // edge.
                var lblStocks = new global::Tellenex.Xam.Controls.Label ();
                Grid.SetRow (lblStocks, 3);
                Grid.SetColumn (lblStocks, 2);
                lblStocks.AutoFit = AutoFit.Height;
                lblStocks.SetValue (Label.FontFamilyProperty, "Medium");
                lblStocks.SetValue (Label.FontSizeProperty, 14d);
                lblStocks.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblStocks.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                lblStocks.SetValue (Label.TextProperty, "Stocks");
                btn.Children.Add (lblStocks);

                var lblStocksVal = new global::Tellenex.Xam.Controls.Label ();
                Grid.SetRow (lblStocksVal, 3);
                Grid.SetColumn (lblStocksVal, 2);
                lblStocksVal.SetValue (Label.PaddingProperty, new Thickness (5d, 0d, 5d, 0d));
                lblStocksVal.AutoFit = AutoFit.Height;
                lblStocksVal.SetValue (Label.FontFamilyProperty, "Medium");
                lblStocksVal.SetValue (Label.FontSizeProperty, 14d);
                lblStocksVal.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                lblStocksVal.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                lblStocksVal.SetBinding (Label.TextProperty, new Binding ("StockCount"));
                btn.Children.Add (lblStocksVal);

                // Row 4 repeats that pattern with MultiLabel. The caption's three parts "Orders",
                // "/" and "Ordered Products" line up with the value label's OrderCount, "/" and
                // OrderProductCount.
                var lblOrdered = new MultiLabel ();
                Grid.SetRow (lblOrdered, 4);
                Grid.SetColumn (lblOrdered, 2);
                lblOrdered.SetValue (Label.FontFamilyProperty, "Medium");
                lblOrdered.SetValue (Label.FontSizeProperty, 14d);
                lblOrdered.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblOrdered.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                lblOrdered.SetValue (MultiLabel.Value1Property, "Orders");
                lblOrdered.SetValue (MultiLabel.Value2Property, "/");
                lblOrdered.SetValue (MultiLabel.Value3Property, "Ordered Products");
                btn.Children.Add (lblOrdered);

                var lblOrderedVal = new MultiLabel ();
                Grid.SetRow (lblOrderedVal, 4);
                Grid.SetColumn (lblOrderedVal, 2);
                lblOrderedVal.SetValue (Label.PaddingProperty, new Thickness (5d, 0d, 5d, 0d));
                lblOrderedVal.SetValue (Label.FontFamilyProperty, "Medium");
                lblOrderedVal.SetValue (Label.FontSizeProperty, 14d);
                lblOrderedVal.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                lblOrderedVal.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                // Only the first and third parts are bound. For example, OrderCount 3 and
                // OrderProductCount 12 set the three values to 3, "/" and 12.
                lblOrderedVal.SetBinding (MultiLabel.Value1Property, new Binding ("OrderCount"));
                lblOrderedVal.SetValue (MultiLabel.Value2Property, "/");
                lblOrderedVal.SetBinding (MultiLabel.Value3Property, new Binding ("OrderProductCount"));
                btn.Children.Add (lblOrderedVal);

                emp.Content = btn;
                return emp;
            }

            /// <summary>
            /// Looks a key up across parentValues and then the application. Returns null when no
            /// source has it.
            /// </summary>
            private object FindResource (string key)
            {
                // A null parentValues is skipped. Entries that are not VisualElements, or that
                // have no Resources, are passed over, and the first element holding the key
                // returns its value.
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue (key, out var value))
                            return value;
                    }
                }
                // Falls back to the application-wide resources, checking for a null
                // Application.Current and a null dictionary before the lookup.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out var appValue))
                    return appValue;
                // Callers cast this result directly, so a missing converter key becomes a null
                // converter rather than an error.
                return null;
            }
        }
    }
}
