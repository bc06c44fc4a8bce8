/*
 * Builds the template for a list's load-more area: a grid holding one red activity indicator that
 * spins and shows only while the bound context's IsRefreshing is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;

using Tellenex.Xam;
using Tellenex.Xam.Dialogs;

using LanneVan.Models;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransferPackDetails : ContentPage
    {
        private static DataTemplate CreateLoadMoreTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                var indicator = new LoadMoreIndicator
                {
                    VerticalOptions = LayoutOptions.Center,
                    Color = Color.Red
                };
                // Both properties bind to the same flag, so when refreshing stops the indicator is
                // hidden as well as stopped, instead of staying as an idle gap.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsRefreshing");
                indicator.SetBinding(VisualElement.IsVisibleProperty, "IsRefreshing");

                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
