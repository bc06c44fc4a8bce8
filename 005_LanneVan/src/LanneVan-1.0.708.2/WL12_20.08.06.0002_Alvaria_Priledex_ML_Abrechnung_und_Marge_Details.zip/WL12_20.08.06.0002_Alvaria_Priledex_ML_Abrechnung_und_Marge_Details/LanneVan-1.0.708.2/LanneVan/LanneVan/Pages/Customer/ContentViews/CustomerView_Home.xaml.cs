/*
 * Builds a product tile in code and looks up converters from the view's resource chain.
 * LoadProductItemTemplate produces a rounded frame around a two-row grid, with a 90-unit image row
 * over a 20-unit price row, whose bindings resolve against each product's BindingContext. The
 * tile's converters come from FindStaticResource, which searches this view, then its ancestors,
 * then the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellenexControls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Customer.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerView_Home : ContentView {
		public CustomerView_Home () {
			InitializeComponent ();
		}

		/// <summary>
		/// The tile's width of 110 leaves room for the 90-wide images plus 5 of padding on each
		/// side.
		/// </summary>
		private View LoadProductItemTemplate () {
			var frame = new Frame {
				Padding = new Thickness (5),
				CornerRadius = 5f,
				HasShadow = false,
				WidthRequest = 110
			};
			// A dynamic resource keeps the background in step if the resource value changes at
			// runtime.
			frame.SetDynamicResource (VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

			var grid = new Grid ();
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (90) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (20) });

			var imageStack = new StackLayout ();
			Grid.SetRow (imageStack, 0);

			var placeholderImage = new TellenexControls.TintedImage {
				Aspect = Aspect.AspectFit,
				HeightRequest = 90
			};
			// The placeholder and the product image bind the same path through the same converter
			// and differ only in the parameter, "False" here and "True" below.
			placeholderImage.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource ("prodImageIsVisibleConverter"),
				converterParameter: "False"));
			// The image source is resolved once, at build time, from the multi-resource extension.
			placeholderImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension {
				Source = "LanneVan.Resources.Images.products"
			}).ProvideValue (null);
			placeholderImage.SetDynamicResource (TellenexControls.TintedImage.TintColorProperty, "ImageTintcolor");
			placeholderImage.WidthRequest = 90;
			imageStack.Children.Add (placeholderImage);

			var productImage = new TellenexControls.Image {
				HeightRequest = 90
			};
			productImage.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource ("prodImageIsVisibleConverter"),
				converterParameter: "True"));
			productImage.SetBinding (TellenexControls.Image.SourceProperty, new Binding ("Picture.ThumbPath",
				converter: (IValueConverter)FindStaticResource ("prodImageConverter")));
			productImage.WidthRequest = 90;
			imageStack.Children.Add (productImage);

			grid.Children.Add (imageStack);

			// The top margin of -20 lifts this label out of the 20-high price row, so it sits over
			// the bottom edge of the image.
			var discountLabel = new TellenexControls.Label {
				Margin = new Thickness (0, -20, 0, 0),
				Padding = new Thickness (5, 0, 5, 0),
				FontFamily = "Medium",
				FontSize = 13,
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Color.White,
				TextDecorations = TextDecorations.Strikethrough,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (discountLabel, 1);
			discountLabel.SetDynamicResource (VisualElement.BackgroundColorProperty, "WarningRed");
			// Visibility and text both read DiscountPrice; the "true" parameter goes to the hide
			// converter.
			discountLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("DiscountPrice",
				converter: (IValueConverter)FindStaticResource ("hideifnullzeroconverter"),
				converterParameter: "true"));
			discountLabel.SetBinding (Label.TextProperty, new Binding ("DiscountPrice",
				converter: (IValueConverter)FindStaticResource ("Currency")));
			grid.Children.Add (discountLabel);

			var priceLabel = new TellenexControls.Label {
				AutoFit = TellenexControls.Enums.AutoFit.Lines,
				FontFamily = "Medium",
				FontSize = 16,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow (priceLabel, 1);
			// The format " {0}" puts one space before the converted currency text.
			priceLabel.SetBinding (Label.TextProperty, new Binding ("Price",
				converter: (IValueConverter)FindStaticResource ("Currency"),
				stringFormat: " {0}"));
			grid.Children.Add (priceLabel);

			frame.Content = grid;
			return frame;
		}

		/// <summary>
		/// The search climbs Parent links, so it reaches page resources only once this view is
		/// attached; before that, only its own and application resources are checked.
		/// </summary>
		private object FindStaticResource (string key) {
			Element element = this;
			while (element != null) {
				if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue (key, out var value))
					return value;
				element = element.Parent;
			}
			// If there is no current Application, the result is null, and the caller's cast yields
			// a null converter.
			return Application.Current?.Resources[key];
		}
	}
}
