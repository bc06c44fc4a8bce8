/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads the layout declared in its
 * XAML.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.EventHandlers;
using LanneVan.Models.Buyer;
using LanneVan.Models.Supplier.Tenders;
using LanneVan.Models.Supplier.Tenders.Supplier;
using LanneVan.Utility;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Invites : ContentPage
    {
        public Invites ( )
        {
            // Builds the page's XAML-declared controls; named elements from the XAML stay null
            // until this call runs.
            InitializeComponent();
        }
    }
}
