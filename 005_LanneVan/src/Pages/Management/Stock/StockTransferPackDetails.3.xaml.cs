/*
 * Builds the footer view for a list that loads more items, a grid holding one red indicator that
 * spins and shows only while the bound IsRefreshing value is true.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using LanneVan.Common;
using LanneVan.Common.Resources;
using LanneVan.Models.Product;
using LanneVan.Models.Product.Box;
using LanneVan.Models.Transaction;
using LanneVan.Pages.Catalogue;
using LanneVan.Pages.Management.Sales.PlanningSales;
using LanneVan.ViewModels.Menu;
using LanneVan.ViewModels.Reporting;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using P42.Utils;
using LanneVan.Services.Pdf;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferPackDetails : ContentPage
    {
        internal static View CreateLoadMoreTemplate()
        {
            var grid = new Grid();

            var indicator = new LoadMoreIndicator();
            // Both bindings use the same path, IsRefreshing, resolved against whatever binding
            // context the returned grid receives, so the indicator runs and appears together and
            // hides when loading stops.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsRefreshing");
            indicator.SetBinding(VisualElement.IsVisibleProperty, "IsRefreshing");
            indicator.VerticalOptions = LayoutOptions.Center;
            indicator.Color = Color.Red;
            grid.Children.Add(indicator);

            return grid;
        }
    }
}
