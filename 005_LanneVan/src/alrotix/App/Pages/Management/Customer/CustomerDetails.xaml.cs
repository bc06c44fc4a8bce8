/*
 * Code-behind that loads the page's XAML, then creates a CustomerDetailsVM and sets it as the
 * binding context for the markup's bindings.
 */
using Forms9Patch;
using LanneVan.ViewModels.Management.CustomerModule;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage
    {
        public CustomerDetails()
        {
            InitializeComponent();

            this.ViewModel = new CustomerDetailsVM();
            // Setting the context after InitializeComponent lets the XAML bindings resolve against
            // this view model.
            this.BindingContext = this.ViewModel;
        }

        #region - Property Implementation -

        /// <summary>
        /// Holds the same instance as BindingContext, but assigning a new one here does not rebind
        /// the page.
        /// </summary>
        public CustomerDetailsVM ViewModel;

        #endregion
    }
}
