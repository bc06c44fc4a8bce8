/*
 * Builds in code the view for one stream item: a blue, rounded, shadowless frame holding a two-row
 * grid with the item's name, a "Parent Group" line and a 25×25 image. The name, parent name and
 * image visibility come from bindings to Name, ParentName and IsSystem, so the view shows whatever
 * binding context it is later given.
 */
using Tellenex.Xam.Core.Common;
using Tellenex.Xam.Core.Interfaces;
using Tellenex.Xam.Dialogs.Common;
using Tellenex.Xam.Dialogs.Interfaces;

using LanneVan.CustomControls;
using LanneVan.Helpers.Models;
using LanneVan.Models.Common;
using LanneVan.Models.Common.Entities;
using LanneVan.ViewModels.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.HomeStream {
    public partial class NewStreamPage : ContentPage {
        private sealed class StreamItemTemplate {
            /// <summary>
            /// Each call builds a fresh Frame and child tree, so item views never share controls.
            /// </summary>
            internal object LoadDataTemplate() {
                var frame = new Frame {
                    Padding = new Thickness(10, 5, 10, 5),
                    BackgroundColor = Color.FromHex("#3498DB"),
                    CornerRadius = 5f,
                    HasShadow = false
                };

                var grid = new Grid();
                // The first column takes all remaining width and the second is fixed at 50 units;
                // both rows size to their content.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Tellenex.Xam.Controls.Label {
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "SemiBold",
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    TextColor = Color.FromHex("#FAFAFA"),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                // Spanning both columns gives the bold name the full width, and character wrapping
                // lets long names break anywhere.
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var parentLabel = new MultiLabel {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(parentLabel, 1);
                Grid.SetColumn(parentLabel, 0);
                Grid.SetColumnSpan(parentLabel, 2);
                // The extension is run once here with a null service provider, so this caption is
                // fixed text and not bound.
                parentLabel.Value1 = (string)((IMarkupExtension)new MLExtension { Text = "Parent Group" }).ProvideValue(null);
                // The format string prefixes the bound value, so a ParentName of "Sales" is shown
                // as " : Sales" after the caption.
                parentLabel.SetBinding(MultiLabel.Value2Property, new Binding("ParentName", stringFormat: " : {0}"));
                grid.Children.Add(parentLabel);

                var systemImage = new Forms9Patch.Image {
                    Fill = Forms9Patch.Fill.None,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25
                };
                Grid.SetRow(systemImage, 1);
                Grid.SetColumn(systemImage, 1);
                // The image is visible only while IsSystem is true.
                systemImage.SetBinding(VisualElement.IsVisibleProperty, "IsSystem");
                // Like the caption, the image source is resolved once at build time rather than
                // bound.
                systemImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.color.admin_section" }).ProvideValue(null);
                grid.Children.Add(systemImage);

                frame.Content = grid;
                return frame;
            }
        }
    }
}
