/*
 * Builds in code the item template for a list of filter entries, each showing a product picture or
 * a quality icon above its name. The converters it binds are found through FindStaticResource,
 * page resources before application ones.
 */
namespace LanneVan.Pages.Filter
{
	using Tellenex.Xam.Core.Abstractions;
	using LanneVan.Models.Filter;
	using Syncfusion.ListView.XForms;
	using Syncfusion.ListView.XForms.Control.Helpers;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Stream and product filter builder.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamAndProductFilterBuilder : ContentPage
	{
		/// <summary>
		/// Creates the template of a filter entry: a product picture or quality icon above the entry's name.
		/// </summary>
		private DataTemplate CreateFilterItemTemplate()
		{
			// The factory runs once per item, so each cell gets its own controls and the converter
			// lookups repeat every time.
			return new DataTemplate(() =>
			{
				var frame = new Frame
				{
					Padding = new Thickness(5),
				};
				// A dynamic resource, so the background follows resource changes at run time.
				frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
				frame.CornerRadius = 5f;
				frame.HasShadow = false;

				var grid = new Grid();
				// Row 0 is 80 high to hold the 75-high images, and row 1 is 40 high for the name.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

				var imageStack = new StackLayout();
				Grid.SetRow(imageStack, 0);

				var productImage = new Tellenex.Xam.Controls.TintedImage();
				productImage.SetValue(Image.AspectProperty, Aspect.AspectFit);
				productImage.HeightRequest = 75;
				// Both images bind visibility to QualityIcon through one converter, with parameter
				// "False" here and "True" on the quality image, so the converter picks which one
				// shows.
				productImage.SetBinding(
					VisualElement.IsVisibleProperty,
					new Binding("QualityIcon", converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"), converterParameter: "False"));
				// The product picture is a fixed resource and is not bound. ProvideValue gets no
				// service provider.
				productImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);
				productImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
				productImage.WidthRequest = 75;
				imageStack.Children.Add(productImage);

				var qualityImage = new Tellenex.Xam.Controls.Image();
				qualityImage.HeightRequest = 75;
				qualityImage.SetBinding(
					VisualElement.IsVisibleProperty,
					new Binding("QualityIcon", converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"), converterParameter: "True"));
				qualityImage.SetBinding(
					Tellenex.Xam.Controls.Image.SourceProperty,
					new Binding("QualityIcon", converter: (IValueConverter)FindStaticResource("FromResource")));
				qualityImage.WidthRequest = 75;
				imageStack.Children.Add(qualityImage);

				grid.Children.Add(imageStack);

				var nameLabel = new Tellenex.Xam.Controls.Label();
				Grid.SetRow(nameLabel, 1);
				nameLabel.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
				nameLabel.SetValue(Label.FontFamilyProperty, "Medium");
				nameLabel.SetValue(Label.FontSizeProperty, 15d);
				nameLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				nameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
				grid.Children.Add(nameLabel);

				frame.Content = grid;
				return frame;
			});
		}

		/// <summary>
		/// Looks up a resource on the page first, then in the application's resources.
		/// </summary>
		private object FindStaticResource(string key)
		{
			// Page resources win when both dictionaries hold the key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			// A key missing here too is not handled by this method.
			return Application.Current.Resources[key];
		}
	}
}
