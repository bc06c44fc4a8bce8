/*
 * Page constructor loading the XAML-compiled markup; the partial class also holds the
 * tile-building and resource-lookup methods.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable XDA0011 // Invalid expression used within binding
namespace LanneVan.Pages.Management.Products {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductFilterBuilder : ContentPage
    {
        public ProductFilterBuilder()
        {
            InitializeComponent();
        }
    }
}
#pragma warning restore XDA0011 // Invalid expression used within binding
