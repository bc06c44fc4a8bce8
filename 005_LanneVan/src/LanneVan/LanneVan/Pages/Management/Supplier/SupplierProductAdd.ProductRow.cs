/*
 * Builds the row template for the list on the supplier product add page. Each row is a framed
 * two-column grid with the product name, status labels and a delete button. The row background and
 * which labels show come from bindings to each item's BgColor, ProductName, IsExistsInDb and
 * IsExistsInSup. Taps on the delete button go to btnDeleteItemFromList on this page.
 */
using LanneVan.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Supplier
{
	public partial class SupplierProductAdd : MMContentPage
	{
		private DataTemplate LoadDataTemplate()
		{
			// The factory lambda runs once for each row the list creates, so every row gets its
			// own controls and its own Clicked subscription.
			return new DataTemplate(() =>
			{
				Frame frame = new Frame
				{
					Padding = new Thickness(5, 2, 5, 2),
					CornerRadius = 5,
					HasShadow = false
				};
				// The row background is bound to each item's BgColor rather than set to one fixed
				// colour.
				frame.SetBinding(Frame.BackgroundColorProperty, new Binding("BgColor"));

				Grid grid = new Grid
				{
					ColumnSpacing = 5,
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = new GridLength(40) }
					},
					RowDefinitions = {
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					}
				};

				Label LabelSupProductDesc = new Label { FontSize = 16, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center };
				LabelSupProductDesc.SetBinding(Label.TextProperty, new Binding("ProductName"));
				grid.Children.Add(LabelSupProductDesc, 0, 0);

				StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

				Label LabelNF = new Label { FontSize = 15, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center };
				// The converter is looked up in the app-level resources, so "inverseBoolConverter"
				// must be registered there. With it, "NOT Found" and "Found" are bound to the same
				// bool, and exactly one of them is visible.
				LabelNF.SetBinding(Label.IsVisibleProperty, new Binding("IsExistsInDb") { Converter = (IValueConverter)App.Current.Resources["inverseBoolConverter"] });
				LabelNF.Text = "NOT Found";
				stackLayout.Children.Add(LabelNF);

				Label LabelF = new Label { FontSize = 15, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center };
				LabelF.SetBinding(Label.IsVisibleProperty, "IsExistsInDb");
				LabelF.Text = "Found";
				stackLayout.Children.Add(LabelF);

				Label LabelFalse = new Label { FontSize = 15, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center };
				// This label is bound on its own to IsExistsInSup, not to IsExistsInDb.
				LabelFalse.SetBinding(Label.IsVisibleProperty, "IsExistsInSup");
				LabelFalse.Text = "And already added to supplier!";
				stackLayout.Children.Add(LabelFalse);

				grid.Children.Add(stackLayout, 0, 1);

				Forms9Patch.Image trashImage = new Forms9Patch.Image
				{
					HeightRequest = 30,
					Source = ((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.trash" }).ProvideValue(null) as ImageSource,
					TintColor = Color.FromHex("#E8EDF2")
				};

				Forms9Patch.StateButton StateBtDeleteItemFromList = new Forms9Patch.StateButton
				{
					DefaultState = new Forms9Patch.ButtonState
					{
						IconImage = trashImage,
						FontFamily = "Medium",
						HasTightSpacing = true,
						HorizontalTextAlignment = TextAlignment.Start,
						Orientation = StackOrientation.Horizontal,
						TextColor = Color.FromHex("#90A4AE")
					},
					Alignment = TextAlignment.Start,
					BackgroundColor = Color.Accent,
					CommandParameter = "cart",
					HeightRequest = 35,
					HorizontalTextAlignment = TextAlignment.Start,
					Orientation = StackOrientation.Vertical,
					ToggleBehavior = false,
					TrailingImage = true,
					WidthRequest = 40
				};
				StateBtDeleteItemFromList.Clicked += btnDeleteItemFromList;

				// The button goes in column 1 and spans both rows (rows 0 to 2). The star-width
				// column 0 takes whatever width the fixed 40-unit column leaves.
				grid.Children.Add(StateBtDeleteItemFromList, 1, 2, 0, 2);

				frame.Content = grid;

				return frame;
			});
		}
	}
}
