/*
 * Loads one supplier's record through the REST bridge and fills the page with bound fields, group
 * chips, employee and product lists with empty-state labels, an invite panel and a product sort
 * order. UpdateSupplierInfo refreshes SupplierData first, then the two list views, then the labels
 * and the sort, so every step after the request reads whatever SupplierData holds by then. The
 * sortList and sortData fields are shared with UpdateSortData, which lets the user pick a field
 * and direction, swaps the toolbar icon and re-sorts the products without another request.
 */
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.DataSource;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Supplier
{
    public partial class SupplierDetails : ContentPage
    {
        /// <summary>
        /// SupplierData must already hold a SupplierID, since that is the request's only input.
        /// Afterwards the page shows either the fresh record or the previous one.
        /// </summary>
        public async Task UpdateSupplierInfo()
        {
            var popupLoadingView = await Loader.Show("Loading...");

            RestResponseModel response = await App.RestBridge.GetSupplierDetails(new GetSupplierDetailsRequestArgs
            {
                SupplierID = SupplierData.SupplierID
            });

            // The loader closes before Success is checked, so it also goes away when the request
            // fails.
            await popupLoadingView.Cancel();

            // Firma bilgileri güncellendi
            if (response.Success)
            {
                // On failure this block is skipped, and everything below still runs against the
                // old SupplierData and whatever items the two views already held.
                SupplierData = (AccountModel)response.ExpectedObject;

                BindingContext = SupplierData;

                chipGroup.ItemsSource = SupplierData.AccountGroups;

                // The account ID is set before RefreshData so that the employees view loads this
                // supplier's staff.
                supplierEmployeesView.AccountID = SupplierData.ID;
                await supplierEmployeesView.RefreshData();
                await supplierProductsView.RefreshData();
            }

            // The lists are assigned after the refresh so they point at the items just loaded.
            lstEmployees.ItemsSource = supplierEmployeesView.Items;
            lstProducts.ItemsSource = supplierProductsView.Items;

            // Exactly one of the empty-state label and the list panel is visible, chosen by item
            // count.
            if (supplierProductsView.Items.Count > 0)
            {
                lblNoProducts.IsVisible = false;
                pnlProducts.IsVisible = true;
            }
            else
            {
                lblNoProducts.IsVisible = true;
                pnlProducts.IsVisible = false;
            }

            if (supplierEmployeesView.Items.Count > 0)
            {
                lblNoEmployees.IsVisible = false;
                lstEmployees.IsVisible = true;
            }
            else
            {
                lblNoEmployees.IsVisible = true;
                lstEmployees.IsVisible = false;
            }

            lblSupplierName.Text = SupplierData.Name;
            lblSupplierTitle.Text = SupplierData.Title;
            lblSupplierAddress.Text = SupplierData.Address;
            lblSupplierPhone.Text = SupplierData.PhoneLand;
            lblSupplierWeChat.Text = SupplierData.WeChat;
            lblSupplierEmail.Text = SupplierData.Email;
            lblSupplierProvince.Text = SupplierData.Provience;
            lblSupplierBazaar.Text = SupplierData.Bazaar;
            lblSupplierDebit.Text = Statics.ConvertToUserCurrency((decimal)SupplierData.Debit);
            lblSupplierLevel.Text = SupplierData.SupplierLevel;

            // There are three states. If the supplier is neither invited nor joined, the first
            // text shows. If invited but not joined, the second text shows with the invitation
            // code and a resend caption. If joined, the panel is hidden.
            if (!SupplierData.IsMMInvited && !SupplierData.IsMMJoined)
            {
                pnlInvite.IsVisible =
                    lblInviteText1.IsVisible = true;
                lblInviteText2.IsVisible = false;
            }

            else if (!SupplierData.IsMMJoined)
            {
                pnlInvite.IsVisible = true;
                lblInviteText1.IsVisible = false;
                lblInviteText2.IsVisible = true;

                lblInviteText2.Text = lblInviteText2.Text.Replace("%s", SupplierData.InvitationCode);
                btnInviteToMM.Text = "Resend Invitation Mail";
            }

            else
                pnlInvite.IsVisible = false;

            if (SupplierData.WeChatPhoto != null)
            {
                UpdateWechatPhoto(SupplierData.WeChatPhoto);
            }

            // sortList is rebuilt on every call, but sortData persists, so a choice made in
            // UpdateSortData survives a refresh.
            sortList = Utils.GetSortableFields(typeof(ProductModel));

            if (sortData != null)
            {
                lstProducts.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;

                lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
            }
            else
            {
                // With no earlier choice, the first field flagged IsDefault is applied in
                // ascending order and stored. If no field is flagged, the current descriptors stay
                // and sortData stays null.
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstProducts.DataSource.SortDescriptors.Clear();
                        lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }
            }

            lstProducts.RefreshView();
        }

        /// <summary>
        /// This is the sort button handler. The dialog opens with the current choice, and a null
        /// result means cancel and leaves the order unchanged.
        /// </summary>
        async void UpdateSortData(object o, EventArgs e)
        {
            var sortItem = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");

            if (sortItem != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = sortItem;

                // Text fields get an alphabetical icon that matches the direction, and any other
                // field gets the numeric ascending icon even when descending. For example, Brand
                // Name descending gives AlphaDesc.
                if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name" || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name" || sortData.Text == "Category") && !sortData.IsDescending)
                    btnSort.Icon = ToolIcon.AlphaAsc;
                else if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name" || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name" || sortData.Text == "Category") && sortData.IsDescending)
                    btnSort.Icon = ToolIcon.AlphaDesc;
                else
                    btnSort.Icon = ToolIcon.NumericAsc;


                // The descriptors are cleared before the add so that only one sort applies, as in
                // UpdateSupplierInfo.
                lstProducts.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;

                lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
                lstProducts.RefreshView();

                await Loader.Cancel();
            }
        }
    }
}
