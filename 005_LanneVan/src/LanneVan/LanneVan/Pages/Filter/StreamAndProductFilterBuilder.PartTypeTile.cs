/*
 * Builds the item template for part-type tiles on the filter page: a frame holding a two-row grid,
 * with images in the top row and the bound Name in the bottom. Two images share the top row. Both
 * images bind their visibility to PartTypeIcon through one converter with opposite parameters. One
 * shows a fixed tinted products image and the other loads the icon through the FromResource
 * converter. FindResource looks up the converters, first in the page resources and then in the
 * application resources.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
	public partial class StreamAndProductFilterBuilder : ContentPage
	{
		public StreamAndProductFilterBuilder()
		{
			InitializeComponent();
		}

		private DataTemplate CreatePartTypeTemplate()
		{
			// The factory lambda runs once per created tile, so each item gets its own frame, grid
			// and controls.
			return new DataTemplate(() =>
			{
				var frame = new Frame
				{
					Padding = new Thickness(5),
					CornerRadius = 5f,
					HasShadow = false
				};
				// A dynamic resource rather than a fixed colour, so the background follows
				// resource changes at runtime.
				frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

				var grid = new Grid();
				// The 80-unit row leaves room for the 75-unit images, and the 40-unit row holds
				// the name label.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

				var imageStack = new StackLayout();
				Grid.SetRow(imageStack, 0);

				var defaultImage = new TintedImage
				{
					Aspect = Aspect.AspectFit,
					HeightRequest = 75,
					WidthRequest = 75
				};
				// The parameter "False" here and "True" on partTypeImage let the converter set
				// each image's visibility from the same icon value.
				defaultImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PartTypeIcon",
					converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
					converterParameter: "False"));
				// The markup extension is evaluated in code with a null service provider.
				defaultImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
				{
					Source = "LanneVan.Resources.Images.products"
				}).ProvideValue(null);
				defaultImage.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");
				imageStack.Children.Add(defaultImage);

				var partTypeImage = new Tellenex.Xam.Controls.Image
				{
					HeightRequest = 75,
					WidthRequest = 75
				};
				partTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PartTypeIcon",
					converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
					converterParameter: "True"));
				partTypeImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("PartTypeIcon",
					converter: (IValueConverter)FindResource("FromResource")));
				imageStack.Children.Add(partTypeImage);

				grid.Children.Add(imageStack);

				var nameLabel = new Tellenex.Xam.Controls.Label
				{
					AutoFit = AutoFit.Lines,
					FontFamily = "Medium",
					FontSize = 15,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				Grid.SetRow(nameLabel, 1);
				nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				frame.Content = grid;
				return frame;
			});
		}

		private object FindResource(string key)
		{
			// A key found in the page resources wins over the same key in the application
			// resources; if neither has it, null is returned and the converter casts above yield
			// null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
