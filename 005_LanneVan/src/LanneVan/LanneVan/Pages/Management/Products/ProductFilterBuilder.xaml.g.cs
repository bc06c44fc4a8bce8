using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        private sealed partial class CategoryTileTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var imageStack = new StackLayout();
                Grid.SetRow(imageStack, 0);

                var defaultImage = new global::Tellenex.Xam.Controls.TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75d
                };
                defaultImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("CategoryIcon",
                        converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                var productsImage = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" };
                defaultImage.Source = (ImageSource)((IMarkupExtension)productsImage).ProvideValue(null);
                defaultImage.SetDynamicResource(global::Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                defaultImage.WidthRequest = 75d;
                imageStack.Children.Add(defaultImage);

                var categoryImage = new global::Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75d
                };
                categoryImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("CategoryIcon",
                        converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                categoryImage.SetBinding(global::Tellenex.Xam.Controls.Image.SourceProperty,
                    new Binding("CategoryIcon",
                        converter: (IValueConverter)FindResource("FromResource")));
                categoryImage.WidthRequest = 75d;
                imageStack.Children.Add(categoryImage);

                grid.Children.Add(imageStack);

                var nameLabel = new global::Tellenex.Xam.Controls.Label
                {
                    AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.UpToHeightAndLines,
                    FontFamily = "Medium",
                    FontSize = 15d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                frame.Content = grid;
                return frame;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                return null;
            }
        }
    }
}
