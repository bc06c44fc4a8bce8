/*
 * Builds the visual tree for one row of a pack-line list: a rounded, borderless frame around a
 * three-column grid holding a product thumbnail, the product name, article code, OEM code and a
 * stock count. LoadDataTemplate creates every control in code and binds them to properties of the
 * row's binding context, such as Product.Name and StockCount. Converters are looked up by key
 * through FindResource, which searches the parent elements in parentValues before the
 * application's resources. A missing key therefore throws while the row is being built.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferPackDetails : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class PackLineTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new global::Xamarin.Forms.Frame();
                frame.Padding = new global::Xamarin.Forms.Thickness(10.0);
                // A dynamic resource, unlike a one-time lookup, makes the frame follow later
                // changes to the "FrameColor" entry, so a theme swap recolours rows that already
                // exist.
                frame.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "FrameColor");
                frame.CornerRadius = 5f;
                frame.HasShadow = false;

                // Column 0 (75) holds the 65-wide thumbnail, column 1 (5) is only a gap, and
                // column 2 takes the remaining width for all text.
                var grid = new global::Xamarin.Forms.Grid();
                // Row 0 is fixed at 40. The image and name span into auto row 1, which has no
                // child of its own, so row 1 gets only the height they need beyond 40 (for example
                // 65 − 40 = 25 for the image).
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(75) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(5) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = GridLength.Star });

                // Two image controls share row 0–1, column 0 and bind IsVisible to the same
                // ThumbPath. They differ only in the converter parameter ("False" here, "True"
                // below), so prodImageIsVisibleConverter alone decides which of them shows.
                var tintedimage = new global::Tellenex.Xam.Controls.TintedImage();
                Grid.SetRow(tintedimage, 0);
                Grid.SetRowSpan(tintedimage, 2);
                Grid.SetColumn(tintedimage, 0);
                tintedimage.SetValue(global::Xamarin.Forms.Image.AspectProperty, Aspect.AspectFit);
                tintedimage.HeightRequest = 65.0;
                // FindResource runs now, while the row is being built, so the converter must
                // already be in a parent's or the application's resources or this line throws.
                tintedimage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "False"));
                // The markup extension is evaluated once with no service provider, so this control
                // shows the same fixed embedded image in every row rather than a bound one.
                var imagemultiresourceextension = new global::LanneVan.ImageMultiResourceExtension();
                imagemultiresourceextension.Source = "LanneVan.Resources.Images.products";
                tintedimage.Source = (global::Xamarin.Forms.ImageSource)imagemultiresourceextension.ProvideValue(null);
                // Tinting through a dynamic resource lets the image colour follow "ImageTintcolor"
                // changes the same way the frame colour does.
                tintedimage.SetDynamicResource(global::Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                tintedimage.WidthRequest = 65.0;
                grid.Children.Add(tintedimage);

                var image = new global::Tellenex.Xam.Controls.Image();
                Grid.SetRow(image, 0);
                Grid.SetRowSpan(image, 2);
                Grid.SetColumn(image, 0);
                image.HeightRequest = 65.0;
                image.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "True"));
                // This image loads the actual thumbnail: prodImageConverter turns ThumbPath into
                // the image source.
                image.SetBinding(global::Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Product.Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageConverter")));
                image.WidthRequest = 65.0;
                grid.Children.Add(image);

                // The name spans rows 0–1 and is vertically centred. With height auto-fit and word
                // wrap, a long name can grow the auto row 1 instead of being cut off.
                var label = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label, 0);
                Grid.SetRowSpan(label, 2);
                Grid.SetColumn(label, 2);
                label.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16.0);
                label.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("Product.Name"));
                label.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                grid.Children.Add(label);

                // The article code and OEM code (next label) use tail truncation, so over-long
                // codes end in an ellipsis rather than wrapping and pushing later rows down.
                var label1 = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label1, 2);
                Grid.SetColumn(label1, 2);
                label1.SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 5.0, 0.0));
                label1.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label1.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                label1.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label1.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("Product.ArticleCode"));
                grid.Children.Add(label1);

                var label2 = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label2, 3);
                Grid.SetColumn(label2, 2);
                label2.SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 5.0, 0.0));
                label2.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label2.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                label2.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label2.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("Product.OemCode"));
                grid.Children.Add(label2);

                // The "Stocks" caption and the StockCount value below share row 4, column 2. Start
                // versus End horizontal alignment keeps them at opposite edges of the same cell
                // instead of stacking.
                var label3 = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label3, 4);
                Grid.SetColumn(label3, 2);
                label3.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label3.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                label3.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label3.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                label3.SetValue(global::Xamarin.Forms.Label.TextProperty, "Stocks");
                grid.Children.Add(label3);

                var label4 = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label4, 4);
                Grid.SetColumn(label4, 2);
                label4.SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 5.0, 0.0));
                label4.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label4.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label4.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                label4.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                label4.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                label4.SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("StockCount"));
                grid.Children.Add(label4);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Resolves a resource key the way a static resource lookup would. It returns the first
            /// match found, or throws KeyNotFoundException when no source has the key.
            /// </summary>
            private object FindResource(string key)
            {
                // parentValues is walked in its own order, so an element earlier in the sequence
                // overrides a later one that defines the same key.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElements, or that have no resource
                        // dictionary, are skipped rather than failing the lookup.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                // The application's resources are the last fallback, and they are checked only if
                // Application.Current and its dictionary exist. During early start-up, or where no
                // application is running, the lookup falls through to the exception.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // A missing key stops creation of the whole row, so a renamed converter key fails
                // here at run time rather than at build time.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
