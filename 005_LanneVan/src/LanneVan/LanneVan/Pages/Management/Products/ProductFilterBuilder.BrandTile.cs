/*
 * Builds in code the tile for one item in the product filter list: a frame around a two-row grid,
 * with images on top and the bound name below. Two images bind to BrandIcon through the same
 * visibility converter with opposite parameters, so the converter decides between a tinted stock
 * products image and the brand icon. FindStaticResource supplies the converters by searching
 * parentValues and then the application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Controls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        private sealed partial class ProductTileTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // A dynamic resource lets the tile colour follow later changes to the resource,
                // which a value set once here would not.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                var grid = new Grid();
                // Row 0 is 80 high to hold the 75-high images; row 1 is 40 high for the name.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var imageLayout = new StackLayout();
                Grid.SetRow(imageLayout, 0);

                var productIcon = new Controls.TintedImage();
                productIcon.SetValue(Image.AspectProperty, Aspect.AspectFit);
                productIcon.SetValue(VisualElement.HeightRequestProperty, 75d);
                productIcon.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BrandIcon",
                        converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                var productImageSource = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" };
                // ProvideValue gets a null service provider, so the extension must work without
                // one. The result is cast straight to ImageSource.
                productIcon.Source = (ImageSource)((IMarkupExtension)productImageSource).ProvideValue(null);
                productIcon.SetDynamicResource(Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                productIcon.SetValue(VisualElement.WidthRequestProperty, 75d);
                imageLayout.Children.Add(productIcon);

                var brandImage = new Controls.Image();
                brandImage.SetValue(VisualElement.HeightRequestProperty, 75d);
                brandImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BrandIcon",
                        converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                // The FromResource converter turns the BrandIcon value into the image source.
                brandImage.SetBinding(Controls.Image.SourceProperty,
                    new Binding("BrandIcon",
                        converter: (IValueConverter)FindStaticResource("FromResource")));
                brandImage.SetValue(VisualElement.WidthRequestProperty, 75d);
                imageLayout.Children.Add(brandImage);

                grid.Children.Add(imageLayout);

                var nameLabel = new Controls.Label();
                Grid.SetRow(nameLabel, 1);
                nameLabel.AutoFit = Controls.Enums.AutoFit.Width;
                nameLabel.SetValue(Label.FontFamilyProperty, "Medium");
                nameLabel.SetValue(Label.FontSizeProperty, 15d);
                nameLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                // Long names are cut off at the end so they stay on the 40-high row.
                nameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                // The frame is returned as object so the caller can use it as a data template's
                // content.
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Searches parentValues in their order, and the first element whose Resources holds
            /// the key wins. Entries that are not VisualElements, or that have null Resources, are
            /// skipped.
            /// </summary>
            private object FindStaticResource(string key)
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

                // Application resources are the fallback, checked only after no parent has the
                // key.
                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                // A missing key throws rather than returning null, so a misnamed converter fails
                // while the template loads, not later during binding.
                throw new InvalidOperationException($"StaticResource not found for key {key}");
            }
        }
    }
}
