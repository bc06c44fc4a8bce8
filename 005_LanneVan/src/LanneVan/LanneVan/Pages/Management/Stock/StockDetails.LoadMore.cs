/*
 * Builds a template for a load-more footer: each view it makes is a grid with one red, vertically
 * centred indicator bound to IsRefreshing.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Management.Stock {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockDetails : ContentPage {
        private static DataTemplate CreateLoadMoreTemplate() {
            // The factory lambda runs on each instantiation, so every footer gets its own grid and
            // indicator.
            return new DataTemplate(() => {
                var grid = new Xamarin.Forms.Grid();
                var indicator = new LoadMoreIndicator {
                    VerticalOptions = LayoutOptions.Center,
                    Color = Xamarin.Forms.Color.Red
                };
                indicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "IsRefreshing");
                // Binding visibility too keeps the indicator hidden, not just stopped, while
                // IsRefreshing is false.
                indicator.SetBinding(VisualElement.IsVisibleProperty, "IsRefreshing");
                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
