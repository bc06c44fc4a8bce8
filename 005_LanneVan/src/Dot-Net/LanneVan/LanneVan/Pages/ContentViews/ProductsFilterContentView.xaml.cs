/*
 * Builds in code a two-column filter row: a label bound to the Name of its binding context, beside
 * a fixed-width check image loaded from an embedded resource.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Models.Extensions;

using LanneVan.Classes.Elements;
using LanneVan.Pages.ContentViews.Previews;

namespace LanneVan.Pages.ContentViews
{
    public partial class ProductsFilterContentView : ContentView, IContentView
    {
        /// <summary>
        /// Each call returns a new Grid, so every filter entry gets its own row instance.
        /// </summary>
        private static View CreateFilterItemView()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The first column uses the default star width and takes the remaining space; the
            // second is fixed at 40 to fit the 40x40 image.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(nameLabel, 0);
            // The bound path stays empty until a binding context with a Name property is assigned.
            nameLabel.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(nameLabel);

            var checkImage = new Forms9Patch.Image
            {
                Margin = new Thickness(0, 0, 10, 0),
                Fill = Forms9Patch.Fill.Fill,
                HeightRequest = 40,
                WidthRequest = 40
            };
            Grid.SetColumn(checkImage, 1);
            var checkSource = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" };
            // The markup extension is invoked directly, with a null service provider, to turn the
            // resource path into an ImageSource.
            checkImage.Source = (ImageSource)((IMarkupExtension)checkSource).ProvideValue(null);
            grid.Children.Add(checkImage);

            return grid;
        }
    }
}
