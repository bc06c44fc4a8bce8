/*
 * Code-behind for a compiled XAML page whose constructor only loads the layout declared in markup.
 */
using LanneVan.Models;
using LanneVan.Pages.Management.Admin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderDetails : ContentPage
    {
        public TenderDetails()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
