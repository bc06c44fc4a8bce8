using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Connection;
using LanneVan.DAL;
using LanneVan.Models.Dtos;
using LanneVan.Models.Entities;
using LanneVan.Pages.Management.Devices;
using LanneVan.Resources;
using LanneVan.Services.Alerts;
using LanneVan.Services.Dialogs;
using LanneVan.Services.DynamicDialogs.StockItemActions;
using LanneVan.Services.Geolocation;
using LanneVan.Services.Medias;
using LanneVan.Shared;
using LanneVan.Shared.Interfaces;
using LanneVan.Shared.Settings;
using LanneVan.Shared.Templates.Lists.StockList;
using LanneVan.Shared.Util;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Management.Stock {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockDetails : ContentPage {
        private static DataTemplate CreateLoadMoreTemplate() {
            return new DataTemplate(() => {
                var grid = new Xamarin.Forms.Grid();
                var indicator = new LoadMoreIndicator {
                    VerticalOptions = LayoutOptions.Center,
                    Color = Xamarin.Forms.Color.Red
                };
                indicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "IsRefreshing");
                indicator.SetBinding(VisualElement.IsVisibleProperty, "IsRefreshing");
                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
