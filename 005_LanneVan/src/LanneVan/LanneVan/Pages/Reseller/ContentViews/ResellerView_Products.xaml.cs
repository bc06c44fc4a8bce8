/*
 * Builds the two cell layouts of a product list, one for selected products and one for the rest,
 * as code-built grids. Both share one name label from CreateProductNameLabel in a star-sized first
 * column. Only the selected layout adds a check image.
 */
using P42.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerView_Products : ContentView
    {
        private static View CreateSelectedProductCell()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The fixed 40-unit second column matches the image's 40×40 request, so the check sits
            // at the right edge, with the label filling the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            grid.Children.Add(CreateProductNameLabel());

            var checkImage = new Forms9Patch.Image
            {
                Margin = new Thickness(0, 0, 10, 0),
                Fill = Forms9Patch.Fill.Fill,
                HeightRequest = 40,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(ResellerView_Products).Assembly),
                WidthRequest = 40
            };
            Grid.SetColumn(checkImage, 1);
            grid.Children.Add(checkImage);

            return grid;
        }

        private static View CreateProductCell()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // This 20-unit column stays empty and reserves right padding where the selected layout
            // shows its check.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });

            grid.Children.Add(CreateProductNameLabel());

            return grid;
        }

        private static Label CreateProductNameLabel()
        {
            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(nameLabel, 0);
            // Each cell reads its text from the Name property of its BindingContext.
            nameLabel.SetBinding(Label.TextProperty, "Name");
            return nameLabel;
        }
    }
}
