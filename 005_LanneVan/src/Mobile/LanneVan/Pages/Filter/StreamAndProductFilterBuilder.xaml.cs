/*
 * Builds, in code, the view for one item in the filter list: a frame holding a two-row grid with
 * the item's image above its name. Every binding path is relative, so values come from the binding
 * context the item view receives. Converters are fetched through FindStaticResource, which checks
 * page resources before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using X = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Filter
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamAndProductFilterBuilder : ContentPage
	{
		// Item layout: category image on top, name below.
		private View CreateFilterItemView()
		{
			var frame = new Frame
			{
				Padding = new Thickness(5),
				CornerRadius = 5f,
				HasShadow = false
			};
			// A dynamic resource, so the background follows resource changes at runtime.
			frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

			var grid = new Grid();
			// Row 0 at 80 leaves room for the 75-high images.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

			var imageStack = new StackLayout();
			Grid.SetRow(imageStack, 0);

			// Shown when the item has no category icon of its own.
			var defaultImage = new X.TintedImage();
			defaultImage.SetValue(Image.AspectProperty, Aspect.AspectFit);
			defaultImage.SetValue(VisualElement.HeightRequestProperty, 75d);
			// Both images bind IsVisible to CategoryIcon through the same converter, differing
			// only in the parameter ("False" here, "True" below), so that converter alone decides
			// which image shows.
			defaultImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
				"CategoryIcon",
				converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
				converterParameter: "False"));
			defaultImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
			{
				Source = "LanneVan.Resources.Images.products"
			}).ProvideValue(null);
			defaultImage.SetDynamicResource(X.TintedImage.TintColorProperty, "ImageTintcolor");
			defaultImage.SetValue(VisualElement.WidthRequestProperty, 75d);
			imageStack.Children.Add(defaultImage);

			var categoryImage = new X.Image();
			categoryImage.SetValue(VisualElement.HeightRequestProperty, 75d);
			categoryImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
				"CategoryIcon",
				converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
				converterParameter: "True"));
			// The FromResource converter turns CategoryIcon into the image source.
			categoryImage.SetBinding(X.Image.SourceProperty, new Binding(
				"CategoryIcon",
				converter: (IValueConverter)FindStaticResource("FromResource")));
			categoryImage.SetValue(VisualElement.WidthRequestProperty, 75d);
			imageStack.Children.Add(categoryImage);

			grid.Children.Add(imageStack);

			var nameLabel = new X.Label();
			Grid.SetRow(nameLabel, 1);
			nameLabel.AutoFit = X.Enums.AutoFit.Lines;
			nameLabel.SetValue(Label.FontFamilyProperty, "Medium");
			nameLabel.SetValue(Label.FontSizeProperty, 15d);
			nameLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			// Long names are cut at the end instead of overflowing the 40-high row.
			nameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			grid.Children.Add(nameLabel);

			frame.Content = grid;
			return frame;
		}

		private object FindStaticResource(string key)
		{
			// A page resource wins over an application resource with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// A key missing here too makes the ResourceDictionary indexer throw
			// KeyNotFoundException.
			return Application.Current?.Resources?[key];
		}
	}
}
