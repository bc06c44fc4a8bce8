/*
 * Code-behind for a Xamarin.Forms content view, whose constructor loads the view's XAML-compiled
 * layout.
 */
using Tellenex.Xam.Controls;
using LanneVan.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminView_Home : ContentView
	{
		public AdminView_Home()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
