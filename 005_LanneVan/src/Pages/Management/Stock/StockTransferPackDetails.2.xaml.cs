using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using ZXing.Net.Mobile.Forms;
using LanneVan.Dialogs.Stock;
using P42.Utils;
using LanneVan.Common;

namespace LanneVan.Pages.Management.Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StockTransferPackDetails : ContentPage
	{
		public StockTransferPackDetails ()
		{
			InitializeComponent();
		}
	}
}
