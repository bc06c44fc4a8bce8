using LanneVan.Lang;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductFilterBuilder : ContentPage
	{
	}
}
