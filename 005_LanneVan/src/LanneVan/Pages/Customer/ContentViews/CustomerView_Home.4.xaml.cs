/*
 * Builds the customer home view from compiled XAML, then tints the payment splash element with the
 * default theme's primary colour.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Xaml;
using LanneVan.Logic;
using LanneVan.Models;
using P42.Utils.Environment;
using Syncfusion.SfBadgeView.XForms;
using Tellenex.Xam.Currency.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Home : ContentView
    {
        public CustomerView_Home ()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates this named XAML element; before that
            // call the field is still null.
            GeneratedPaymentSplash.BackgroundColor = Constants.DefaultTheme.PrimaryColour;
        }
    }
}
