/*
 * Lets the user pick a reason for cancelling an order inside a dialog. OnAppearing fills the
 * picker with cancel types from the server. Each selection change copies the picked item into
 * ExpectedData, which is what the host reads back. Accept succeeds only once a type has been
 * picked, and Cancel clears the choice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;

namespace LanneVan.Pages.ContentViews
{
    public partial class Common_OrderCancelCV : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        public object ExpectedData { get; set; }

        public Common_OrderCancelCV()
        {
            InitializeComponent();
        }

        public async Task OnAppearing()
        {
            var res = await App.RestBridge.GetOrderCancelTypes();
            // If the call fails or returns no payload, the picker stays empty and a toast shows
            // the error code.
            if (res.Success && res.ExpectedObject != null)
                cmbCancelTypes.ItemsSource = ((JToken)res.ExpectedObject).ToObject<List<OrderCancelTypesModel>>();
            else
                await Toast.Show("Internal Error #OCC30");
        }

        void cmbCancelTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExpectedData = cmbCancelTypes.SelectedItem;
        }

        /// <summary>
        /// Returns false while nothing is selected, so accepting with no reason chosen is refused.
        /// </summary>
        public Task<bool> DoSave() => Task.FromResult(ExpectedData != null);
        public Task<bool> OnAcceptButton() => DoSave();
        public Task<bool> OnMiddleButton() => Task.FromResult(true);
        public Task<bool> OnCancelButton()
        {
            // Cleared so that after a cancel the host does not read a reason the user picked and
            // then abandoned.
            ExpectedData = null;
            return Task.FromResult(true);
        }
    }
}
