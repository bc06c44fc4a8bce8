using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamAndProductFilterBuilder : ContentPage
	{
	}
}
