/*
 * Builds a XAML-compiled page from its markup and then sets a fixed title in code.
 */
using Tellenex.Xam.Core;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReferencesList : ContentPage
	{
		public ProductReferencesList ()
		{
			// Loads the markup-defined content, so it runs before anything that touches named
			// elements.
			InitializeComponent ();

            Title = "Product References";
		}
	}
}
