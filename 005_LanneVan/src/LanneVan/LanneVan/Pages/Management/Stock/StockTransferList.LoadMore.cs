/*
 * Builds the list's load-more row template: a grid holding a spinner whose running state and
 * visibility both follow IsRefreshing.
 */
using Syncfusion.ListView.XForms;

using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferList
    {
        // Indicator shown while more items are loading
        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs each time the template is inflated, so each row gets its own grid
            // and indicator.
            return new DataTemplate(() =>
            {
                Grid loadMoreGrid = new Grid();

                LoadMoreIndicator loadMoreIndicator = new LoadMoreIndicator();
                loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding { Path = "IsRefreshing" });
                // Binding visibility to the same path hides the spinner once loading stops.
                loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsRefreshing" });
                loadMoreIndicator.VerticalOptions = LayoutOptions.Center;
                loadMoreIndicator.Color = Color.Red;

                loadMoreGrid.Children.Add(loadMoreIndicator);

                return loadMoreGrid;
            });
        }
    }
}
