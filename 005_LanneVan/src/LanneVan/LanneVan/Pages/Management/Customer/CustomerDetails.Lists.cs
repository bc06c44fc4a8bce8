/*
 * Supplies the list templates, the cart data and the event handlers for the customer details page.
 * Both refresh handlers reload everything through loadDetails. getCustomerCart flattens the cart
 * into lines and switches between the cart list and the no-cart label. A tapped cart line opens a
 * product page for that line.
 */
using System;
using System.Collections;
using System.Linq;
using LanneVan.Models;
using LanneVan.Pages.Common.Products;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Customer
{
    public partial class CustomerDetails
    {
        const LoadMoreOption LOA = LoadMoreOption.None;

        /// <summary>
        /// The cart tab is the third tab (index 2), and the cart header reuses that tab's title.
        /// </summary>
        SfTabItem tabitemCart => tvCustomerDetails.Items[2];

        /// <summary>
        /// Every header and loading template is one label with fixed size and margin, and only the
        /// text differs.
        /// </summary>
        static DataTemplate TextTemplate(string text) =>
            new DataTemplate(() => new Tellenex.Xam.Controls.Label { Text = text, FontSize = 16, Margin = 10 });

        DataTemplate viewHeader(SfListView list) => TextTemplate(MultiLanguage.Translate("Label.LastOrders"));
        DataTemplate viewRefreshHeader(SfListView list) => TextTemplate(MultiLanguage.Translate("Loading"));
        DataTemplate viewRefreshContent(SfListView list) => TextTemplate(MultiLanguage.Translate("Loading"));
        DataTemplate viewCartHeader(SfListView list) => TextTemplate(tabitemCart.Text);
        DataTemplate viewCartRefreshHeader(SfListView list) => TextTemplate(MultiLanguage.Translate("Loading"));
        DataTemplate viewCartRefreshContent(SfListView list) => TextTemplate(MultiLanguage.Translate("Loading"));

        IEnumerable getCustomerCart(CustomerCartModel cart)
        {
            // Flattens the lines of every order in the cart. A null cart gives null, which shows
            // the no-cart label and hides the list.
            var lines = cart?.Orders.SelectMany(x => x.CartLines).ToList();
            lblNocart.IsVisible = lines == null || lines.Count == 0;
            lstCartItems.IsVisible = !lblNocart.IsVisible;
            return lines;
        }

        /// <summary>
        /// Pull-to-refresh on either list reloads all the details, not just that list.
        /// </summary>
        async void RefreshOrders(object sender, EventArgs e) => await loadDetails();

        async void RefreshCart(object sender, EventArgs e) => await loadDetails();

        void LstMovementsLoadMore(object sender, EventArgs e)
        {
        }

        async void CartItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // The tapped item is cast to CustomerCartLineModel. The product page gets a minimal
            // model with only the ID and name.
            var line = (CustomerCartLineModel)e.ItemData;
            await Navigation.PushAsync(new ProductView(new ProductModel { ID = line.ProductID, Name = line.Name }));
        }
    }
}
