namespace LanneVan.Pages.Filter
{
    using LanneVan.BusinessLogic;
    using LanneVan.Models;
    using LanneVan.ViewModels;
    using Tellenex.Xam.Dialogs;
    using Tellenex.Xam.Extensions;
    using Xamarin.Forms;
    using Syncfusion.DataSource;
    using Newtonsoft.Json;
    using Syncfusion.ListView.XForms;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using System.Xml.Serialization;
    using Tellenex.Xam.Pages;
    using Xamarin.Forms.Extended;
    using P42.Utils;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {

    }
}
