/*
 * Lets the user build a tender's product list from two sources: products tied to orders
 * (lstTenderProducts) and a full product catalogue (lstOtherProducts). Each constructor binds the
 * three list views to their view models and wires selection handlers. OnAppearing may load the
 * catalogue after the user confirms. The add buttons copy the picked items into
 * tenderSelectedProductsView.Items, skipping any already there, and RefreshTenderProducts then
 * updates which lists and labels are visible and whether Continue is enabled. btnCreateNowClicked
 * writes the selection and its order IDs onto tenderData and pushes AddTenderStep3 with it.
 */
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;
using Syncfusion.SfNumericTextBox.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tellenex.Xam.Core;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Grid = Xamarin.Forms.Grid;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        /// <summary>
        /// Backs lstTenderProducts; RefreshTenderProducts reads its item count to choose between
        /// that list and lblNoOrders.
        /// </summary>
        private AdminTenderProductsModelView orderProductsView = new AdminTenderProductsModelView(false);
        /// <summary>
        /// Backs lstOtherProducts; OnAppearing fills it through GetProductsAsync and DoSort reloads
        /// it with a sort parameter.
        /// </summary>
        private AdminTenderOtherProductsModelView otherProductsView = new AdminTenderOtherProductsModelView();
        /// <summary>
        /// Carried forward to AddTenderStep3 after btnCreateNowClicked sets its Products and
        /// CustomerOrders.
        /// </summary>
        private InvestingModel tenderData { get; set; }
        /// <summary>
        /// Set only when the constructor receives a non-null order; AddOrderProductsToTender reads
        /// its ProductList.
        /// </summary>
        private OrderModel OrderModel { get; set; }
        /// <summary>
        /// Kept from the TextChanged sender because FilterInName receives only the item and must
        /// read the current text from here.
        /// </summary>
        private SearchBar searchBar;
        /// <summary>
        /// Last chosen sort, passed into the popup and replaced through the popup's callback.
        /// </summary>
        private SortItem sortData { get; set; }
        private List<SortItem> sortList = new List<SortItem>();

        public AddTenderStep2()
        {
            // Assigned first so tenderData is never null when btnCreateNowClicked writes to it.
            tenderData = new InvestingModel { Name = "Not 1" };
            InitializeComponent();
            lstTenderProducts.BindingContext = orderProductsView;
            lstTenderProducts.SelectionChanged += LstTenderProducts_SelectionChanged;

            lstOtherProducts.BindingContext = otherProductsView;
            lstOtherProducts.SelectionChanged += LstOtherProducts_SelectionChanged;
            // Created before binding because RefreshTenderProducts, called at the end, reads
            // Items.Count.
            tenderSelectedProductsView.Items = new ObservableCollection<InvestingProductModel>();
            lstSelectedTenderProducts.BindingContext = tenderSelectedProductsView;
            lstSelectedTenderProducts.SelectionChanged += LstSelectedTenderProducts_SelectionChanged;

            // With nothing selected yet, this shows lblNoTenderProducts and disables Continue.
            RefreshTenderProducts();
        }

        public AddTenderStep2(InvestingModel TenderData, OrderModel OrderModel = null)
        {
            tenderData = TenderData;
            InitializeComponent();
            lstTenderProducts.BindingContext = orderProductsView;
            lstTenderProducts.SelectionChanged += LstTenderProducts_SelectionChanged;

            tenderSelectedProductsView.Items = new ObservableCollection<InvestingProductModel>();
            lstSelectedTenderProducts.BindingContext = tenderSelectedProductsView;
            lstSelectedTenderProducts.SelectionChanged += LstSelectedTenderProducts_SelectionChanged;


            lstOtherProducts.BindingContext = otherProductsView;
            lstOtherProducts.SelectionChanged += LstOtherProducts_SelectionChanged;
            if (OrderModel != null)
            {
                this.OrderModel = OrderModel;
            }

            RefreshTenderProducts();
        }

        protected override async void OnAppearing()
        {

            base.OnAppearing();
            try
            {

                // Prompts only when the catalogue is empty or AppConstants.ReloadProducts is set;
                // if the user declines, the flag stays set and the prompt returns on the next
                // appearance.
                if (otherProductsView.Items.Count < 1 || AppConstants.ReloadProducts)
                {
                    var result = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, AppStrings.wantLoadOfAllProducts, AppStrings.Ok, MultiLanguage.Translate("Button.Cancel"));
                    if (result == true)
                    {
                        lstOtherProducts.IsBusy = true;
                        await otherProductsView.GetProductsAsync();
                        RefreshTenderProducts();
                        lstOtherProducts.IsBusy = false;
                        // Cleared only after a successful load; if GetProductsAsync throws,
                        // control jumps to the catch and the flag stays set.
                        AppConstants.ReloadProducts = false;
                    }

                }
            }
            catch (Exception e)
            {
                // Resets the busy indicator here because the reset after the load is skipped when
                // an exception is thrown.
                lstOtherProducts.IsBusy = false;
                await DisplayAlert(AppStrings.Error, e.Message, AppStrings.Ok);
            }
        }

        /// <summary>
        /// Matches each order product by ID to the instance in orderProductsView; SingleOrDefault
        /// throws if two items share that ID and yields null when none match, in which case the
        /// product is skipped.
        /// </summary>
        private void AddOrderProductsToTender()
        {
            foreach (var p in OrderModel.ProductList)
            {
                InvestingProductModel mappedModel = orderProductsView.Items.SingleOrDefault(x => x.ID == p.ID);

                if (mappedModel is not null)
                {
                    // An index below 0 means the product is not selected yet, so each product is
                    // added once and also marked as selected in lstTenderProducts.
                    var productInTenderList = tenderSelectedProductsView.Items.IndexOf(mappedModel);

                    if (productInTenderList < 0)
                    {
                        tenderSelectedProductsView.Items.Add(mappedModel);
                        lstTenderProducts.SelectedItems.Add(mappedModel);
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the filter and calling RefreshFilter on every text change re-runs FilterInName
        /// over all items.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            this.searchBar = sender as SearchBar;

            if (lstOtherProducts.DataSource != null)
            {
                lstOtherProducts.DataSource.Filter = FilterInName;
                lstOtherProducts.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Empty search keeps everything; otherwise an item passes if Name or OrderName contains
        /// the text, ignoring case, e.g. "ab" matches "CAB". Any exception, including one raised
        /// when the item is not a ProductModel, hides the item.
        /// </summary>
        private bool FilterInName(object obj)
        {
            try
            {
                if (this.searchBar == null || this.searchBar.Text == null)
                    return true;

                var p = obj as ProductModel;


                if (NullToString(p.Name).ToLower().Contains(this.searchBar.Text.ToLower()))
                {
                    return true;
                }

                if (NullToString(p.OrderName).ToLower().Contains(this.searchBar.Text.ToLower()))
                {
                    return true;
                }

                return false;
            }

            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Maps null to "" so the ToLower calls in FilterInName never receive null.
        /// </summary>
        private string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return "";
            }
            else
            {
                return Value;
            }
        }

        /// <summary>
        /// The add button stays enabled only while at least one item is selected.
        /// </summary>
        private void LstTenderProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (lstTenderProducts.SelectedItems.Count > 0)
            {
                btnAddToSelectedList.IsEnabled = true;
            }
            else
            {
                btnAddToSelectedList.IsEnabled = false;
            }
        }

        private void LstOtherProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (lstOtherProducts.SelectedItems.Count > 0)
            {
                btnAddToSelectedList2.IsEnabled = true;
            }
            else
            {
                btnAddToSelectedList2.IsEnabled = false;
            }
        }

        private void LstSelectedTenderProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Continue becomes enabled only when at least one product is in the selected list.
        /// </summary>
        private void RefreshTenderProducts()
        {
            lstSelectedTenderProducts.RefreshView();
            if (tenderSelectedProductsView.Items.Count > 0)
            {
                lblNoTenderProducts.IsVisible = false;
                lstSelectedTenderProducts.IsVisible = true;
                lstSelectedTenderProducts.RefreshView();
                btnContinue.IsEnabled = true;
            }
            else
            {

                lblNoTenderProducts.IsVisible = true;
                lstSelectedTenderProducts.IsVisible = false;
                btnContinue.IsEnabled = false;
            }

            if (orderProductsView.Items.Count > 0)
            {
                lblNoOrders.IsVisible = false;
                lstTenderProducts.IsVisible = true;
            }
            else
            {

                lblNoOrders.IsVisible = true;
                lstTenderProducts.IsVisible = false;
            }
        }

        private async void btnAddSelectedToList_Clicked(object sender, EventArgs e)
        {
            // Copies the selection into a new collection so the loop works on a fixed set of
            // items.
            ObservableCollection<object> items = new ObservableCollection<object>(lstTenderProducts.SelectedItems);

            if (tenderSelectedProductsView.Items == null)
            {
                tenderSelectedProductsView.Items = new ObservableCollection<InvestingProductModel>();
            }

            foreach (object obj in items)
            {
                // Looks each selected object up in DataSource.Items and casts the entry to
                // InvestingProductModel.
                int index = lstTenderProducts.DataSource.Items.IndexOf(obj);
                InvestingProductModel item = (InvestingProductModel)lstTenderProducts.DataSource.Items[index];

                var productInTenderList = tenderSelectedProductsView.Items.IndexOf(item);

                if (productInTenderList < 0)
                {
                    tenderSelectedProductsView.Items.Add(item);
                }
            }
            RefreshTenderProducts();
            // Switches tvTenderProducts to its first tab after the selection changes.
            this.tvTenderProducts.SelectedIndex = 0;
        }

        private async void btnAddSelectedToList2_Clicked(object sender, EventArgs e)
        {
            ObservableCollection<object> items = new ObservableCollection<object>(lstOtherProducts.SelectedItems);

            if (tenderSelectedProductsView.Items == null)
            {
                tenderSelectedProductsView.Items = new ObservableCollection<InvestingProductModel>();
            }

            foreach (object obj in items)
            {
                int index = lstOtherProducts.DataSource.Items.IndexOf(obj);
                InvestingProductModel item = (InvestingProductModel)lstOtherProducts.DataSource.Items[index];
                var productInTenderList = tenderSelectedProductsView.Items.IndexOf(item);

                if (productInTenderList < 0)
                {
                    // A catalogue product gets ItemCount 100 only when first added; a product
                    // already in the list keeps its count.
                    item.ItemCount = 100;
                    tenderSelectedProductsView.Items.Add(item);
                }
            }
            lstSelectedTenderProducts.RefreshView();
            RefreshTenderProducts();
            this.tvTenderProducts.SelectedIndex = 0;
        }

        private async void btnDeleteItemFromList(object sender, EventArgs e)
        {
            // The delete button's BindingContext is its row's product, which is then removed by
            // its position in the selected list.
            var item = (sender as Forms9Patch.Button).BindingContext as InvestingProductModel;
            var productInTenderList = tenderSelectedProductsView.Items.IndexOf(item);

            tenderSelectedProductsView.Items.RemoveAt(productInTenderList);

            await Toast.Show(item.OrderName + " removed from list! ", false);
            RefreshTenderProducts();
        }

        private async void btnCreateNowClicked(object sender, EventArgs e)
        {
            // Makes one OrderModel carrying only an ID for every entry in each product's OrderIDs;
            // products with null OrderIDs add none, and an ID listed under two products is added
            // twice.
            tenderData.Products = tenderSelectedProductsView.Items.ToList<InvestingProductModel>();
            tenderData.CustomerOrders = new List<OrderModel>();

            foreach (var prod in tenderData.Products)
            {
                if (prod.OrderIDs != null)
                {
                    foreach (var id in prod.OrderIDs)
                    {
                        tenderData.CustomerOrders.Add(new OrderModel { ID = id });
                    }
                }
            }

            // The second argument, false, pushes the next step without animation.
            await Navigation.PushAsync(new AddTenderStep3(tenderData), false);
        }

        private async void txtCount_ValueChanged(object sender, ValueEventArgs e)
        {
            // A value of 0 returns early and keeps the previous count. Any other value is parsed
            // as an int. A null value sets the count to Price cast to int, so a Price of 12.7
            // gives 12.
            ExtendedSfNumericTextBox box = sender as ExtendedSfNumericTextBox;
            InvestingProductModel item = box.BindingContext as InvestingProductModel;

            if (box.Value is not null)
            {
                if (decimal.Parse(box.Value.ToString()) == 0)
                {
                    return;
                }
                else
                    item.ItemCount = Int32.Parse(box.Value.ToString());
            }
            else
                item.ItemCount = (int)item.Price.Value;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so new placeholder objects are passed in.
            DoSort(new object(), new System.EventArgs());
        }

        private async void DoSort(object sender, System.EventArgs e)
        {
            // The popup calls this with the chosen SortItem, or with null to clear sorting. It
            // then starts Reload without awaiting it, and the empty handler discards any
            // exception.
            Action<object> action = (object obj) =>
            {
                if (obj == null)
                {
                    this.otherProductsView.AddSortParam(null);
                }
                else
                {
                    this.otherProductsView.AddSortParam((SortItem)obj);
                }

                this.otherProductsView
                    .Reload()
                    .SafeFireAndForget(exception: x => { });
            };

#pragma warning disable CS0618 // Type or member is obsolete
            // The last callback stores the chosen sort so the popup opens with it next time.
            await this.sortList.ShowSortPopUp(this.sortData, action, sortData =>
            {
                this.sortData = sortData;
            });
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
