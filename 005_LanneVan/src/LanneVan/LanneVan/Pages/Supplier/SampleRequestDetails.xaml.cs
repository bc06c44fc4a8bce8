/*
 * Shows one sample request. Each time the page appears, it fetches the request again by ID through
 * App.RestBridge.GetSampleDetails, and keeps the data it was given if the call fails or returns no
 * object. LoadData then fills the product list and labels and copies the request into the static
 * last. Tapping a product opens a product view built from that row's ActualProductID, and the
 * shipment button hands the current request to SamplesNewShipment.
 */
using System;
using System.Threading.Tasks;
using LanneVan;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using LanneVan.Pages.Common.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Supplier {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleRequestDetails : ContentPage {
        /// <summary>
        /// Static, so it outlives the page and holds whichever request LoadData loaded most
        /// recently.
        /// </summary>
        public static InvestingSamplesModel last { get; set; }
        InvestingSamplesModel ItemData { get; set; }

        /// <summary>
        /// Leaves ItemData null, so OnAppearing returns before setting the title or loading
        /// anything.
        /// </summary>
        public SampleRequestDetails() {
            InitializeComponent();
            lstSampleProducts.SelectionChanged += LstSampleProducts_SelectionChanged;
        }


        public SampleRequestDetails(InvestingSamplesModel ItemData) {
            this.ItemData = ItemData;
            InitializeComponent();
            lstSampleProducts.SelectionChanged += LstSampleProducts_SelectionChanged;

        }

        protected async override void OnAppearing() {
            base.OnAppearing();

            if(ItemData == null) {
                return;
            }
            Title = ItemData.SampleCode;

            var activity = await Loader.Show( MultiLanguage.Translate("Loading"));

            var res = await App.RestBridge.GetSampleDetails(new GetSampleDetailRequestArgs{
                SampleID = ItemData.ID
            });

            if (res.Success && res.ExpectedObject != null) {
                var data = ((InvestingSamplesModel)res.ExpectedObject);
                ItemData = data;
            }
            await activity.Cancel();

            await LoadData();

            NavStack.Clear(this, true);
        }

        async Task LoadData(){

            last = ItemData;

            lstSampleProducts.ItemsSource = ItemData.SampleProducts;
            lstSampleProducts.RefreshView();

            if(ItemData.SampleProducts != null){
                var sampleCount = ItemData.SampleProducts.Count;
                // Sizes the list to fit every row without inner scrolling, counting each row's
                // size plus its top and bottom spacing. For example, 3 rows of size 60 with
                // spacing 5 and 5 give 180 + 15 + 15 = 210.
                lstSampleProducts.HeightRequest = lstSampleProducts.ItemSize * sampleCount + lstSampleProducts.ItemSpacing.Bottom * sampleCount + lstSampleProducts.ItemSpacing.Top * sampleCount;
                lstSampleProducts.RefreshView();
            }

            lblRequestCode.Text = ItemData.SampleCode;
            lblOfferCode.Text = ItemData.OfferCode;
            lblRequestdate.Text = ItemData.RequestDate.ToString();

            pnlRequestDeails.IsVisible = true;

            lblRequestStatus.Text = ItemData.Status;

        }

        async void LstSampleProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            // Only the first added item is used, and its position in DataSource.Items picks the
            // row.
            var selectedIndex = lstSampleProducts.DataSource.Items.IndexOf(addedItems[0]);
            var item = (InvestingSampleProductsModel)lstSampleProducts.DataSource.Items[selectedIndex];
            // Only the ID is filled in before the model is handed to ProductViewSimple.
            ProductModel row = new ProductModel();
            row.ID = item.ActualProductID;
            await this.Navigation.PushAsync(new ProductViewSimple(row,false));
        }

        public async void btnCreateShipmentClicked(object sender, EventArgs e) {
            await this.Navigation.PushAsync(new SamplesNewShipment(ItemData));
        }

    }
}
