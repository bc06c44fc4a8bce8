using System;
using System.Collections.Generic;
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
        readonly AccountModel SupplierData;
        readonly SupplierProductsModelView supplierProductsView;
        readonly EmployeeModelView supplierEmployeesView = new EmployeeModelView(false);
        readonly ListView lstProducts = new ListView { StyleId = "lstProducts" };
        readonly ListView lstEmployees = new ListView { StyleId = "lstEmployees" };

        public SupplierDetails(AccountModel supplierData)
        {
            SupplierData = supplierData;
            Title = supplierData.Name;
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
                        new Label { Text = supplierData.Title, StyleId = "lblSupplierTitle" },
                        new Label { Text = supplierData.Email, StyleId = "lblSupplierEmail" },
                        new Label { Text = supplierData.PhoneLand ?? supplierData.PhoneMobile, StyleId = "lblSupplierPhone" },
                        new Label { Text = supplierData.Address, StyleId = "lblSupplierAddress" },
                        new Label { Text = supplierData.Bazaar, StyleId = "lblSupplierBazaar" },
                        new Label { Text = string.Format("Debit: {0:N2}", supplierData.Debit ?? 0), StyleId = "lblSupplierDebit" },
                        new Label { Text = "Products", FontSize = 18 },
                        lstProducts,
                        new Label { Text = "Employees", FontSize = 18 },
                        lstEmployees
                    }
                }
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await supplierProductsView.RefreshData();
            lstProducts.ItemsSource = supplierProductsView.Items;
            await supplierEmployeesView.RefreshData();
            lstEmployees.ItemsSource = supplierEmployeesView.Items;
        }

        async void lstProducts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var action = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem> { new ActionItem { ID = 1, Text = "Delete Product" } });
            if (action?.ID != 1 || !await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this item?", "Yes", "No"))
                return;
            var res = await App.RestBridge.DeleteProductOfSupplier(new SupplierProductDeleteRequest { SupplierID = SupplierData.SupplierID, SupplierProductID = ((ProductModel)e.Item).ID });
            await Toast.Show(res.Success ? "Operation Succeed" : "Internal Error #SD287");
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
