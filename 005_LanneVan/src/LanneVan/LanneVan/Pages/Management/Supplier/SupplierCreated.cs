/*
 * Confirmation page shown after a supplier is created. With a supplier passed in, it shows the
 * supplier's name and a button that opens that supplier's details. With null, only the heading and
 * the button leading to the supplier list appear.
 */
using System;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Supplier
{
    public class SupplierCreated : ContentPage
    {
        public SupplierCreated() : this(null)
        {
        }

        public SupplierCreated(AccountModel supplier)
        {
            Title = "Supplier Created";
            var layout = new StackLayout { Padding = 20, Children = { new Label { Text = "Supplier created!", FontSize = 22 } } };
            if (supplier != null)
            {
                layout.Children.Add(new Label { Text = supplier.Name, StyleId = "lblSupplierName" });
                var btnDetails = new Button { Text = "Show Details", StyleId = "btnShowDetails" };
                btnDetails.Clicked += async (s, e) => await Navigation.PushAsync(new SupplierDetails(supplier));
                layout.Children.Add(btnDetails);
            }
            var btnList = new Button { Text = "Back to Suppliers", StyleId = "btnBackToList" };
            // Opens a new SupplierList on top of this page in the navigation stack.
            btnList.Clicked += async (s, e) => await Navigation.PushAsync(new SupplierList());
            layout.Children.Add(btnList);
            Content = layout;
        }
    }
}
