/*
 * Builds the two row layouts for the filter's item list in code: both bind a label to the item's
 * Name, and only the checked layout adds a check image in its right column.
 */
using System.Reflection;
using Forms9Patch;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_ProductsFilter : ContentView, IContentView
    {
        private View LoadCheckedItemTemplate()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The fixed 40-unit right column matches the image's 40-unit size, and the first
            // column takes the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            var label = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 0);
            // The binding path resolves against each row's binding context, so every item needs a
            // Name property.
            label.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(label);

            var image = new Forms9Patch.Image
            {
                Margin = new Thickness(0, 0, 10, 0),
                Fill = Forms9Patch.Fill.Fill,
                HeightRequest = 40,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(AdminView_ProductsFilter).GetTypeInfo().Assembly),
                WidthRequest = 40
            };
            Grid.SetColumn(image, 1);
            grid.Children.Add(image);

            return grid;
        }

        private View LoadItemTemplate()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Nothing is placed in this 20-unit column, so it only reserves space at the right
            // edge.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });

            var label = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 0);
            label.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(label);

            return grid;
        }
    }
}
