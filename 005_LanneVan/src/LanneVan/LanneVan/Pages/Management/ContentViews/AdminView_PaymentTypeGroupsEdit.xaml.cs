/*
 * Lets a user choose which account groups a payment type belongs to and sends that choice to the
 * server. OnAppearing loads the groups into the list's view model, drops the group with ID 1,
 * binds the list and preselects the groups already linked to the payment type. DoSave, reached
 * through OnAcceptButton, reads the list's selection and posts it with the payment type's ID,
 * showing a loader and then a toast. OnAppearing has to run first so the list holds those items
 * and selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminView_PaymentTypeGroupsEdit : ContentView, IContentView {
		#region Properties
		private PaymentTypesModel ItemData { get; set; }
		public object ExpectedData { get; set; }
		#endregion
		#region Events
		public event Tellenex.Xam.Dialogs.OnDialogCloseDelegate OnDialogCloseRequest;
		#endregion
		#region Fields
		private AdminAccountGroupListView modelView = new AdminAccountGroupListView(false);
		#endregion
		#region Constructor
		public AdminView_PaymentTypeGroupsEdit(PaymentTypesModel ItemData) {
			InitializeComponent();
			// The view keeps a fresh model filled from the argument, not the argument's own
			// reference.
			this.ItemData = new PaymentTypesModel();
			Statics.CopyProperties(ItemData, this.ItemData);
		}
		#endregion
		#region Public Methods
		public async Task<Boolean> DoSave() {

			var GroupIDs = new List<int>();
			// With nothing selected, an empty ID list is sent.
			if(lstItems.SelectedItems.Count > 0) {
				for(int i = 0; i < lstItems.SelectedItems.Count; i++) {
					AccountGroupModel aux = (AccountGroupModel)lstItems.SelectedItems[i];
					GroupIDs.Add(aux.ID);
				}
			}

			EditGroupsPaymentTypesRequestArgs arg = new EditGroupsPaymentTypesRequestArgs {
				PaymentTypeID = this.ItemData.ID,
				GroupID = GroupIDs
			};

			await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));
			RestResponseModel response = await App.RestBridge.AdminEditPaymentTypesGroups(arg);
			await Tellenex.Xam.Dialogs.Loader.Cancel();
			if(response.Success) {
				await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
				return true;
			}
			await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #AVPTGE64", false);
			return false;
		}
		public async Task<Boolean> OnAcceptButton() { return await DoSave(); }
		public async Task OnAppearing() {
			
			await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));
			await modelView.RefreshData();

			// Single throws unless exactly one group has ID 1, and removing it here keeps it out
			// of both the choices and the preselection.
			modelView.Items.Remove(modelView.Items.Single(x => x.ID == 1));

			BindingContext = modelView;

			if(ItemData.PaymentTypesGroups.Count > 0) {
				for(int i = 0; i < ItemData.PaymentTypesGroups.Count; i++) {
					// A linked group missing from the list, including ID 1, makes Single throw.
					lstItems.SelectedItems.Add(modelView.Items.Single(x => x.ID == ItemData.PaymentTypesGroups[i].ID));
				}
			}
			await Tellenex.Xam.Dialogs.Loader.Cancel();
		}
		/// <summary>
		/// Cancel and the middle button return true without saving anything.
		/// </summary>
		public async Task<Boolean> OnCancelButton() { return true; }
		public async Task<Boolean> OnMiddleButton() { return true; }
		#endregion
	}
}
