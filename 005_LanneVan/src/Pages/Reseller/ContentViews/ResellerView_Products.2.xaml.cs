/*
 * Builds a row template for a list: a two-column grid with a bound name label on the left and a
 * fixed check image on the right.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResellerView_Products : ContentView
	{
		private static DataTemplate CreateCheckedItemTemplate()
		{
			// The lambda runs once per row created, so each row gets its own grid, label and
			// image.
			return new DataTemplate(() =>
			{
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				// The first column keeps the default star width and fills what is left; the second
				// is fixed at 40 to hold the image.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

				var nameLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					FontSize = 20,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn(nameLabel, 0);
				nameLabel.SetBinding(Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				var checkImage = new Forms9Patch.Image
				{
					Margin = new Thickness(0, 0, 10, 0),
					Fill = Forms9Patch.Fill.None,
					HeightRequest = 40
				};
				Grid.SetColumn(checkImage, 1);
				var imageExtension = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" };
				// The markup extension is called directly in code with a null service provider to
				// turn the resource name into an ImageSource.
				checkImage.Source = (ImageSource)((IMarkupExtension)imageExtension).ProvideValue(null);
				checkImage.WidthRequest = 40;
				grid.Children.Add(checkImage);

				return grid;
			});
		}
	}
}
