/*
 * Holds part of the product management page: a filter object shared by every instance of the page,
 * and a builder for the load-more view, a grid holding a red indicator driven by the inherited
 * binding context's IsBusy value.
 */
using LanneVanModel = LanneVan.Models;

using Tellenex.Xam.Common.Extensions;
using Tellenex.Xam.Common.IO;
using Tellenex.Xam.Common.Model.IO;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core.Model;
using Tellenex.Xam.Core.Resources;
using Plugin.Media;
using Rg.Plugins.Popup.Services;

using Newtonsoft.Json;

using LanneVan.Saleman.Common;
using LanneVan.Saleman.Dialogs;
using LanneVan.Saleman.Models.Res;
using LanneVan.Saleman.Models.Templates;
using LanneVan.Saleman.Resources;
using LanneVan.Controls.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Products.Dialogs;

using P42.Utils;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LanneVan.Pages.Management.Products
{
	public partial class ProductManagement: ContentPage
	{
		/// <summary>
		/// Being static, this one filter instance outlives any single page and is seen by all of
		/// them.
		/// </summary>
		public static VariablesFilter lstFilters = new VariablesFilter();

		private object LoadDataTemplate()
		{
			var grid = new Grid();
			var indicator = new LoadMoreIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				Color = Color.Red
			};
			// Binding both running and visibility to IsBusy makes the indicator appear and spin
			// together, and hides it entirely once loading finishes.
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			indicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			grid.Children.Add(indicator);
			return grid;
		}
	}
}
