/*
 * Code-behind for a compiled-XAML Xamarin.Forms page whose only work is building its layout from
 * markup.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Bus;
using LanneVan.Models;
using LanneVan.View.Controls;
using P42.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddTenderStep3 : ContentPage
    {
        public AddTenderStep3 ()
		{
			// Loads the XAML-defined controls; until it runs, any named elements from the markup
			// stay null.
			InitializeComponent();
		}
	}
}
