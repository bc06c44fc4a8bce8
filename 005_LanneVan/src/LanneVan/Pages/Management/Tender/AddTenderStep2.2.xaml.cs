using LXD.Controls;
using LXD.Popups;
using LanneVan.Common;
using LanneVan.Component;
using LanneVan.Core;
using LanneVan.Helpers.Cache;
using LanneVan.Helpers.Extensions;
using LanneVan.Helpers.Media;
using LanneVan.Models;
using LanneVan.Resources;
using Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        #region [Eventos de Controles]

        #endregion
    }
}
