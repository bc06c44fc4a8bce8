/*
 * Builds, in code, the two row layouts of a product filter list. Both bind a label to each item's
 * Name in a star-sized first column. The selected-row layout also puts a check image in a fixed
 * second column.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
	public partial class ProductsFilterContentView : ContentView, IContentView
	{
		private static object LoadSelectedOptionTemplate()
		{
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			// The 40-wide column matches the image's 40×40 request, so the label gets the
			// remaining width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

			Label label = new Label
			{
				Margin = new Thickness(10, 0, 0, 0),
				FontSize = 18,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(label, 0);
			label.SetBinding(Label.TextProperty, "Name");
			grid.Children.Add(label);

			ImageMultiResourceExtension checkImage = new ImageMultiResourceExtension
			{
				Source = "LanneVan.Resources.Images.check"
			};
			Forms9Patch.Image image = new Forms9Patch.Image
			{
				Margin = new Thickness(0, 0, 10, 0),
				Fill = Forms9Patch.Fill.Fill,
				HeightRequest = 40
			};
			Grid.SetColumn(image, 1);
			// Evaluates the markup extension directly, with a null service provider, to turn the
			// resource name into an ImageSource.
			image.Source = (ImageSource)((IMarkupExtension)checkImage).ProvideValue(null);
			image.WidthRequest = 40;
			grid.Children.Add(image);

			return grid;
		}

		private static object LoadOptionTemplate()
		{
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			// The second column stays empty and only narrows the label by 20 units.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });

			Label label = new Label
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
