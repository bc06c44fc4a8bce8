/*
 * Creates the stock details page and loads its layout from the linked XAML file.
 */
using LanneVan.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Management.Stock
{
	[XamlFilePath("Pages\\Management\\Stock\\StockDetails.xaml")]
	public partial class StockDetails : ContentPage
	{
		public StockDetails()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
