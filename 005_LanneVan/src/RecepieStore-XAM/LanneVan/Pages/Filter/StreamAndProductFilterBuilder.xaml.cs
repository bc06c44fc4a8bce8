/*
 * Builds the data template for items on the stream and product filter page: each item is a padded
 * frame around a two-row grid, with an icon above and the item's Name below. Two images share the
 * top row, and the same visibility converter, bound to SubModelIcon with parameters "False" and
 * "True", decides whether each one shows. The template is stored in DT_Default rather than
 * returned.
 */
using Tellenex.Xam.Controls;

using LanneVan.Interfaces;
using LanneVan.Models;
using LanneVan.Translations;
using LanneVan.Modules.GastroMaster.ReadSaveData;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Support;
using LanneVan.Modules.Forms;
using System.Dynamic;
using LanneVan.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using LanneVan.Modules.Users;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        private void LoadDataTemplate()
        {
            // The factory lambda runs each time the template creates an item, so every item gets
            // its own controls and bindings.
            this.DT_Default = new DataTemplate(() =>
            {
                var tintedImage = new TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75,
                    Source = ((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null) as ImageSource,
                    WidthRequest = 75
                };
                tintedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubModelIcon",
                    converter: Application.Current.Resources["prodImageIsVisibleConverter"] as IValueConverter,
                    converterParameter: "False"));
                // A dynamic resource is used so the tint updates whenever the ImageTintcolor
                // resource changes.
                tintedImage.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");

                var resourceImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75,
                    WidthRequest = 75
                };
                resourceImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubModelIcon",
                    converter: Application.Current.Resources["prodImageIsVisibleConverter"] as IValueConverter,
                    converterParameter: "True"));
                // The FromResource converter turns the SubModelIcon value into this image's
                // source.
                resourceImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("SubModelIcon",
                    converter: Application.Current.Resources["FromResource"] as IValueConverter));

                // Both images go in one stack so they share grid row 0, and a hidden image takes
                // no space in the stack.
                var imageStack = new StackLayout
                {
                    Children =
                    {
                        tintedImage,
                        resourceImage
                    }
                };
                Grid.SetRow(imageStack, 0);

                // Width auto-fit and tail truncation keep long names inside the 40-unit row.
                var nameLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                Grid.SetRow(nameLabel, 1);

                // Row heights of 80 and 40 leave room for the 75-unit images and the name, and the
                // padding adds 5 on each side.
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5,
                    HasShadow = false,

                    Content = new Grid()
                    {
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(80) },
                            new RowDefinition { Height = new GridLength(40) }
                        },
                        Children =
                        {
                            imageStack,
                            nameLabel
                        }
                    }
                };
                // The background is looked up by key, so it follows later changes to that
                // resource.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
                return frame;
            });
        }
    }
}
