/*
 * Lists the logged-in supplier's tender invitations, shows the details of one of them and lets the
 * supplier accept or decline it. The first time the page appears, LoadData fills the list and, if
 * the page was opened with an invitation, loads that invitation's details at once. Choosing an
 * invitation switches the tab view to index 1 and fetches its details from the server, which also
 * stores the invite ID on the accept and decline buttons. After a successful answer the list is
 * reloaded and the view returns to tab 0. RefreshEmptyStates toggles the placeholder labels based
 * on the list contents and the current selection.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Products;
using LanneVan.Views;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Invites : ContentPage
	{
		/// <summary>
		/// Set at the end of LoadData so that the list is loaded only the first time OnAppearing
		/// runs. Later appearances, such as returning from a product page, reuse it.
		/// </summary>
		bool ItemsLoaded = false;
		/// <summary>
		/// Set only by the constructor that takes an invitation; when it is non-null, LoadData
		/// preselects it and loads its details.
		/// </summary>
		InvestingModel ItemData { get; set; }

		/// <summary>
		/// Shared by LoadData, both answer handlers and RefreshEmptyStates; its Items count decides
		/// whether the empty-list label is shown.
		/// </summary>
		SupplierTenderInviteListModelView tenderInvitesList = new SupplierTenderInviteListModelView(small: false);
		public Invites ()
		{
			InitializeComponent();
			lstSupplierInvites.SelectionChanged += LstSupplierInvites_SelectionChanged;
			lstTenderProducts.SelectionChanged += LstTenderProducts_SelectionChanged;
			bool isWebOS = Device.RuntimePlatform == Device.iOS;
		}
		public Invites(InvestingModel ItemData)
		{
			InitializeComponent();
			this.ItemData = ItemData;
			lstSupplierInvites.SelectionChanged += LstSupplierInvites_SelectionChanged;
			lstTenderProducts.SelectionChanged += LstTenderProducts_SelectionChanged;
			bool isWebOS = Device.RuntimePlatform == Device.iOS;
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await LoadData();
		}

		private async Task LoadData()
		{
			if (!ItemsLoaded) {
				var activity = await Loader.Show("Loading...");

				tenderInvitesList.SupplierID = App.LoggedUser.Account.SupplierID;
				// Filters the list by the logged-in supplier's ID and by status 1.
				tenderInvitesList.StatusID = 1;
				await tenderInvitesList.RefreshData();

				// Bound only after RefreshData has completed, so the list shows the loaded items.
				lstSupplierInvites.BindingContext = tenderInvitesList;

				RefreshEmptyStates();

				// Dismissed before loading details because LoadTenderDeails shows its own loader.
				await activity.Cancel();
				if (ItemData != null)
				{
					lstSupplierInvites.SelectedItem = ItemData;
					tvSupplierInvitations.SelectedIndex = 1;
					await LoadTenderDeails(ItemData);

					// Runs while ItemData is still the selected item, so the details panel is
					// shown; the selection is cleared only afterwards.
					RefreshEmptyStates();
					lstSupplierInvites.SelectedItems.Clear();
				}

				ItemsLoaded = true;
			}
		}

		private async void LstSupplierInvites_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var addedItem = e.AddedItems;
			if (addedItem == null || addedItem.Count == 0)
				return;
			// The added item is looked up in the data source's items; if it is not there, the
			// selection is ignored.
			int selectedIndex = lstSupplierInvites.DataSource.Items.IndexOf(addedItem[0]);
			if (selectedIndex < 0)
				return;
			InvestingModel selectedInvitation = (InvestingModel)lstSupplierInvites.DataSource.Items[selectedIndex];
			tvSupplierInvitations.SelectedIndex = 1;
			await LoadTenderDeails(selectedInvitation);
			RefreshEmptyStates();
		}
		/// <summary>
		/// Fetches the full invitation by its InviteID. On failure only the loader is dismissed,
		/// and the panels and buttons keep their previous state.
		/// </summary>
		private async Task LoadTenderDeails(InvestingModel Tender)
		{
			var activity = await Loader.Show("Loading...");
			var serverTenderRequest = await App.RestBridge.GetInvitationDetailForSupplier(new GetInvitationDetailRequestArgs
			{
				InvitationID = Tender.InviteID
			});
			if (serverTenderRequest.Success)
			{
				InvestingModel serverTender = (InvestingModel)serverTenderRequest.ExpectedObject;
				tvSupplierInvitations.SelectedIndex = 1;
				lstTenderProducts.ItemsSource = serverTender.Products;
				if(serverTender.Products != null)
				{
					var productCount = serverTender.Products.Count;
					// Sizes the list to all its rows. For example, an ItemSize of 60 with top and
					// bottom spacing of 5 and 3 products gives 180 + 15 + 15 = 210.
					lstTenderProducts.HeightRequest = (lstTenderProducts.ItemSize * productCount) + (lstTenderProducts.ItemSpacing.Bottom * productCount) + (lstTenderProducts.ItemSpacing.Top * productCount);
					lstTenderProducts.RefreshView();
				}
				lblSelectedTenderName.Text = serverTender.Name;
				// The click handlers read this back as an int, so both buttons must carry the
				// InviteID before they are pressed.
				btnAcceptInvite.CommandParameter = Tender.InviteID;
				btnDeclineInvite.CommandParameter = Tender.InviteID;
				if (!string.IsNullOrEmpty(serverTender.InviteNote))
				{
					lblInvitationNote.Text = serverTender.InviteNote;
					pnlInviteNote.IsVisible = true;
				}
				else
				{
					pnlInviteNote.IsVisible = false;
				}
				if (!string.IsNullOrEmpty(serverTender.Note))
				{
					lblTenderNote.Text = serverTender.Note;
					pnlTenderNote.IsVisible = true;
				}
				else
				{
					pnlTenderNote.IsVisible = false;
				}
				// The buttons are enabled only once a detail request succeeds; a successful answer
				// disables them again.
				btnAcceptInvite.IsEnabled = true;
				btnDeclineInvite.IsEnabled = true;
			}

			await activity.Cancel();
		}

		private async void LstTenderProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var addedItem = e.AddedItems;
			if (addedItem == null || addedItem.Count == 0)
				return;
			int selectedIndex = lstTenderProducts.DataSource.Items.IndexOf(addedItem[0]);
			if (selectedIndex < 0)
				return;
			InvestingProductModel clickedProduct = (InvestingProductModel)lstTenderProducts.DataSource.Items[selectedIndex];
			ProductModel listingProduct = new ProductModel
			{
				ID = clickedProduct.ID
			};

			await Navigation.PushAsync(new ProductViewSimple(listingProduct, false));
			lstTenderProducts.SelectedItem = -1;
		}

		private void RefreshEmptyStates()
		{
			if (tenderInvitesList.Items.Count > 0)
			{
				lblNoInvitations.IsVisible = false;
				lstSupplierInvites.IsVisible = true;
			}
			else
			{
				lblNoInvitations.IsVisible = true;
				lstSupplierInvites.IsVisible = false;
			}
			if (lstSupplierInvites.SelectedItem == null)
			{
				lblInviteNotSelected.IsVisible = true;
				pnlInviteDetails.IsVisible = false;
			}
			else
			{
				lblInviteNotSelected.IsVisible = false;
				pnlInviteDetails.IsVisible = true;
			}

			lstSupplierInvites.RefreshView();
		}

		private async void btnAcceptInviteClicked(object sender, EventArgs e)
		{
			var PressedButton = (sender as Forms9Patch.StateButton);
			// The cast relies on CommandParameter having been set by LoadTenderDeails.
			int inviteID = (int) PressedButton.CommandParameter;
			var confirmed = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
									"Confirm",
									"You are about to ACCEPT a tender invitation.\r\nAre you sure?",    //message
									"Yes",      //Accept
									"Cancel"    //Cancel
							);
			if (confirmed)
			{
				var activity = await Loader.Show("Loading...");
				// Sends both flags explicitly; the decline handler sends the same request with the
				// values swapped.
				var invAnswer = await App.RestBridge.AccepOrDeclineTenderInviation(new AcceptOrDeclineTenderInvitationRequestArgs
				{
					InviteID = inviteID,
					IsAccepted = true,
					IsDeclined = false
				});

				if(invAnswer.Success)
				{
					// Reloads the list so the answered invitation is shown with its new state,
					// then returns to tab 0. Disabling the buttons stops the same details from
					// being answered twice.
					await tenderInvitesList.RefreshData();
					tvSupplierInvitations.SelectedIndex = 0;
					btnAcceptInvite.IsEnabled = false;
					btnDeclineInvite.IsEnabled = false;
					await Toast.Show("Invitation Accepted!", false);
					RefreshEmptyStates();
				}
				else
				{
					await Toast.Show("Operation error, please feedback to administrator!", true);
				}
					
				// Reached on both success and failure. If the user cancels the dialog, no loader
				// is ever shown.
				await activity.Cancel();
			}
		}

		private async void btnDeclineInviteClicked(object sender, EventArgs e)
		{
			var PressedButton = (sender as Forms9Patch.StateButton);
			int inviteID = (int) PressedButton.CommandParameter;
			var confirmed = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
									"Confirm",
									"You are about to DECLINE a tender invitation.\r\nAre you sure?",    //message
									"Yes",      //Accept
									"Cancel"    //Cancel
							);
			if (confirmed)
			{
				var activity = await Loader.Show("Loading...");
				// Identical to the accept path except that IsAccepted is false and IsDeclined is
				// true.
				var invAnswer = await App.RestBridge.AccepOrDeclineTenderInviation(new AcceptOrDeclineTenderInvitationRequestArgs
				{
					InviteID = inviteID,
					IsAccepted = false,
					IsDeclined = true
				});

				if(invAnswer.Success)
				{
					await tenderInvitesList.RefreshData();
					tvSupplierInvitations.SelectedIndex = 0;
					btnAcceptInvite.IsEnabled = false;
					btnDeclineInvite.IsEnabled = false;
					await Toast.Show("Invitation Declined!", false);
					RefreshEmptyStates();
				}
				else
				{
					await Toast.Show("Operation error, please feedback to administrator!", true);
				}
					
				await activity.Cancel();
			}
		}
	}
}
