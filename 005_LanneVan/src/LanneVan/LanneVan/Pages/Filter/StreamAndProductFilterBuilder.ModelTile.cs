/*
 * Builds in code the tile shown for each product item in the filter page's list: a rounded,
 * shadowless frame around a two-row grid with an icon area on top and the item's Name below.
 * LoadDataTemplate creates the views and their bindings to ModelIcon and Name. FindStaticResource
 * supplies the converters those bindings need, looking in parentValues first and then in the
 * application's resources.
 */
namespace LanneVan.Pages.Filter {
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class StreamAndProductFilterBuilder : ContentPage {
        
        private sealed partial class ProductTileTemplate {
            
            internal object LoadDataTemplate() {
                var frame = new Frame();
                frame.Padding = new Thickness(5D);
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
                frame.CornerRadius = 5F;
                frame.HasShadow = false;
                
                var grid = new Grid();
                // Rows have fixed heights of 80 and 40 units. The 75-unit icons therefore fit in
                // the top row, and the tile's height does not depend on the name.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80D) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40D) });
                
                var stackLayout1 = new StackLayout();
                Grid.SetRow(stackLayout1, 0);
                
                var prodIcon = new Tellenex.Xam.Controls.TintedImage();
                prodIcon.SetValue(Xamarin.Forms.Image.AspectProperty, Aspect.AspectFit);
                prodIcon.HeightRequest = 75D;
                // Both icons bind IsVisible to ModelIcon through the same converter and differ
                // only in the parameter, "False" here and "True" below. That converter decides
                // which image shows for a given item.
                prodIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("ModelIcon",
                    converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                    converterParameter: "False"));
                var productsImage = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" };
                // The products image is resolved once when the tile is built rather than bound.
                // Every tile shows the same picture, tinted through the ImageTintcolor dynamic
                // resource.
                prodIcon.Source = (ImageSource)((IMarkupExtension)productsImage).ProvideValue(null);
                prodIcon.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                prodIcon.WidthRequest = 75D;
                stackLayout1.Children.Add(prodIcon);
                
                var classIcon = new Tellenex.Xam.Controls.Image();
                classIcon.HeightRequest = 75D;
                classIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("ModelIcon",
                    converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                    converterParameter: "True"));
                // This icon's source is ModelIcon itself, converted by the FromResource converter.
                classIcon.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("ModelIcon",
                    converter: (IValueConverter)FindStaticResource("FromResource")));
                classIcon.WidthRequest = 75D;
                stackLayout1.Children.Add(classIcon);
                
                grid.Children.Add(stackLayout1);
                
                var name = new Tellenex.Xam.Controls.Label();
                Grid.SetRow(name, 1);
                name.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width;
                name.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                name.SetValue(Xamarin.Forms.Label.FontSizeProperty, 15D);
                name.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                // Long names are cut at the end rather than wrapped, because the name row is fixed
                // at 40 units.
                name.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                name.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
                grid.Children.Add(name);
                
                frame.Content = grid;
                return frame;
            }
            
            /// <summary>
            /// Returns the first match it finds. It checks the VisualElement entries of
            /// parentValues in order, skipping any other entries, and then checks the application
            /// resources. A key found nowhere throws KeyNotFoundException, so a missing converter
            /// fails while the tile is being built.
            /// </summary>
            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
