/*
 * A form built in code for creating or editing an account group. Without an item, the page is
 * titled with the translated "Button.New" and its fields start empty. With an item, it fills in
 * the name, shows the parent name, and shows the discount for discount groups. Save checks the
 * input and builds a new AccountGroupModel that keeps the item's ID, parent and system flag. It
 * sends that model with IsEdit set only when an item was given, and closes the page on success.
 */
using System;
using System.Globalization;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.AccountGroups
{
    public class AccountGroupEditPage : ContentPage
    {
        readonly AccountGroupModel item;
        readonly ExtendedEntry txtName, txtDiscount;

        /// <summary>
        /// Passes null, which puts the page in create mode.
        /// </summary>
        public AccountGroupEditPage() : this(null)
        {
        }

        public AccountGroupEditPage(AccountGroupModel item)
        {
            this.item = item;
            Title = item?.Name ?? MultiLanguage.Translate("Button.New");
            txtName = new ExtendedEntry { StyleId = "txtName", Placeholder = MultiLanguage.Translate("Label.Name"), Text = item?.Name };
            // The discount is written with the invariant culture to match the invariant parse used
            // on save, so 12.5 appears as "12.5". Groups that are not discount groups show an
            // empty field.
            txtDiscount = new ExtendedEntry { StyleId = "txtDiscount", Placeholder = MultiLanguage.Translate("Label.Discount"), Keyboard = Keyboard.Numeric, Text = item != null && item.IsDiscountGroup ? item.DiscountPercent.ToString(CultureInfo.InvariantCulture) : null };
            var btnSave = new Xamarin.Forms.Button { StyleId = "btnSave", Text = MultiLanguage.Translate("Button.Save") };
            btnSave.Clicked += btnSave_Clicked;
            Content = new StackLayout
            {
                Padding = 10,
                Children = { txtName, new Xamarin.Forms.Label { StyleId = "lblParent", Text = item?.ParentName }, txtDiscount, btnSave }
            };
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            decimal discount = 0;
            // A name is required. The discount may be left blank, but if it is given it must
            // parse. For example, "12.5" parses to 12.5 and "abc" shows the required-field toast.
            if (string.IsNullOrWhiteSpace(txtName.Text) || (!string.IsNullOrWhiteSpace(txtDiscount.Text) && !decimal.TryParse(txtDiscount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out discount)))
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return;
            }
            // IsDiscountGroup depends only on the parsed value: a blank field or 0 gives a group
            // without a discount and a percent of 0. A new group is sent with ID 0.
            var group = new AccountGroupModel { ID = item?.ID ?? 0, Name = txtName.Text.Trim(), ParentName = item?.ParentName, IsSystem = item?.IsSystem ?? false, IsDiscountGroup = discount > 0, DiscountPercent = discount };
            var res = await App.RestBridge.AddOrEditGroup(new AddOrEditGroupRequestArgs { Group = group, IsEdit = item != null });
            if (!res.Success)
            {
                // The server's StatusDesc is used as a translation key for the error toast.
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
            // The page closes only after the server reports success.
            await Navigation.PopAsync();
        }
    }
}
