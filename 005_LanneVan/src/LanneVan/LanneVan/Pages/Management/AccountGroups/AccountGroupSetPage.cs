/*
 * Lets the user choose which account groups an account belongs to. On the first appearance that
 * finds no switches yet, it loads every group and adds a labelled switch for each. A switch starts
 * on when the account already lists a group with the same ID. The switches dictionary links each
 * group ID to its switch. Save collects the toggled groups and requires at least one. On success
 * it stores them on the account, sends an update message that depends on the account type, and
 * closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.AccountGroups
{
    public class AccountGroupSetPage : ContentPage
    {
        readonly AccountModel account;
        readonly StackLayout pnlGroups = new StackLayout();
        /// <summary>
        /// Filled together with groups, keyed by group ID, so each loaded group has a switch to
        /// read at save time.
        /// </summary>
        readonly Dictionary<int, Switch> switches = new Dictionary<int, Switch>();
        List<AccountGroupModel> groups = new List<AccountGroupModel>();

        public AccountGroupSetPage(AccountModel account)
        {
            this.account = account;
            Title = MultiLanguage.Translate("Edit Groups");
            var btnSave = new Button { StyleId = "btnSave", Text = MultiLanguage.Translate("Button.Save") };
            btnSave.Clicked += btnSave_Clicked;
            Content = new ScrollView { Content = new StackLayout { Children = { pnlGroups, btnSave } } };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs every time the page is shown. Once switches exist, the list is not
            // rebuilt, so toggles the user changed are kept and rows are not added twice. If the
            // load failed or returned no groups, the next appearance tries again.
            if (switches.Count > 0)
                return;
            var res = await App.RestBridge.GetAccountGroups();
            // A failed load returns without any message, leaving the list empty.
            if (!res.Success)
                return;
            groups = ((JToken)res.ExpectedObject).ToObject<List<AccountGroupModel>>();
            foreach (var group in groups)
            {
                // Each switch gets a StyleId built from its group ID, for example "swGroup7" for
                // group 7.
                var sw = new Switch { StyleId = "swGroup" + group.ID, IsToggled = account.AccountGroups != null && account.AccountGroups.Any(x => x.ID == group.ID) };
                switches[group.ID] = sw;
                pnlGroups.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = group.Name }, sw } });
            }
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // If save is tapped before any groups load, groups is empty, so this yields no
            // selection and the warning below appears.
            var selected = groups.Where(x => switches[x.ID].IsToggled).ToList();
            if (selected.Count == 0)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.SelectAGroup"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            var res = await App.RestBridge.SetGroupsOfAccount(new SetGroupsOfAccountRequestArgs { AccountID = account.ID, Groups = selected });
            if (!res.Success)
            {
                await Toast.Show(res.StatusDesc);
                return;
            }
            // Updated only after the server accepts the change, so the account object given to the
            // page now lists the saved groups.
            account.AccountGroups = selected;
            // IsShop is checked first, then IsSupplier. A shop sends "admin_store_update", a
            // supplier sends "admin_supplier_update", and any other account sends
            // "admin_reseller_update".
            MessagingCenter.Send<Page>(this, account.IsShop ? "admin_store_update" : account.IsSupplier ? "admin_supplier_update" : "admin_reseller_update");
            await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.GroupsUpdated"), MultiLanguage.Translate("Button.OK"));
            await Navigation.PopAsync();
        }
    }
}
