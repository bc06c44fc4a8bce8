#pragma warning disable 1591

namespace LanneVan.Pages.Management.Supplier {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages\\Management\\Supplier\\SupplierDetails.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SupplierDetails : global::Xamarin.Forms.ContentPage {
	}
}
#pragma warning restore 1591
