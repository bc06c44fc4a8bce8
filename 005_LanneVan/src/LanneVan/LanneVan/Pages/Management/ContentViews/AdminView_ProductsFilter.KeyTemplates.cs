/*
 * Builds three row templates for the lists in the products filter view. Each DataTemplate wraps a
 * factory, so every row gets its own new Grid. Two templates show the bound Name property and one
 * shows the bound Key property. Only the checked template puts a check image in its fixed
 * right-hand column.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_ProductsFilter : ContentView, IContentView
    {
        private DataTemplate CreateCheckedItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The first column keeps the default star width and takes whatever space remains,
                // while the second is fixed at 40 units to match the 40 by 40 check image.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var checkImage = new Forms9Patch.Image
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 40
                };
                Grid.SetColumn(checkImage, 1);
                var checkSource = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" };
                // Calls the markup extension's ProvideValue directly, with no service provider, to
                // resolve the image resource into an ImageSource in code instead of XAML.
                checkImage.Source = (Xamarin.Forms.ImageSource)((IMarkupExtension)checkSource).ProvideValue(null);
                checkImage.WidthRequest = 40;
                grid.Children.Add(checkImage);

                return grid;
            });
        }

        private DataTemplate CreateNameItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // This 20-unit column holds no child and only reserves empty space at the right
                // edge of the row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                return grid;
            });
        }

        private DataTemplate CreateKeyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // This 40-unit column also stays empty, so the key text gets the same width as the
                // name text in a checked row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var keyLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(keyLabel, 0);
                // The binding path is a plain string, so the compiler does not check that bound
                // items actually have a Key property.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                grid.Children.Add(keyLabel);

                return grid;
            });
        }
    }
}
