/*
 * Shows the payment types held by AdminPaymentTypesModelView in a list and filters that list as
 * the user types into a search bar. Each time the page appears, LoadData runs and awaits
 * InitializeFunctionOf. A row's option button opens an action dialog that can edit the type's
 * groups, which reloads the data after a successful save. It can also enable or disable the type,
 * which sends the new flag through App.RestBridge and, on success, puts the item back into
 * modelView.Items.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views.Admin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.PaymentTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentTypeManagement : ContentPage
    {
        //Private variables
        private SearchBar searchBar;
        /// <summary>
        /// Items in this model view are the source that option buttons and SetEnable look up by ID.
        /// </summary>
        private AdminPaymentTypesModelView modelView = new AdminPaymentTypesModelView(true);
        private List<SortItem> sortList = new List<SortItem>();
        private bool ItemsLoaded { get; set; }
        private SortItem sortData { get; set; }
        //Events
        public PaymentTypeManagement()
        {
            InitializeComponent();
        }
        //API Managment
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }
        private async Task LoadData()
        {
            await InitializeFunctionOf();
        }
        //UI Events
        private void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The bar is kept in a field because FilterContacts gets only the list item and reads
            // the text from here.
            searchBar = sender as SearchBar;

            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }
        private bool FilterContacts(object obj)
        {
            // A null bar or null text lets every item through.
            if (searchBar == null || searchBar.Text == null)
                return true;
            else if ((obj as PaymentTypesModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;

            return false;
        }
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }
        private async void DoSort(object sender, EventArgs e)
        {
            goSort();
        }
        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            var selectedBtn = (Tellenex.Xam.Controls.ToolButton)sender;
            // The button's CommandParameter holds the item ID, and Single throws unless exactly
            // one item has that ID.
            var item = modelView.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            lstItems.SelectedItem = item;

            OpenOptions(item);
        }
        public async void OpenOptions(PaymentTypesModel ItemData)
        {
            var options = new List<ActionItem>();
            options.Add(new ActionItem { ID = 1, Text = MultiLanguage.Translate("Edit Groups") });
            // Only one of "Set Enable" and "Set Disable" is added, so the dialog always shows two
            // choices.
            if (!ItemData.IsEnabled)
                options.Add(new ActionItem { ID = 2, Text = MultiLanguage.Translate("Set Enable") });
            if (ItemData.IsEnabled)
                options.Add(new ActionItem { ID = 3, Text = MultiLanguage.Translate("Set Disable") });

            var result = await Tellenex.Xam.Dialogs.Action.Show(options);
            if (result != null)
            {
                // The ID values set above choose the cases below.
                switch (result.ID)
                {
                    case 1://Edit Groups
                        var dialogClosed = await ContentViewDialog.ShowRetain(new AdminView_PaymentTypeGroupsEdit(ItemData), MultiLanguage.Translate("Button.Edit"),
                            MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));

                        if (dialogClosed.Success)
                        {
                            // ItemsLoaded is reset before the reload that follows a successful
                            // groups edit.
                            ItemsLoaded = false;
                            await LoadData();
                        }
                        break;
                    case 2://Set Enable
                        // The flag is set on the item before the request is built, so the request
                        // carries the new value.
                        ItemData.IsEnabled = true;
                        // SetEnable is not awaited, so the selection is cleared before the server
                        // replies.
                        SetEnable(ItemData);
                        break;
                    case 3://Set Disable
                        ItemData.IsEnabled = false;
                        SetEnable(ItemData);
                        break;
                }
            }
            // The selection is cleared even when the dialog is dismissed with no choice.
            this.lstItems.SelectedItems.Clear();
        }
        private async void SetEnable(PaymentTypesModel ItemData)
        {
            SetPaymentTypesRequestArgs request = new SetPaymentTypesRequestArgs
            {
                ID = ItemData.ID,
                IsEnable = ItemData.IsEnabled
            };

            var result = await App.RestBridge.AdminSetPaymentTypes(request);
            if (result.Success)
            {
                // The item at the matched index is replaced only when the request succeeds.
                var current = modelView.Items.Single(x => x.ID == ItemData.ID);
                var index = modelView.Items.IndexOf(current);
                modelView.Items[index] = ItemData;
            }
        }
    }
}
