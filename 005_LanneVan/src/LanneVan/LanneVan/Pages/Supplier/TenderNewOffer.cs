/*
 * Page where a supplier prices a tender's products and sends an offer. Each tender product is
 * wrapped in an OfferLine whose Price and Amount hold the text entered for it. On Send, every line
 * with either field filled is checked and copied into a new InvestingProductModel. The page then
 * asks for confirmation and posts the set through AddTenderOffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderNewOffer : ContentPage
    {
        public class OfferLine
        {
            public InvestingProductModel Product { get; set; }
            /// <summary>
            /// Falls back to OrderName when the product has no Name.
            /// </summary>
            public string Name => Product.Name ?? Product.OrderName;
            public int ItemCount => Product.ItemCount;
            public string Price { get; set; }
            public string Amount { get; set; }
        }

        InvestingModel Tender { get; set; }
        List<OfferLine> lines;

        public TenderNewOffer(InvestingModel tender)
        {
            Tender = tender;
            InitializeComponent();
            Title = tender.InvestingCode;
            lblTenderName.Text = tender.Name;
            // A tender without products gives an empty list, and Send then only warns.
            lines = (tender.Products ?? new List<InvestingProductModel>()).Select(x => new OfferLine { Product = x }).ToList();
            lstOfferProducts.ItemsSource = lines;
        }

        async void btnSendOfferClicked(object sender, EventArgs e)
        {
            var products = new List<InvestingProductModel>();
            // Lines with both fields blank are skipped, but filling either field makes both
            // required.
            foreach (var line in lines.Where(x => !string.IsNullOrWhiteSpace(x.Price) || !string.IsNullOrWhiteSpace(x.Amount)))
            {
                // Price is parsed in the current culture, allowing group separators, so "1,250.50"
                // is 1250.50 under en-US. Amount must be a plain integer, so "2.5" fails. Both
                // must be above zero, and the first bad line stops the whole send.
                if (!decimal.TryParse(line.Price, NumberStyles.Number, CultureInfo.CurrentCulture, out var price) || price <= 0
                    || !int.TryParse(line.Amount, out var amount) || amount <= 0)
                {
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show("Warning", "Please enter a price and an amount for " + line.Name + ".", "OK");
                    return;
                }
                // ItemCount carries the offered amount, not the tender's requested count, and
                // OfferPrice the unit price.
                products.Add(new InvestingProductModel { ID = line.Product.ID, InvestingProductID = line.Product.InvestingProductID, Name = line.Product.Name, OrderName = line.Product.OrderName, ItemCount = amount, OfferPrice = price });
            }
            if (products.Count == 0)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Warning", "Please enter your price and amount for at least one product.", "OK");
                return;
            }
            if (!await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to send this offer.\r\nAre you sure?", "Yes", "Cancel"))
                return;
            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.AddTenderOffer(new AddTenderOfferRequestArgs { TenderID = Tender.ID, SupplierID = App.LoggedUser.Account.SupplierID, Products = products });
            // The loader is closed before the result is checked, so it goes away on success and on
            // failure.
            await activity.Cancel();
            if (res.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Success", "Offer created!", "OK");
                await Navigation.PopAsync();
            }
            else
            {
                await Toast.Show("Operation error, please feedback to administrator!", true);
            }
        }
    }
}
