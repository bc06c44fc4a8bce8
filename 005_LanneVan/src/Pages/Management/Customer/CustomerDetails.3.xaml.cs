/*
 * Part of a Xamarin.Forms page whose constructor only builds the layout declared in its XAML,
 * which the XamlCompilation attribute has compiled at build time instead of parsed at runtime.
 */
using LanneVan.API;
using LanneVan.Helpers;
using LanneVan.Models.Entities.CustomerAdditionalData;
using LanneVan.Models.Entities.TrackingDevices;
using LanneVan.Models.Entities.Users;
using LanneVan.Models.Services.Agenda;
using LanneVan.Models.Services.CustomerAdditionalData;
using LanneVan.Models.Services.Customers;
using LanneVan.Pages.Management.Statistics;
using LanneVan.ViewModels.Management.Customer;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Customer {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage {
        #region Constructors

        public CustomerDetails() {
            // This creates the XAML elements and fills their named fields, so it must run before
            // any code uses them.
            InitializeComponent();
        }

        #endregion
    }
}
