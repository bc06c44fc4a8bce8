using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Views;
using LanneVan.Dialogs;
using LanneVan.Models;
using LanneVan.Utils;
using LanneVan.ViewModels.Management;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock {
    public partial class StockTransferList : ContentPage {
    }
}
