/*
 * Builds, in code, the item template for a list of customer orders: a padded frame around a
 * two-row grid of labels. Each label is bound by property name to the bound item, so the template
 * only works against items that expose TransactionCode, OrderStatus, ModifiedDate and
 * CustomerName.
 */
using Forms9Patch;
using Tellenex.Xam.Controls;
using LanneVan.Controllers.Management;
using LanneVan.CustomControls;
using LanneVan.ViewModels.Management;
using LanneVan.ViewModels.Management.Customer;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InfiniteScrolling = Xamarin.Forms.Extended.InfiniteScrolling;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using LanneVan.Managers;
using Plugin.LocalNotifications;
using LanneVan.Utils;
using P42.Utils;
using LanneVan.PopUps.Input;

namespace LanneVan.Pages.Management.Customer
{
	public partial class CustomerDetails : ContentPage
	{
		/// <summary>
		/// Static, so the template reads no page state. Its bindings resolve only against each
		/// item's BindingContext.
		/// </summary>
		private static Xamarin.Forms.DataTemplate CreateOrderItemTemplate ()
		{
			// The factory delegate runs once for each realised item, giving every row its own grid
			// and labels rather than shared instances.
			return new Xamarin.Forms.DataTemplate (() =>
			{
				var grid = new Xamarin.Forms.Grid ();
				// Each row is fixed at 30 units, so wrapped text beyond that height gets no extra
				// room.
				grid.RowDefinitions.Add (new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength (30) });
				grid.RowDefinitions.Add (new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength (30) });
				grid.ColumnDefinitions.Add (new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star });
				grid.ColumnDefinitions.Add (new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star });

				var transactionCodeLabel = new Tellenex.Xam.Controls.Label
				{
					FontFamily = "Medium",
					FontSize = 18,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				Xamarin.Forms.Grid.SetRow (transactionCodeLabel, 0);
				// Every label spans both star columns, so the column split never separates them.
				// Labels in the same row share the full width and sit apart only by their opposite
				// horizontal alignments.
				Xamarin.Forms.Grid.SetColumnSpan (transactionCodeLabel, 2);
				transactionCodeLabel.SetBinding (Xamarin.Forms.Label.TextProperty, "TransactionCode");
				grid.Children.Add (transactionCodeLabel);

				var orderStatusLabel = new Tellenex.Xam.Controls.Label
				{
					FontFamily = "Regular",
					FontSize = 16,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
					LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
					TextColor = Xamarin.Forms.Color.FromHex ("#D32F2F"),
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				// This label shares row 0 with the transaction code, start-aligned against
				// end-aligned. Long values in either can overlap.
				Xamarin.Forms.Grid.SetRow (orderStatusLabel, 0);
				Xamarin.Forms.Grid.SetColumnSpan (orderStatusLabel, 2);
				orderStatusLabel.SetBinding (Xamarin.Forms.Label.TextProperty, "OrderStatus");
				grid.Children.Add (orderStatusLabel);

				var modifiedDateLabel = new Tellenex.Xam.Controls.Label
				{
					FontFamily = "Regular",
					FontSize = 16,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
					LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				// Sits in row 1 beside the customer line, aligned to the end while that one is
				// aligned to the start.
				Xamarin.Forms.Grid.SetRow (modifiedDateLabel, 1);
				Xamarin.Forms.Grid.SetColumnSpan (modifiedDateLabel, 2);
				modifiedDateLabel.SetBinding (Xamarin.Forms.Label.TextProperty, "ModifiedDate");
				grid.Children.Add (modifiedDateLabel);

				var customerNameLabel = new MultiLabel
				{
					FontFamily = "Regular",
					FontSize = 16,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start
				};
				Xamarin.Forms.Grid.SetRow (customerNameLabel, 1);
				Xamarin.Forms.Grid.SetColumnSpan (customerNameLabel, 2);
				// The markup extension is called directly from code with a null service provider,
				// and its result is cast to string for the fixed first part of the label.
				customerNameLabel.Value1 = (string)((IMarkupExtension)new MLExtension { Text = "By" }).ProvideValue (null);
				// The format adds a leading space, so a CustomerName of "X" becomes " X" and reads
				// after Value1 without a separate spacer.
				customerNameLabel.SetBinding (MultiLabel.Value2Property, "CustomerName", stringFormat: " {0}");
				grid.Children.Add (customerNameLabel);

				// The frame is the template's root view, giving each row 10 units of inner padding
				// and rounded corners without a shadow.
				return new Xamarin.Forms.Frame
				{
					Padding = new Xamarin.Forms.Thickness (10),
					CornerRadius = 5,
					HasShadow = false,
					Content = grid
				};
			});
		}
	}
}
