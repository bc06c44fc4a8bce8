/*
 * Builds in code the view for one shipment row on the sample details page: a rounded, shadowless
 * frame around a one-column, two-row grid. The top row shows the shipment code on the left and the
 * warehouse name on the right. The bottom row shows the shipment date on the left and a "Received"
 * marker on the right. All text except that marker comes from bindings to the row's binding
 * context, so every item shares this layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Samples {

	public partial class SampleDetails : ContentPage {

		/// <summary>
		/// Each call builds a new frame and grid, so no item shares its view tree with another.
		/// </summary>
		object LoadDataTemplate() {
			var frame = new Frame();
			frame.Padding = new Thickness(5, 2, 5, 2);
			frame.BackgroundColor = new Color(0.94117647409439087, 0.94117647409439087, 0.94117647409439087, 1);
			frame.CornerRadius = 5f;
			frame.HasShadow = false;

			var grid = new Grid();
			grid.ColumnSpacing = 5;
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			var label = new global::Tellenex.Xam.Controls.Label();
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, 0);
			label.FontFamily = "Medium";
			label.FontSize = 18;
			label.LineBreakMode = LineBreakMode.TailTruncation;
			label.SetBinding(Label.TextProperty, new Binding("ShipmentCode"));
			label.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(label);

			var label0 = new Label();
			Grid.SetRow(label0, 1);
			Grid.SetColumn(label0, 0);
			label0.FontSize = 16;
			label0.HorizontalTextAlignment = TextAlignment.Start;
			label0.LineBreakMode = LineBreakMode.NoWrap;
			// The standard D specifier gives the long date form, and the space before it comes
			// from the format string.
			label0.SetBinding(Label.TextProperty, new Binding("ShipmentDate", stringFormat: " {0:D}"));
			label0.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(label0);

			var label1 = new Label();
			// This label sits in the same cell as the code label, and End alignment places the
			// warehouse name at the right edge.
			Grid.SetRow(label1, 0);
			Grid.SetColumn(label1, 0);
			label1.FontSize = 16;
			label1.HorizontalTextAlignment = TextAlignment.End;
			label1.LineBreakMode = LineBreakMode.NoWrap;
			object multiLanguage;
			// The converter is looked up in the page's resources first, then in the application's;
			// if neither has the key, the binding gets no converter.
			if (!Resources.TryGetValue("MultiLanguge", out multiLanguage))
				Application.Current.Resources.TryGetValue("MultiLanguge", out multiLanguage);
			label1.SetBinding(Label.TextProperty, new Binding("WarehouseName", converter: (IValueConverter)multiLanguage));
			label1.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(label1);

			var label2 = new Label();
			Grid.SetRow(label2, 1);
			Grid.SetColumn(label2, 0);
			label2.FontSize = 16;
			label2.HorizontalTextAlignment = TextAlignment.End;
			// Only visibility is bound, and the text is resolved once from the extension with no
			// service provider.
			label2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceived"));
			label2.LineBreakMode = LineBreakMode.NoWrap;
			label2.Text = (string)((IMarkupExtension)new MLExtension { Text = "Received" }).ProvideValue(null);
			label2.TextColor = new Color(0.8274509906768799, 0.18431372940540314, 0.18431372940540314, 1);
			label2.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(label2);

			frame.Content = grid;
			return frame;
		}
	}
}
