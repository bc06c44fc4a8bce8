/*
 * A Xamarin.Forms page that lists the products held on Server and lets the user filter them, sort
 * them and open a create screen. The constructor checks module permission before it builds the UI.
 * OnAppearing loads either the full server settings or the product list, then subscribes to Server
 * events, which OnDisappearing removes. Filter text, the search popup and the sort sheet all
 * follow one path: scroll the grid, call Server.FilterProduct, update the empty-state labels, then
 * bind ListOfProductPartial to the grid.
 */
using System;
using System.Threading.Tasks;

using Tellenex;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;

using LanneVan;

using Newtonsoft.Json;

using P42.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

using static Tellenex.Xam.Controls.Enums;

using En = Tellenex.Xam.Controls.ExtendedNavigationPage;

using P = LanneVan.Pages.Management.Products;

namespace LanneVan.Pages.Management.Products
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductManagement : ContentPage
	{

		public ProductManagement()
		{
			// When access is denied, the constructor returns before InitializeComponent, so the
			// named controls are never created.
			if (!IsAllowed(LanneVan.Resources.Enums.Module.ManagementProducts))
			{
				App.Instance.Top().MsgInfo("Result", "You are don't allowed to access this feature.");
				return;
			}
			InitializeComponent();
			if (Device.RuntimePlatform == Device.Android)
			{
				lstItemsGrid.MoveAxisThreshold = 80;
			}

			Title = "Product Management";

			ToolbarItems.Add(new ToolbarItem()
			{
				Text = "New Product",
				Order = ToolbarItemOrder.Primary,
				Priority = 1
			}
			.Bind(btnAddClicked));

		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// A null pullToRefresh means the constructor returned early, so nothing is loaded or
			// subscribed.
			if (pullToRefresh == null) return;

			// first start up or pulled refreshed ...
			if ((Server.UserContext.ServerSettings == null) || pullToRefresh.IsRefreshing)
			{
				// hideBusy is false during a pull refresh and true on first start-up.
				await Server.GetFullServerSettings(hideBusy: !pullToRefresh.IsRefreshing);
			}
			else await UpdateData(automatic: true);

			// Handlers are added on each appearance and removed in OnDisappearing, so one
			// subscription exists while the page is visible.
			Server.DetailWillCloseEvent += OnDetailWillClose;
			Server.ExecuteWorkflowAction += OnExecuteWorkflowAction;
		}


		protected async Task UpdateData(bool automatic = false, bool initial = false)
		{
			bool result = await Server.GetProducts(automatic: automatic, initial: initial, hideBusy: false);

            // If the call succeeds but yields no list, a message shows and the method returns
            // without clearing IsRefreshing.
            if (Server.ListOfProduct == null && result)
            {
                _ = En.Instance.MsgInfo("Result", "There is no products created!");
                return;
            }

			pullToRefresh.IsRefreshing = false;

			return;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			Server.DetailWillCloseEvent -= OnDetailWillClose;
			Server.ExecuteWorkflowAction -= OnExecuteWorkflowAction;
		}

		protected async void OnDetailWillClose(object sender, DetailWillCloseEventArgs args)
		{
			// Only a closing product detail reloads the list, and it does so with initial set.
			if (args.Target.Id == LanneVan.Resources.Enums.Object.Product)
			{
				await UpdateData(initial: true);
			}
		}



		/// <summary>
		/// These offsets are passed to ScrollTo before each refilter. At their starting value of 0,
		/// the grid scrolls to its top.
		/// </summary>
		int scrollX = 0;
		int scrollY = 0;

		private async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			lstItemsGrid.ScrollTo(scrollX, scrollY, false);
			await Server.FilterProduct();
            MkEmptyItemList();
            lstItemsGrid.DataSource = Server.ListOfProductPartial;
		}

        private void MkEmptyItemList()
        {
            lblEmpty.IsVisible = false;
            lblEmptyFilter.IsVisible = false;
            if (Server.ListOfProduct == null)
            {
                lblEmpty.IsVisible = true;
                lblEmptyFilter.IsVisible = false;
                return;
            }
            // The filter label shows only when the filter text is non-blank and the partial list
            // yields no first item. The pattern also treats a null list as empty, so text "abc"
            // with zero matches shows lblEmptyFilter.
            if (!string.IsNullOrWhiteSpace(filterText.Text)
                && !(Server.ListOfProductPartial is System.Collections.IEnumerable partialItems && partialItems.GetEnumerator().MoveNext()))
            {
                lblEmpty.IsVisible = false;
                lblEmptyFilter.IsVisible = true;
            }
            else
            {
                lblEmpty.IsVisible = false;
                lblEmptyFilter.IsVisible = false;
            }
        }


        protected async void btnAddClicked(object sender, EventArgs args)
		{
			var editTarget = new Target()
			{
				Action = LanneVan.Resources.Enums.Action.Create,
				Id = LanneVan.Resources.Enums.Object.Product
			};

			await App.NavigateToAsync(App.ServerDetailPageName, editTarget);
		}

		private void lvi_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			lstItemsGrid.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
		}

		protected async void btnFilter_Clicked(object sender, EventArgs args)
		{
			var popup = await this.OpenPopup(new P.ProductSearchPopup());
			// The handler is attached after the popup opens. On OK it closes the popup without
			// awaiting it and refilters.
			popup.OKSelectedEvent += (s, e) =>
			{
				popup.ClosePopupAsync();
				RefreshList();
			};
		}

		private async void RefreshList()
		{
			lstItemsGrid.ScrollTo(scrollX, scrollY, false);
			await Server.FilterProduct();
            MkEmptyItemList();
            lstItemsGrid.DataSource = Server.ListOfProductPartial;

		}

		protected async void btnSort_Clicked(object sender, EventArgs args)
		{

			var res = await App.Instance.Top().MakeActionSheet("Sort by", "Cancel", null, Server.SortingStringType);
			if (res == "Cancel") return;
			// The chosen label's index in SortingStringType selects the same index in
			// SortingArray, so both arrays must share order and length.
			Server.SortingType = Server.SortingArray[Array.IndexOf(Server.SortingStringType, res)];
			// refresh on completion ...
			RefreshList();
		}
	}
}
