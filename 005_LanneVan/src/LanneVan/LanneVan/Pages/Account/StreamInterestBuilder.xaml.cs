/*
 * Code-behind for a XAML-compiled content page that only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Models;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamInterestBuilder : ContentPage
    {   
        public StreamInterestBuilder()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
