using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender {
	public partial class AddTenderOrder : ContentPage {
	}
}
