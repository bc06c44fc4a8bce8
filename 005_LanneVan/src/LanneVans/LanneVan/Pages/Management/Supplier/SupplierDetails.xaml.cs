/*
 * Builds the supplier details page from compiled XAML and binds it to a new
 * SupplierDetailsViewModel.
 */
using Tellenex.Xam.Core.Commands;
using LanneVan.CustomControls;
using LanneVan.CustomControls.Dialogs;
using LanneVan.DependencyServices;
using LanneVan.Resources.Texts;
using LanneVan.Services;
using LanneVan.ViewModels.Management.Supplier;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierDetails
    {
        public SupplierDetails()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no state is shared between pages.
            BindingContext = new SupplierDetailsViewModel();
        }
    }
}
