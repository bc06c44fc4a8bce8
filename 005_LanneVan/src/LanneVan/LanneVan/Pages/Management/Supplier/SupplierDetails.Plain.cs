/*
 * Shows one supplier's details, products and employees, and offers actions to edit it, set its
 * groups, add employees or products, and delete products. The constructor fills the labels from
 * the AccountModel passed in and sets up the lists. Each time the page appears, it reloads the
 * supplier list and replaces SupplierData with the matching fresh entry if one is found. It then
 * redraws the labels, refreshes the product and employee views and rebinds both lists. Actions are
 * picked from action-sheet dialogs keyed by numeric IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.Employees;
using LanneVan.Views;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Supplier
{
    public class SupplierDetails : ContentPage
    {
        /// <summary>
        /// Not readonly, because OnAppearing swaps it for the freshly fetched copy of the same
        /// supplier, matched by ID.
        /// </summary>
        AccountModel SupplierData;
        /// <summary>
        /// Used only so OnAppearing can find the current supplier by ID among the fetched
        /// suppliers.
        /// </summary>
        readonly AdminSupplierListModelView suppliersView = new AdminSupplierListModelView(false);
        /// <summary>
        /// Assigned in the constructor because it needs the supplier's ID.
        /// </summary>
        readonly SupplierProductsModelView supplierProductsView;
        readonly EmployeeModelView supplierEmployeesView = new EmployeeModelView(false);
        readonly ListView lstProducts = new ListView { StyleId = "lstProducts" };
        readonly ListView lstEmployees = new ListView { StyleId = "lstEmployees" };
        readonly Label lblSupplierTitle = new Label { StyleId = "lblSupplierTitle" }, lblSupplierEmail = new Label { StyleId = "lblSupplierEmail" },
            lblSupplierPhone = new Label { StyleId = "lblSupplierPhone" }, lblSupplierAddress = new Label { StyleId = "lblSupplierAddress" },
            lblSupplierBazaar = new Label { StyleId = "lblSupplierBazaar" }, lblSupplierDebit = new Label { StyleId = "lblSupplierDebit" };

        /// <summary>
        /// supplierData must not be null, because ShowSupplier and the products view read from it
        /// straight away.
        /// </summary>
        public SupplierDetails(AccountModel supplierData)
        {
            SupplierData = supplierData;
            ShowSupplier();
            supplierProductsView = new SupplierProductsModelView(supplierData.ID, false);
            supplierEmployeesView.AccountID = supplierData.ID;
            var options = new ToolbarItem { Text = "Options" };
            options.Clicked += btnOptionsClicked;
            ToolbarItems.Add(options);
            lstProducts.ItemTemplate = new DataTemplate(typeof(TextCell));
            lstProducts.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding("Name"));
            lstProducts.ItemTapped += lstProducts_ItemTapped;
            lstEmployees.ItemTemplate = new DataTemplate(typeof(TextCell));
            lstEmployees.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding("Name"));
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 10,
                    Children =
                    {
                        lblSupplierTitle, lblSupplierEmail, lblSupplierPhone, lblSupplierAddress, lblSupplierBazaar, lblSupplierDebit,
                        new Label { Text = "Products", FontSize = 18 },
                        lstProducts,
                        new Label { Text = "Employees", FontSize = 18 },
                        lstEmployees
                    }
                }
            };
        }

        void ShowSupplier()
        {
            Title = SupplierData.Name;
            lblSupplierTitle.Text = SupplierData.Title;
            lblSupplierEmail.Text = SupplierData.Email;
            // Shows the landline when it is not null, otherwise the mobile number. An empty but
            // non-null landline still takes precedence over the mobile number.
            lblSupplierPhone.Text = SupplierData.PhoneLand ?? SupplierData.PhoneMobile;
            lblSupplierAddress.Text = SupplierData.Address;
            lblSupplierBazaar.Text = SupplierData.Bazaar;
            // A missing debit is shown as zero. For example, null gives "Debit: 0.00", and 1234.5
            // gives "Debit: 1,234.50" under a culture with comma grouping.
            lblSupplierDebit.Text = string.Format("Debit: {0:N2}", SupplierData.Debit ?? 0);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await suppliersView.RefreshData();
            // If the supplier is not in the fetched list, the old data is kept, so the labels
            // still show the last known values.
            SupplierData = suppliersView.Items.FirstOrDefault(x => x.ID == SupplierData.ID) ?? SupplierData;
            ShowSupplier();
            // The loads run one after another, so the product list is bound before the employee
            // request starts.
            await supplierProductsView.RefreshData();
            lstProducts.ItemsSource = supplierProductsView.Items;
            await supplierEmployeesView.RefreshData();
            lstEmployees.ItemsSource = supplierEmployeesView.Items;
        }

        async void lstProducts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var action = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem> { new ActionItem { ID = 1, Text = "Delete Product" } });
            // Returns if the sheet was dismissed (a null action) or another item was chosen.
            // Because of short-circuit evaluation, the confirmation dialog appears only after
            // Delete was picked, and declining it also returns.
            if (action?.ID != 1 || !await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this item?", "Yes", "No"))
                return;
            // The tapped item is treated as a ProductModel, and its ID identifies the
            // supplier-product entry to delete.
            var res = await App.RestBridge.DeleteProductOfSupplier(new SupplierProductDeleteRequest { SupplierID = SupplierData.SupplierID, SupplierProductID = ((ProductModel)e.Item).ID });
            await Toast.Show(res.Success ? "Operation Succeed" : "Internal Error #SD287");
            // The product view is reloaded after the request, whether the delete succeeded or not.
            await supplierProductsView.RefreshData();
        }

        async void btnOptionsClicked(object sender, EventArgs e)
        {
            var result = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>
            {
                new ActionItem { ID = 1, Text = "Edit Details" },
                new ActionItem { ID = 2, Text = "Edit Groups" },
                new ActionItem { ID = 3, Text = "Add Employee" },
                new ActionItem { ID = 4, Text = "Add Products" }
            });
            // A dismissed sheet yields null, which matches no case, so nothing happens.
            switch (result?.ID)
            {
                case 1:
                    await Navigation.PushAsync(new SupplierEdit(SupplierData));
                    break;
                case 2:
                    await Navigation.PushAsync(new AccountGroupSetPage(SupplierData));
                    break;
                case 3:
                    await Navigation.PushAsync(new EmployeeNew(SupplierData));
                    break;
                case 4:
                    await Navigation.PushAsync(new SupplierProductAdd(SupplierData));
                    break;
            }
        }
    }
}
