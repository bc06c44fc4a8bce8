/*
 * Builds the pack information card for a stock transfer pack in code instead of XAML. The card is
 * a framed two-column grid: localized captions on the left and labels bound to CreatorName,
 * CreatedDate, Status and Note on the right, all read from the BindingContext the frame inherits.
 * The note caption and note value share one visibility binding, so they show and hide together.
 * The page also reports that back navigation is not allowed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Rg.Plugins.Popup.Extensions;

using LanneVan.Models;
using LanneVan.Extensions;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Classes;
using static LanneVan.Enums.Resources;
using ZXing.Net.Mobile.Forms;
using ZXing;

namespace LanneVan.Pages.Management.Stock
{
	public partial class StockTransferPackDetails : ContentPage
	{
		#region -- Back Key Handlers --

		/// <summary>
		/// Always reports false, whatever the page's state.
		/// </summary>
		public bool CanNavigateBack
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region -- Pack Info Template --

		private View CreatePackInfoView()
		{
			// The page's own resources are checked first, then the application's. If neither holds
			// the key, hideIfNullConverter ends up null.
			object converter;
			if (!Resources.TryGetValue("hideifnullconverter", out converter))
				Application.Current.Resources.TryGetValue("hideifnullconverter", out converter);
			IValueConverter hideIfNullConverter = converter as IValueConverter;

			// Four auto-height rows, one per field, with a fixed 150-unit caption column and a
			// value column that takes the remaining width.
			var grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var creatorCaption = CreatePackInfoLabel(0, 0);
			creatorCaption.Text = Localize("Creator Name");
			grid.Children.Add(creatorCaption);

			var creatorValue = CreatePackInfoLabel(0, 1);
			creatorValue.SetBinding(Label.TextProperty, "CreatorName");
			grid.Children.Add(creatorValue);

			var createdCaption = CreatePackInfoLabel(1, 0);
			createdCaption.Text = Localize("Created Date");
			grid.Children.Add(createdCaption);

			var createdValue = CreatePackInfoLabel(1, 1);
			createdValue.SetBinding(Label.TextProperty, "CreatedDate");
			grid.Children.Add(createdValue);

			var statusCaption = CreatePackInfoLabel(2, 0);
			statusCaption.Text = Localize("Packing Status");
			grid.Children.Add(statusCaption);

			var statusValue = CreatePackInfoLabel(2, 1);
			statusValue.SetBinding(Label.TextProperty, "Status");
			grid.Children.Add(statusValue);

			var noteCaption = CreatePackInfoLabel(3, 0);
			// Caption and value both bind IsVisible to Note through the same converter, so the
			// whole row shows or hides as one.
			noteCaption.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note", converter: hideIfNullConverter));
			noteCaption.Text = Localize("Note");
			grid.Children.Add(noteCaption);

			var noteValue = CreatePackInfoLabel(3, 1);
			noteValue.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note", converter: hideIfNullConverter));
			noteValue.SetBinding(Label.TextProperty, "Note");
			grid.Children.Add(noteValue);

			return new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false,
				Content = grid
			};
		}

		private Tellenex.Xam.Controls.Label CreatePackInfoLabel(int row, int column)
		{
			// Values are capped at two lines and cut off at the end, so a long note cannot grow
			// its row without limit.
			var label = new Tellenex.Xam.Controls.Label
			{
				Padding = new Thickness(5, 0, 5, 0),
				AutoFit = AutoFit.Lines,
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 2,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(label, row);
			Grid.SetColumn(label, column);
			return label;
		}

		private static string Localize(string text)
		{
			// Runs the markup extension's ProvideValue with no service provider. The cast throws
			// if the result is not a string; a null result passes through as null.
			return (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
		}

		#endregion
	}
}
