/*
 * Builds the view for one row of the order management list: a rounded, padded frame holding a
 * three-row, two-column grid of labels bound to the row's order data (transaction code, status,
 * modified date, customer, item and piece counts, total amount). Every binding is created without
 * a source, so the labels show values only once a binding context is set on the built view. The
 * date and currency converters are looked up by key when the method runs, so both keys must
 * already exist in the application resources.
 */
using LanneVan.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
	public partial class OrderManagement : ContentPage
	{
        #region Methods

		#region DrawingMethods
		/// <summary>
		/// Returns the frame typed as object, so the same layout is rebuilt on every call.
		/// </summary>
		private object LoadDataTemplate()
		{
			// TransactionCode
			var transactionCodeLabel = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetRow(transactionCodeLabel, 0);
			Grid.SetColumn(transactionCodeLabel, 0);
			// Spanning both columns puts the code under the status label at row 0, column 1. Start
			// versus End alignment keeps the two texts at opposite ends of the shared row.
			Grid.SetColumnSpan(transactionCodeLabel, 2);
			transactionCodeLabel.SetBinding(Label.TextProperty, new Binding("TransactionCode"));

			// OrderStatus
			var orderStatusLabel = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 16,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.FromRgb(211, 47, 47),
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetRow(orderStatusLabel, 0);
			Grid.SetColumn(orderStatusLabel, 1);
			orderStatusLabel.SetBinding(Label.TextProperty, new Binding("OrderStatus"));

			// ModifiedDate
			var modifiedDateLabel = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Regular",
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetRow(modifiedDateLabel, 1);
			Grid.SetColumn(modifiedDateLabel, 1);
			// The converter is read from application resources once here and then runs on each
			// update of ModifiedDate.
			modifiedDateLabel.SetBinding(Label.TextProperty, new Binding("ModifiedDate", converter: (IValueConverter)Application.Current.Resources["Date2String"]));

			// CustomerName
			var customerLabel = new CustomControls.MultiLabel
			{
				FontFamily = "Regular",
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				Value1 = (string)((IMarkupExtension)new MLExtension { Text = "By" }).ProvideValue(null),
				VerticalTextAlignment = TextAlignment.Start,
			};
			// The localized "By" prefix goes into Value1 once at build time, through the markup
			// extension called with a null service provider.
			Grid.SetRow(customerLabel, 1);
			Grid.SetColumn(customerLabel, 0);
			// The leading space in the format keeps the customer name apart from the "By" prefix
			// held in Value1.
			customerLabel.SetBinding(CustomControls.MultiLabel.Value2Property, new Binding("CustomerName", stringFormat: " {0}"));

			// NumberOfItem/NumberOfPiece
			var itemCountLabel = new CustomControls.MultiLabel
			{
				FontFamily = "Regular",
				FontSize = 15,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.TailTruncation,
				Value2 = " ",
				Value3 = (string)((IMarkupExtension)new MLExtension { Text = "Label.Items" }).ProvideValue(null),
				VerticalTextAlignment = TextAlignment.Center,
			};
			// The bound count fills Value1, while Value2 (a space) and Value3 (the localized word)
			// stay fixed from the initializer.
			itemCountLabel.SetBinding(CustomControls.MultiLabel.Value1Property, new Binding("OrderItemCount", stringFormat: "{0}"));

			var pieceCountLabel = new CustomControls.MultiLabel
			{
				FontFamily = "Regular",
				FontSize = 15,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				Value2 = " ",
				Value3 = (string)((IMarkupExtension)new MLExtension { Text = "Pieces" }).ProvideValue(null),
				VerticalTextAlignment = TextAlignment.Center,
			};
			pieceCountLabel.SetBinding(CustomControls.MultiLabel.Value1Property, new Binding("OrderPieceCount", stringFormat: "{0}"));

			// Both counters are grouped side by side so they can share the single cell at row 2,
			// column 0.
			var countsLayout = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					itemCountLabel,
					pieceCountLabel
				}
			};
			Grid.SetRow(countsLayout, 2);
			Grid.SetColumn(countsLayout, 0);

			// TotalAmount
			var totalAmountLabel = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 15,
				HorizontalTextAlignment = TextAlignment.End,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetRow(totalAmountLabel, 2);
			Grid.SetColumn(totalAmountLabel, 1);
			totalAmountLabel.SetBinding(Label.TextProperty, new Binding("TotalAmount", converter: (IValueConverter)Application.Current.Resources["Currency"]));
			// Unlike the status label's fixed RGB color, this color is a dynamic resource, so it
			// follows changes to the "WarningRed" entry after the view is built.
			totalAmountLabel.SetDynamicResource(Label.TextColorProperty, "WarningRed");

			// The auto-height rows size to their content, and the two star columns split the width
			// equally.
			var frame = new Frame
			{
                CornerRadius = 5.0f,
				Padding = new Thickness(5),
				HasShadow = false,
				Content = new Grid()
				{
					RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } },
					ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
					Children =
					{
						transactionCodeLabel,
						orderStatusLabel,
						modifiedDateLabel,
						customerLabel,
						countsLayout,
						totalAmountLabel
					}
				}
			};
			// The background is also a dynamic resource, so it updates whenever that resource
			// entry changes.
			frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
			return frame;
		}
		#endregion
        #endregion
    }
}
