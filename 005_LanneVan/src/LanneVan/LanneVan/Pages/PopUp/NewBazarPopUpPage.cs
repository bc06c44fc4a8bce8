/*
 * Shows a small popup where the user enters a bazaar name and saves it through the REST bridge as
 * a new bazaar. A blank or whitespace-only name is rejected with a toast, and no request is sent.
 * On success the popup closes itself and raises OnFilterChanged with true so subscribers can
 * reload. A failed response leaves the popup open and shows the server's status description in a
 * toast.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.PopUp
{
    public class NewBazarPopUpPage : PopupPage
    {
        public delegate void BazaarAddedHandler(bool ShouldRefresh);

        public event BazaarAddedHandler OnFilterChanged;

        readonly Entry txtBazaarName = new Entry { Placeholder = "Bazaar name", StyleId = "txtBazaarName" };

        public NewBazarPopUpPage()
        {
            var btnSave = new Button { Text = "Save", StyleId = "btnSaveBazaar" };
            btnSave.Clicked += btnSaveClicked;
            Content = new StackLayout { Padding = 10, BackgroundColor = Color.White, Children = { new Label { Text = "Add New Bazaar", FontSize = 18 }, txtBazaarName, btnSave } };
        }

        async void btnSaveClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtBazaarName.Text))
            {
                await Toast.Show("Please enter the bazaar name.", false);
                return;
            }
            // Only the trimmed name is sent. No ID is set, so the request describes a new bazaar
            // rather than an edit.
            var res = await App.RestBridge.AddOrEditBazaar(new AddOrEditBazaarRequest { Bazaar = new BazaarModel { Name = txtBazaarName.Text.Trim() } });
            if (res.Success)
            {
                // The popup is removed before the event fires, so handlers run once it is already
                // off the navigation stack.
                await PopupNavigation.Instance.PopAsync();
                OnFilterChanged?.Invoke(true);
            }
            else
            {
                await Toast.Show("Internal Error #NBP" + res.StatusDesc, false);
            }
        }
    }
}
