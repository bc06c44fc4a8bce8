/*
 * Builds list item templates in code: each template makes a two-column grid whose first column
 * takes the remaining width and holds a 20-point label bound to a property of the item. The
 * checked template puts a check image in its 40-unit second column, while the name and key
 * templates leave that column empty at 20 or 40 units. All three create their label through one
 * shared helper, so label styling changes in one place.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using static LanneVan.Utilities;

using Newtonsoft.Json;
using LanneVan.Models.Dtos;
using Tellenex.Xam.Controls;

using Syncfusion.ListView.XForms;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.TabView;
using SyncfusionBehavior = Syncfusion.ListView.XForms.Behaviors;

using System.Net.NetworkInformation;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Reseller.ContentViews {
    public partial class ResellerView_Products : ContentView {

        private DataTemplate CreateCheckedItemTemplate() {
            // The factory runs once for each item shown, so every cell gets its own grid, label
            // and image.
            return new DataTemplate(() => {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

                var nameLabel = CreateItemLabel("Name");
                grid.Children.Add(nameLabel);

                var checkImage = new Forms9Patch.Image {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 40,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(ResellerView_Products).Assembly),
                    WidthRequest = 40
                };
                // Without this the image stays in column 0 and draws over the name label.
                Grid.SetColumn(checkImage, 1);
                grid.Children.Add(checkImage);

                return grid;
            });
        }

        private DataTemplate CreateNameItemTemplate() {
            return CreateTextItemTemplate("Name", 20);
        }

        private DataTemplate CreateKeyItemTemplate() {
            return CreateTextItemTemplate("Key", 40);
        }

        /// <summary>
        /// Nothing is placed in the trailing column, so its width only reserves blank space to the
        /// right of the label.
        /// </summary>
        private static DataTemplate CreateTextItemTemplate(string bindingPath, double trailingColumnWidth) {
            return new DataTemplate(() => {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = trailingColumnWidth });

                grid.Children.Add(CreateItemLabel(bindingPath));

                return grid;
            });
        }

        private static Label CreateItemLabel(string bindingPath) {
            var label = new Label {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 0);
            // The path is resolved against each item's binding context, so a property the item
            // lacks shows no text.
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }
    }

}
