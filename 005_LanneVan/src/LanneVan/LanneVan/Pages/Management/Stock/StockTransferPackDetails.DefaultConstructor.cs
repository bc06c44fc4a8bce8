/*
 * Parameterless constructor for this partial page; it only builds the XAML-defined layout.
 */
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using ZXing.Net.Mobile.Forms;
using P42.Utils;

namespace LanneVan.Pages.Management.Stock
{
	public partial class StockTransferPackDetails : ContentPage
	{
		public StockTransferPackDetails ()
		{
			// Creates the XAML-named elements, so nothing may use them before this call.
			InitializeComponent();
		}
	}
}
