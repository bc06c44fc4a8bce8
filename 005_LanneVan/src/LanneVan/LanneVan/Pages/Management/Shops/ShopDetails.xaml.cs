/*
 * Xamarin.Forms content page whose code-behind only builds its compiled XAML layout when
 * constructed.
 */
using Tellenex.Xam.Utils;
using LanneVan.Models;
using LanneVan.ViewModels.Management.Shops;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Shops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopDetails : ContentPage
    {
        public ShopDetails()
        {
            // Creates the controls declared in the XAML, so any named element is null until this
            // call has run.
            InitializeComponent();
        }
    }
}
