/*
 * Builds two row layouts that show an item's bound Name in a 20-point label, each returned as an
 * untyped object. The checked row adds a check image in a 40-unit right column; the plain row
 * reserves an empty 20-unit column.
 */
using System.Reflection;
using Xamarin.Forms;

namespace LanneVan.Pages.Reseller.ContentViews
{
	public partial class ResellerView_Products : ContentView
	{
		private static object LoadCheckedItemTemplate()
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			// The first column defaults to star width and takes the remaining space; the second is
			// fixed at 40 to match the image's 40-unit height and width.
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
				Fill = Forms9Patch.Fill.Fill,
				HeightRequest = 40
			};
			Grid.SetColumn(checkImage, 1);
			// The multi-resource image is looked up in the assembly that defines this view.
			checkImage.Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(ResellerView_Products).GetTypeInfo().Assembly);
			checkImage.WidthRequest = 40;
			grid.Children.Add(checkImage);

			return grid;
		}

		private static object LoadItemTemplate()
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			// Nothing is placed in this 20-unit column, so it only keeps a gap at the right edge.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

			var nameLabel = new Label
			{
				Margin = new Thickness(10, 0, 0, 0),
				FontSize = 20,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(nameLabel, 0);
			nameLabel.SetBinding(Label.TextProperty, "Name");
			grid.Children.Add(nameLabel);

			return grid;
		}
	}
}
