/*
 * Builds two row templates for option lists in the products filter view. One shows an item's Name
 * beside a check image, and the other shows only the Name. Both place the label in a star-sized
 * first column next to a fixed-width second column.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Resources;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ProductsFilterContentView : ContentView, IContentView {

        /// <summary>
        /// Each call returns a new template. Its factory builds a fresh grid for every item, so
        /// rows never share controls.
        /// </summary>
        private static DataTemplate CreateCheckedOptionTemplate() {
            return new DataTemplate(() => {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The first column keeps the default star width and takes whatever space remains
                // after this fixed 40-unit column. That matches the image's 40x40 size request.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

                var nameLabel = new Xamarin.Forms.Label {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(nameLabel, 0);
                // Binds to a property named Name on each item's BindingContext.
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                // The image is loaded as a multi-resource from the assembly that contains this
                // view, so the check resources must be embedded there.
                var checkImage = new Forms9Patch.Image {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.None,
                    HeightRequest = 40,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(ProductsFilterContentView).GetTypeInfo().Assembly),
                    WidthRequest = 40
                };
                Grid.SetColumn(checkImage, 1);
                grid.Children.Add(checkImage);

                return grid;
            });
        }

        /// <summary>
        /// Uses the same label layout as the checked template but has no image.
        /// </summary>
        private static DataTemplate CreateOptionTemplate() {
            return new DataTemplate(() => {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The second column stays empty and leaves a 20-unit gap between the label and the
                // row's right edge.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });

                var nameLabel = new Xamarin.Forms.Label {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                return grid;
            });
        }

    }
}
