/*
 * Builds, in code, the card view for each item in the page's filter list. A frame holds a two-row
 * grid: an image area on top and the item's bound Name below. Both images and their converters
 * depend on the item's BrandIcon value. Converters are looked up by key through
 * FindStaticResource, which checks the page's resources before the application's.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.ListItems;
using LanneVan.Services;
using LanneVan.ViewModels;
using LanneVan.ViewModels.Filters;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
	public partial class StreamAndProductFilterBuilder : ContentPage
	{
		/// <summary>
		/// The returned view is built with bindings but no data, so each row gets its
		/// BindingContext from whatever uses this template.
		/// </summary>
		private object LoadDataTemplate ()
		{
			var frame = new Frame
			{
				Padding = new Thickness (5),
				CornerRadius = 5,
				HasShadow = false
			};
			// A dynamic resource rather than a fixed color lets the background change when the
			// resource entry is replaced at runtime.
			frame.SetDynamicResource (VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

			var grid = new Grid ();
			// The 80-unit top row leaves room for the 75-unit images, and the 40-unit row holds
			// the name label.
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (80) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });

			var imageLayout = new StackLayout ();
			Grid.SetRow (imageLayout, 0);

			var defaultImage = new Tellenex.Xam.Controls.TintedImage
			{
				Aspect = Aspect.AspectFit,
				HeightRequest = 75
			};
			// This image and brandImage pass the same converter the opposite parameters "False"
			// and "True", so BrandIcon can show one and hide the other.
			defaultImage.SetBinding (VisualElement.IsVisibleProperty,
				new Binding ("BrandIcon", converter: (IValueConverter)FindStaticResource ("prodImageIsVisibleConverter"), converterParameter: "False"));
			defaultImage.Source = (ImageSource)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue (null);
			defaultImage.SetDynamicResource (Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
			defaultImage.WidthRequest = 75;
			imageLayout.Children.Add (defaultImage);

			var brandImage = new Tellenex.Xam.Controls.Image
			{
				HeightRequest = 75
			};
			brandImage.SetBinding (VisualElement.IsVisibleProperty,
				new Binding ("BrandIcon", converter: (IValueConverter)FindStaticResource ("prodImageIsVisibleConverter"), converterParameter: "True"));
			brandImage.SetBinding (Tellenex.Xam.Controls.Image.SourceProperty,
				new Binding ("BrandIcon", converter: (IValueConverter)FindStaticResource ("FromResource")));
			brandImage.WidthRequest = 75;
			imageLayout.Children.Add (brandImage);

			grid.Children.Add (imageLayout);

			var nameLabel = new Tellenex.Xam.Controls.Label
			{
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
				FontFamily = "Medium",
				FontSize = 15,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetRow (nameLabel, 1);
			nameLabel.SetBinding (Xamarin.Forms.Label.TextProperty, new Binding ("Name"));
			grid.Children.Add (nameLabel);

			frame.Content = grid;
			return frame;
		}

		/// <summary>
		/// Keys found in the page's own Resources take precedence over
		/// Application.Current.Resources entries with the same key.
		/// </summary>
		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
