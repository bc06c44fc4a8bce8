using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Dialogs;
using LanneVan.Effects;
using LanneVan.Helpers;
using LanneVan.Models;
using LanneVan.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
    }
}
