using LanneVan.Interfaces;
using LanneVan.Models;
using LanneVan.Popups.ScanIssue;
using LanneVan.ViewModels;
using Plugin.LocalNotifications;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products {
	[XamlCompilation( XamlCompilationOptions.Compile )]
	[XamlFilePath( "Pages\\Management\\Products\\ProductReferencesList.xaml" )]
	public partial class ProductReferencesList : ContentPage {

	}
}
