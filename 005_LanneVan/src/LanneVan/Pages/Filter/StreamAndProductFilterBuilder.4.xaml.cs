using Tellenex.Xam.Dialogs;
using LanneVan.Globals;
using LanneVan.Models;
using LanneVan.Service;
using LanneVan.v2.Models.Streams;
using LanneVan.v2.Services;
using LanneVan.v2.Services.ErrorHandler;
using LanneVan.v2.Services.ServicesMediator;
using LanneVan.v2.ViewModels.Filters;
using LanneVan.v2.Services.Streams;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Core.Globals.Const;
using LanneVan.v2.Globals;
using Xamarin.Forms.Maps;
using LanneVan.Utils;
using Syncfusion.SfRating.XForms;
using LanneVan.v2.ViewModels;
using LanneVan.Services;
using Syncfusion.SfTabView.XForms;
using LanneVan.Dialogs;

namespace LanneVan.Pages.Filter {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamAndProductFilterBuilder : ContentPage {
	}
}
