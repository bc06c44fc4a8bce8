/*
 * Shows a form for creating a shop or editing an existing one, and saves it through the REST
 * bridge. A null StoreModel means create. Otherwise the fields are prefilled from the model, and
 * its ID is sent with IsEdit set. After a successful save the page sends "admin_store_update"
 * through MessagingCenter, shows a success dialog and pops itself off the navigation stack.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Shops
{
    public class AddOrEditShop : ContentPage
    {
        /// <summary>
        /// Null when creating. Whether it is set decides the page title and the IsEdit and ID
        /// values sent on save.
        /// </summary>
        readonly StoreModel shop;
        readonly Entry txtName = new Entry { StyleId = "txtName", Placeholder = "Name" };
        readonly Entry txtTitle = new Entry { StyleId = "txtTitle", Placeholder = "Title" };

        public AddOrEditShop() : this(null)
        {
        }

        public AddOrEditShop(StoreModel shop)
        {
            this.shop = shop;
            Title = shop == null ? MultiLanguage.Translate("New Shop") : shop.Name;
            txtName.Text = shop?.Name;
            txtTitle.Text = shop?.Title;
            var btnSave = new Button { StyleId = "btnSave", Text = MultiLanguage.Translate("Button.Save") };
            btnSave.Clicked += btnSave_Clicked;
            Content = new StackLayout { Padding = 10, Children = { txtName, txtTitle, btnSave } };
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Only the name is required. The title may be left empty and is sent as it is.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.NameRequired"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            // ID falls back to 0 when creating, because there is no existing shop to refer to.
            var res = await App.RestBridge.AddOrEditStore(new AddOrEditStoreRequestArgs { IsEdit = shop != null, ID = shop?.ID ?? 0, AccountID = App.LoggedUser.AccountID, Name = txtName.Text, Title = txtTitle.Text });
            await activity.Cancel();
            if (!res.Success)
            {
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            // Reached only after a successful response, so subscribers to this message under the
            // Page sender type are never told about a failed save.
            MessagingCenter.Send<Page>(this, "admin_store_update");
            await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.ShopSaved"), MultiLanguage.Translate("Button.OK"));
            await Navigation.PopAsync();
        }
    }
}
