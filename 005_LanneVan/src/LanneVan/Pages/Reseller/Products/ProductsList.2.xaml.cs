#pragma warning disable 105
using LanneVan.Models.Catalog;
using LanneVan.Models.Common;
using LanneVan.Models.Dialogs;
using LanneVan.Models.Semaphore;
using LanneVan.Models.Sync;
using LanneVan.Pages.Common;
using LanneVan.Pages.MainMenu;
using Tellenex.Xam.Models;
using Tellenex.Xam.Dialogs.Models;
using Microsoft.AppCenter.Analytics;
using LanneVan.Models.User;
using LanneVan.Pages.MainMenu;
using LanneVan.Pages.Reseller.Filters;
using LanneVan.Utils;
using LanneVan.Pages.Client.Filters;
using LanneVan.Controls;
using Newtonsoft.Json;
using P42.Utils;
using Plugin.LocalNotifications;
using Plugin.LocalNotifications.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.TabView;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
#pragma warning restore 105
using LanneVan.Models.Cache;
using LanneVan.Models.Menu;

namespace LanneVan.Pages.Reseller.Products
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePath("Pages\\Reseller\\Products\\ProductsList.xaml")]
    public partial class ProductsList : global::Xamarin.Forms.ContentPage
    {
    }
}
