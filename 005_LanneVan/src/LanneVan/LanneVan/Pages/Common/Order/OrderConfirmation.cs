/*
 * Builds, in code, the visual tree for one line of an order confirmation list: a rounded frame
 * holding a two-row grid, with the product image on the left and the name, article code, price and
 * quantity on the right. LoadDataTemplate creates every control and binds them to the item's
 * Picture.ThumbPath, Name, ArticleCode, Price and CartCount properties, so values flow from the
 * bound item into the images and labels. The converters these bindings need are looked up by key
 * through FindResource. FindResource searches the elements in parentValues first and then the
 * application's resources.
 */
namespace LanneVan.Pages.Common.Order
{
    public partial class OrderConfirmation : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class OrderLineTemplate
        {
            /// <summary>
            /// Each call builds a new, independent control tree, so every list cell gets its own
            /// controls. The bindings carry no source, so they resolve against whatever
            /// BindingContext the cell gives the returned frame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Frame frame = new global::Xamarin.Forms.Frame();
                frame.Padding = new global::Xamarin.Forms.Thickness(5, 2, 5, 2);
                // A dynamic resource keeps the frame's background tied to the
                // "FrameInListBackgroundColor" entry, so it updates if that entry is replaced at
                // runtime.
                frame.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
                frame.CornerRadius = 5f;
                frame.HasShadow = false;

                global::Xamarin.Forms.Grid layoutGrid = new global::Xamarin.Forms.Grid();
                layoutGrid.Padding = new global::Xamarin.Forms.Thickness(0);
                // Two fixed rows of 40 give an 80-unit-high card. An 80-unit image column sits
                // beside a second column with the default star width, which takes the remaining
                // width.
                layoutGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(40) });
                layoutGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(40) });
                layoutGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(80) });
                layoutGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition());

                global::Xamarin.Forms.Grid imageGrid = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.Grid.SetRow(imageGrid, 0);
                // The image cell spans both rows (40 + 40 = 80), so the 75 × 75 images fit inside
                // the 80 × 80 area. The column is left at its default of 0.
                global::Xamarin.Forms.Grid.SetRowSpan(imageGrid, 2);

                global::Tellenex.Xam.Controls.TintedImage placeholderImage = new global::Tellenex.Xam.Controls.TintedImage();
                placeholderImage.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
                placeholderImage.HeightRequest = 75d;
                // The placeholder and the thumbnail share this cell. Each image's visibility comes
                // from the same converter bound to Picture.ThumbPath, but with the opposite
                // parameter ("False" here, "True" for the thumbnail).
                placeholderImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty,
                    new global::Xamarin.Forms.Binding("Picture.ThumbPath",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                global::LanneVan.ImageMultiResourceExtension placeholderSource = new global::LanneVan.ImageMultiResourceExtension();
                placeholderSource.Source = "LanneVan.Resources.Images.products";
                // The markup extension runs once per template instance with no service provider. A
                // direct cast throws if it returns something that is not an ImageSource.
                placeholderImage.Source = (global::Xamarin.Forms.ImageSource)((global::Xamarin.Forms.Xaml.IMarkupExtension)placeholderSource).ProvideValue(null);
                placeholderImage.SetDynamicResource(global::Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                placeholderImage.WidthRequest = 75d;
                imageGrid.Children.Add(placeholderImage);

                global::Tellenex.Xam.Controls.Image thumbImage = new global::Tellenex.Xam.Controls.Image();
                thumbImage.HeightRequest = 75d;
                thumbImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty,
                    new global::Xamarin.Forms.Binding("Picture.ThumbPath",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                // FindResource returns null for a missing key, and casting null gives a null
                // converter, so the binding would then pass ThumbPath through unconverted.
                thumbImage.SetBinding(global::Tellenex.Xam.Controls.Image.SourceProperty,
                    new global::Xamarin.Forms.Binding("Picture.ThumbPath",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("prodImageConverter")));
                thumbImage.WidthRequest = 75d;
                imageGrid.Children.Add(thumbImage);
                layoutGrid.Children.Add(imageGrid);

                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(nameLabel, 0);
                global::Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
                nameLabel.FontSize = 15d;
                nameLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                // The name may wrap to two lines inside its 40-unit row, and any longer text is
                // cut off with an ellipsis at the end.
                nameLabel.MaxLines = 2;
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Name"));
                nameLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                layoutGrid.Children.Add(nameLabel);

                global::Xamarin.Forms.Label codeLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(codeLabel, 1);
                global::Xamarin.Forms.Grid.SetColumn(codeLabel, 1);
                codeLabel.FontSize = 10d;
                codeLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
                codeLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ArticleCode"));
                codeLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                layoutGrid.Children.Add(codeLabel);

                global::Xamarin.Forms.StackLayout priceLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetRow(priceLayout, 1);
                global::Xamarin.Forms.Grid.SetColumn(priceLayout, 1);
                // End alignment pushes the price and quantity to the right edge of column 1, in
                // the same row as the left-aligned article code.
                priceLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                priceLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;

                global::Xamarin.Forms.Label priceLabel = new global::Xamarin.Forms.Label();
                priceLabel.FontSize = 16d;
                priceLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
                // The string format is applied to the converter's output, adding a leading space.
                // For example, a converted "2.50" is displayed as " 2.50".
                priceLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
                    new global::Xamarin.Forms.Binding("Price",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("Currency"),
                        stringFormat: " {0}"));
                priceLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
                priceLayout.Children.Add(priceLabel);

                global::Xamarin.Forms.Label quantityLabel = new global::Xamarin.Forms.Label();
                quantityLabel.FontFamily = "SemiBold";
                quantityLabel.FontSize = 16d;
                quantityLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
                // The format "0" shows a numeric count with no decimals. A count of 3 displays as
                // "x 3", and 2.6 would round to "x 3".
                quantityLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
                    new global::Xamarin.Forms.Binding("CartCount", stringFormat: "x {0:0}"));
                quantityLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
                priceLayout.Children.Add(quantityLabel);

                layoutGrid.Children.Add(priceLayout);
                frame.Content = layoutGrid;
                return frame;
            }

            /// <summary>
            /// Element resources win over application resources. Among the elements, the first
            /// match found while enumerating parentValues is returned, and entries that are not
            /// VisualElements are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                        object value;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }

                object appValue;
                // Application.Current can be null, for example before an application instance
                // exists. In that case, or when the key is found nowhere, FindResource returns
                // null.
                if (global::Xamarin.Forms.Application.Current != null
                    && global::Xamarin.Forms.Application.Current.Resources != null
                    && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out appValue))
                {
                    return appValue;
                }

                return null;
            }
        }
    }
}
