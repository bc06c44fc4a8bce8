/*
 * Builds the view for one barcode row: a padded, rounded frame holding a two-column grid with the
 * bound barcode text on the left and a red trash-icon delete button on the right. The label reads
 * the item's Barcode value, and the button carries the item's ID as its command parameter and
 * routes clicks to a handler on the enclosing page.
 */
using System.Reflection;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
	public partial class StockAddItems : ContentPage
	{
		private sealed partial class BarcodeItemTemplate
		{
			internal object LoadDataTemplate()
			{
				// Each call builds a new view tree, so rows share no view instances; the click
				// handler is the only thing they share.
				var itemFrame = new Frame();
				itemFrame.SetValue(Frame.PaddingProperty, new Thickness(2));
				itemFrame.SetValue(Frame.BackgroundColorProperty, new Color(0.941176474094391d, 0.941176474094391d, 0.941176474094391d));
				itemFrame.SetValue(Frame.CornerRadiusProperty, 5f);
				itemFrame.SetValue(Frame.HasShadowProperty, false);

				var itemGrid = new Grid();
				itemGrid.SetValue(Grid.ColumnSpacingProperty, 5d);
				// The star column takes whatever width is left after the fixed 50-unit button
				// column, so a long barcode wraps rather than pushing the button out of the row.
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

				var barcodeLabel = new Label();
				// No column is set, so the label stays in the default column 0.
				barcodeLabel.SetValue(Grid.RowProperty, 0);
				barcodeLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
				barcodeLabel.SetValue(Label.FontSizeProperty, 16d);
				barcodeLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
				barcodeLabel.SetBinding(Label.TextProperty, "Barcode");
				barcodeLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				itemGrid.Children.Add(barcodeLabel);

				var deleteButton = new Forms9Patch.StateButton();
				deleteButton.SetValue(Grid.RowProperty, 0);
				deleteButton.SetValue(Grid.ColumnProperty, 1);
				deleteButton.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
				// Every row's button uses this same handler, so the ID bound as CommandParameter
				// on the next line is the only per-row value the button carries.
				deleteButton.Clicked += root.btnItemDelete_Click;
				deleteButton.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
				deleteButton.SetValue(VisualElement.HeightRequestProperty, 40d);
				deleteButton.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Vertical);
				deleteButton.SetValue(Forms9Patch.Button.TintImageProperty, false);
				deleteButton.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
				deleteButton.SetValue(Forms9Patch.Button.TrailingImageProperty, true);
				deleteButton.SetValue(VisualElement.WidthRequestProperty, 35d);

				var defaultState = new Forms9Patch.ButtonState();
				defaultState.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
				defaultState.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
				defaultState.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5d);
				defaultState.SetValue(Forms9Patch.ButtonState.TextProperty, "");
				defaultState.SetValue(Forms9Patch.ButtonState.TextColorProperty, Color.Red);

				var trashImage = new Forms9Patch.Image();
				// The trash image is looked up as an embedded resource in the assembly that
				// defines StockAddItems, which is why System.Reflection is imported.
				trashImage.Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.color.trash_color", typeof(StockAddItems).GetTypeInfo().Assembly);
				trashImage.SetValue(Forms9Patch.Image.TintColorProperty, Color.Red);

				defaultState.SetValue(Forms9Patch.ButtonState.IconImageProperty, trashImage);
				deleteButton.SetValue(Forms9Patch.StateButton.DefaultStateProperty, defaultState);
				itemGrid.Children.Add(deleteButton);

				itemFrame.SetValue(ContentView.ContentProperty, itemGrid);
				return itemFrame;
			}
		}
	}
}
