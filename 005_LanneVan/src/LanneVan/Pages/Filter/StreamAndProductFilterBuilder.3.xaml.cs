using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using static LanneVan.Models.Enums;
using P42.Utils;

namespace LanneVan.Pages.Filter {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamAndProductFilterBuilder: ContentPage {
	}
}
