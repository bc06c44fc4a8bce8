using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Library;
using LanneVan.ViewModels.Account;
using LanneVan.Models;
using LanneVan.Models.Helpers.StreamInterest;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamInterestBuilder : ContentPage
    {   
        public StreamInterestBuilder()
        {
            InitializeComponent();
        }
    }
}
