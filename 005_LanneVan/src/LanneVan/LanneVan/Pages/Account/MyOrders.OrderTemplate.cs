/*
 * Builds in code the row view for one order line in the MyOrders list: a rounded frame around a
 * two-row grid, with a thumbnail on the left and the name, article code, price and count on the
 * right. LoadOrderItemTemplate gets its converters through FindStaticResource, which checks the
 * page's resources before the application's and returns null if neither holds the key. Every shown
 * value comes from a binding, so the returned frame takes its data from whatever binding context
 * it is given.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
	public partial class MyOrders : ContentPage
	{
		private object LoadOrderItemTemplate()
		{
			var frameInList = new Frame
			{
				Padding = new Thickness(5, 2, 5, 2),
				CornerRadius = 5f,
				HasShadow = false
			};
			// A dynamic resource keeps the background tied to the key, so replacing that resource
			// later updates rows that already exist.
			frameInList.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

			var listViewItem = new Grid { Padding = new Thickness(0) };
			// Two fixed 40-unit rows and an 80-unit image column; the second column, with no width
			// set, takes the remaining space.
			listViewItem.RowDefinitions.Add(new RowDefinition { Height = 40 });
			listViewItem.RowDefinitions.Add(new RowDefinition { Height = 40 });
			listViewItem.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
			listViewItem.ColumnDefinitions.Add(new ColumnDefinition());

			var imageGrid = new Grid();
			Grid.SetRow(imageGrid, 0);
			// Spanning both rows puts the thumbnail in column 0 beside both lines of text.
			Grid.SetRowSpan(imageGrid, 2);

			var placeholderImage = new Tellenex.Xam.Controls.TintedImage();
			placeholderImage.SetValue(Xamarin.Forms.Image.AspectProperty, Aspect.AspectFit);
			placeholderImage.HeightRequest = 75;
			// This image and the product image sit in the same cell and use the same converter on
			// the same path, with parameter "False" here and "True" there, so the thumbnail path
			// decides which of the two is visible.
			placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
				converterParameter: "False"));
			// The markup extension is invoked directly, without a service provider, to get the
			// placeholder source outside XAML.
			placeholderImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);
			placeholderImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
			placeholderImage.WidthRequest = 75;
			imageGrid.Children.Add(placeholderImage);

			var productImage = new Tellenex.Xam.Controls.Image();
			productImage.HeightRequest = 75;
			productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
				converterParameter: "True"));
			productImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource("prodImageConverter")));
			productImage.WidthRequest = 75;
			imageGrid.Children.Add(productImage);
			listViewItem.Children.Add(imageGrid);

			var nameLabel = new Label
			{
				FontSize = 15,
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 2,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(nameLabel, 0);
			Grid.SetColumn(nameLabel, 1);
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			listViewItem.Children.Add(nameLabel);

			var articleCodeLabel = new Label
			{
				FontSize = 13,
				LineBreakMode = LineBreakMode.NoWrap,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(articleCodeLabel, 1);
			Grid.SetColumn(articleCodeLabel, 1);
			articleCodeLabel.SetBinding(Label.TextProperty, new Binding("ArticleCode"));
			listViewItem.Children.Add(articleCodeLabel);

			var priceStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Horizontal
			};
			// Shares row 1, column 1 with the article code; End alignment pushes the price and
			// count to the right edge of that line.
			Grid.SetRow(priceStack, 1);
			Grid.SetColumn(priceStack, 1);

			var priceLabel = new Label
			{
				FontSize = 16,
				LineBreakMode = LineBreakMode.NoWrap,
				VerticalTextAlignment = TextAlignment.Center
			};
			priceLabel.SetBinding(Label.TextProperty, new Binding("Price",
				converter: (IValueConverter)FindStaticResource("Currency"),
				stringFormat: "{0}"));
			priceStack.Children.Add(priceLabel);

			var countLabel = new Label
			{
				FontFamily = "SemiBold",
				FontSize = 16,
				LineBreakMode = LineBreakMode.NoWrap,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The "0" format prints the count with no decimals, so a count of 3 shows as "x 3".
			countLabel.SetBinding(Label.TextProperty, new Binding("CartCount", stringFormat: "x {0:0}"));
			priceStack.Children.Add(countLabel);
			listViewItem.Children.Add(priceStack);

			frameInList.Content = listViewItem;
			return frameInList;
		}

		private object FindStaticResource(string key)
		{
			// Page resources are checked first, so a page-level key overrides an application-level
			// key with the same name.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
