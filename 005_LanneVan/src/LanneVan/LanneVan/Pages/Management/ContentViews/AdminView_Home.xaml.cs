/*
 * Admin home panel that shows the signed-in user's profile, a set of summary counts and a short
 * activity stream. The constructor fills the name, email, company and Gravatar labels when a user
 * is logged in. It also wires the stream selection handler and a "see all" tap that opens the
 * activity log page. OnAppearing is a plain public method, not a framework override, so it runs
 * only when something calls it. It loads the stats through RestBridge, then binds and sizes the
 * stream list.
 */
using LanneVan.Helpers;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_Home : ContentView
    {
        /// <summary>
        /// One stream model lives as long as the view, so every OnAppearing call reuses it and
        /// resets its account and item limit.
        /// </summary>
        private AdminStreamModelView adminStream = new AdminStreamModelView(false);
        public AdminView_Home()
        {
            InitializeComponent();
            if (App.LoggedUser != null)
            {
                lblUser.Text = App.LoggedUser.Account.GoodName;
                lblEmail.Text = App.LoggedUser.Email;
                // When CompanyName is null or empty, the label keeps whatever text the XAML gave
                // it.
                if (!string.IsNullOrEmpty(App.LoggedUser.CompanyName))
                {
                    lblCompanyName.Text = App.LoggedUser.CompanyName;
                }
                circImage.Source = new UriImageSource
                {
                    Uri = Gravatar.GetImageUrl(App.LoggedUser.Email, 128),
                    CachingEnabled = true
                };
            }
            lstStream.SelectionChanged += LstStream_SelectionChanged;
            var seeAllTap = new TapGestureRecognizer();
            seeAllTap.Tapped += (s, e) =>
            {
                openStreamPage();
            };
            lblSeeAllStream.GestureRecognizers.Add(seeAllTap);
        }

        public async Task openStreamPage()
        {
            // The second argument turns off the push animation.
            await Navigation.PushAsync(new AdminActivitiyLog(), false);
        }

        public async Task OnAppearing()
        {
            RestResponseModel response = await App.RestBridge.GetAdminStats();
            int count;
            // If the call fails or returns no object, the count labels keep their previous text,
            // but the stream below still loads.
            if (response.Success && response.ExpectedObject != null)
            {
                var stats = (AdminStatsModel)response.ExpectedObject;
                lblStats_ProductsCount.Text = stats.ProductsCount.ToString();
                lblStats_InStockCount.Text = stats.StockCount.ToString();
                lblStats_OutOfStocksCount.Text = stats.OutofStockCount.ToString();
                lblStats_SupplierCount.Text = stats.SupplierCount.ToString();
                lblStats_ResellerCount.Text = stats.ResellerCount.ToString();
                lblStats_CustomerCount.Text = stats.CustomerCount.ToString();
                lblStats_TenderCount.Text = stats.TenderCount.ToString();
                lblStats_OffersCount.Text = stats.OfferCount.ToString();
                lblStats_SamplesCount.Text = stats.SampleCount.ToString();
                lblStats_OrderCount.Text = stats.OrderCount.ToString();
                lblStats_ShippedOrderCount.Text = stats.OrderShippedCount.ToString();
                lblStas_ClosedOrderCount.Text = stats.OrderClosed.ToString();
            }
            // The stream is keyed on the user's company ID and limited to the five newest entries.
            adminStream.AdminAccountID = App.LoggedUser.CompanyID;
            adminStream.TopCount = 5;
            lstStream.ItemsSource = adminStream.Items;
            count = adminStream.Items.Count;
            // The height is set to exactly fit the rows. For example, ItemSize 60 with top and
            // bottom spacing of 4 and 5 items gives 60*5 + 4*5 + 4*5 = 340. With zero items the
            // height becomes 0.
            lstStream.HeightRequest = lstStream.ItemSize * count + lstStream.ItemSpacing.Bottom * count + lstStream.ItemSpacing.Top * count;
            // Redraws the list so the new source and height take effect.
            lstStream.RefreshView();
        }
    }
}
