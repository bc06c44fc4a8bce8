/*
 * Lets a reseller browse the product catalog, filter it by part type, brand, model, sub-model,
 * color and quality, and add selected products to the cart. Each filter list gets an "Any" entry
 * with ID 0. Choosing an entry passes the field name and ID to BuildFilters, which edits
 * lstFilters. productsView then applies that list, either at once when chkInstant is on or when
 * Done is pressed. The product grid's selection and the per-item count entries drive the running
 * total, and AddItemsToCart_Clicked sends the selected items to App.RestBridge. OnAppearing must
 * run before any filter handler, because it fills the lists and creates the "Any" entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;

using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;

using LanneVan.Views;
using LanneVan.Pages.Common.Cart;
using Syncfusion.SfPicker.XForms;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Reseller.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerView_Products : ContentView
    {
        
        /// <summary>
        /// Products view model and binding context of the page; it is given lstFilters and reloaded
        /// through ApplyFilters whenever filters change.
        /// </summary>
        CustomerProductsModelView productsView;

        /// <summary>
        /// Set at the end of the first OnAppearing so the data loads and handler subscriptions
        /// happen once per view instance.
        /// </summary>
        bool itemsLoaded;

        /// <summary>
        /// Two-column grid layout built in the constructor; btnSwitchViewClicked flips isGridView
        /// but does not assign a layout.
        /// </summary>
        GridLayout gridLayout;

        LinearLayout linLayout;

        /// <summary>
        /// Active filters, at most one entry per field name, keyed by FieldName with the selected
        /// ID stored as a string.
        /// </summary>
        List<CustomerProductsFilter> lstFilters = new List<CustomerProductsFilter>();

        /// <summary>
        /// The "Any" entries are created in OnAppearing with ID 0; BuildFilters treats 0 as "remove
        /// this filter", and ResetFilter reselects them.
        /// </summary>
        PartTypeModel onPartAny;

        BrandModel onBrandAny;

        ModelModel onModelAny;

        SubModelModel onSubModelAny;

        ColorModel onColorAny;

        QualityTypeModel onQualityAny;

        PartTypesModelView partsView;

        BrandsModelView brandsView;

        ModelsModelView modelsView;

        Products_SubModelsView subModelsView;

        ProductQualityModelsView qualityView;

        ColorModelsView colorView;

        bool isGridView;


        /// <summary>
        /// Hooks the tab-switch taps and the instant-filter toggle, creates the view models, and
        /// binds the page to productsView; no data is fetched until OnAppearing.
        /// </summary>
        public ResellerView_Products()
        {
            InitializeComponent();
            HookHandles();

            gridLayout = new GridLayout();
            gridLayout.SpanCount = 2;

            linLayout = new LinearLayout();

            productsView = new CustomerProductsModelView();
            productsView.CustomerID = App.AccountID;
            productsView.Filters = lstFilters;
            // productsView gets the same lstFilters instance that BuildFilters and ResetFilter
            // edit before each ApplyFilters call.
            productsView.IsFilterApplied = true;
            
            partsView = new PartTypesModelView(false);
            
            brandsView = new BrandsModelView(false);
            modelsView = new ModelsModelView(false);
            subModelsView = new Products_SubModelsView(false);
            qualityView = new ProductQualityModelsView(false);
            colorView = new ColorModelsView(false);
            
            BindingContext = productsView;

            productsView.OnItemsLoaded += ViewModel_OnItemsLoaded;


            // On iOS the products tab view is given zero margin on every side.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                tvProducts.Margin = new Thickness(0, 0, 0, 0);
            }

        }

        /// <summary>
        /// Expected to be called by the hosting page each time it appears; after the first
        /// successful run the itemsLoaded guard makes it do nothing.
        /// </summary>
        public async Task OnAppearing()
        {

            if (!itemsLoaded)
            {
                // The loads run one after another and all finish before any "Any" entry is
                // inserted, so index 0 of each list is always the "Any" entry and not a loaded
                // item.
                await productsView.RefreshData();
                await partsView.RefreshData();
                await brandsView.RefreshData();
                await modelsView.RefreshData();
                await subModelsView.RefreshData();
                await qualityView.RefreshData();
                await colorView.RefreshData();


                // Part Types
                onPartAny = new PartTypeModel { ID = 0, Name = "Any" };
                partsView.Items.Insert(0, onPartAny);
                lstPartTypes.ItemsSource = partsView.Items;
                lstPartTypes.SelectionChanged += lstPartTypes_OnSelectionChanged;
                lstPartTypes.SelectedItem = onPartAny;

                // Brands
                onBrandAny = new BrandModel { ID = 0, Name = "Any" };
                brandsView.Items.Insert(0, onBrandAny);
                lstBrands.ItemsSource = brandsView.Items;
                lstBrands.SelectedItem = onBrandAny;
                lstBrands.SelectionChanged += lstBrandsTypes_OnSelectionChanged;

                // Models
                onModelAny = new ModelModel { ID = 0, Name = "Any" };
                modelsView.Items.Insert(0, onModelAny);
                lstModels.ItemsSource = modelsView.Items;
                lstModels.SelectedItem = onModelAny;
                lstModels.SelectionChanged += LstModels_SelectionChanged;


                onSubModelAny = new SubModelModel { ID = 0, Name = "Any" };
                subModelsView.Items.Insert(0, onSubModelAny);
                lstSubmodels.ItemsSource = subModelsView.Items;
                lstSubmodels.SelectedItem = onSubModelAny;
                lstSubmodels.SelectionChanged += LstSubmodels_SelectionChanged;


                onColorAny = new ColorModel { ID = 0, Name = "Any" };
                colorView.Items.Insert(0, onColorAny);
                lstColor.ItemsSource = colorView.Items;
                lstColor.SelectedItem = onColorAny;
                lstColor.SelectionChanged += LstColor_SelectionChanged;

                onQualityAny = new QualityTypeModel { ID = 0, Name = "Any" };
                qualityView.Items.Insert(0, onQualityAny);
                lstQuality.ItemsSource = qualityView.Items;
                lstQuality.SelectedItem = onQualityAny;
                lstQuality.SelectionChanged += LstQuality_SelectionChanged;




                // The grid selection handlers are attached only after the first load, so the count
                // and total labels track selections from then on.
                itemsLoaded = true;

                lstItemsGrid.SelectionChanged += LstItemsGrid_SelectionChanged;
                lstItemsGrid.SelectionChanging += LstItemsGrid_SelectionChanging;

            }

        }

        async void LstItemsGrid_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Shows how many products are currently selected in the grid, then recomputes the
            // total from those same selected items.
            lblItemsCount2.Text = lstItemsGrid.SelectedItems.Count.ToString();

   


            RecalculateTotal();


        }

        void LstItemsGrid_SelectionChanging(object sender, Syncfusion.ListView.XForms.ItemSelectionChangingEventArgs e)
        {
        }


        /// <summary>
        /// Handles edits in a product's quantity entry. Empty text sets RCartCount to 0. Text that
        /// is not an integer, or is 0, returns early and leaves the previous count and the total
        /// unchanged. For example "3" sets the count to 3, while "abc" or "0" keeps whatever was
        /// there before.
        /// </summary>
        async void txtCountChanged(object sender, EventArgs e)
        {
            Tellenex.Xam.Controls.ExtendedEntry txt = sender as Tellenex.Xam.Controls.ExtendedEntry;
            ProductModel item = txt.BindingContext as ProductModel;

            if (!string.IsNullOrEmpty(txt.Text))
            {
                int count;
                if (!int.TryParse(txt.Text, out count) || count == 0)
                {
                    return;
                }
                item.RCartCount = count;
            }
            else {
                item.RCartCount = 0;
            }

            RecalculateTotal();
        }

        /// <summary>
        /// Sums Price × RCartCount over the selected grid items only, so unselected items with
        /// counts do not count. For example, 2.25 × 3 plus 4 × 1 is 10.75, shown as "US $11"
        /// because the format has no decimal places. A selected item whose count is 0 adds nothing.
        /// </summary>
        void RecalculateTotal()
        {
            decimal total = 0;
            foreach (ProductModel itm in lstItemsGrid.SelectedItems)
            {
                total += (decimal)itm.Price * (decimal)itm.RCartCount;
            }
            lblTotalAmount.Text = String.Format("US ${0:0}", total);

        }

        void chkSelection_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
           
        }

        void chkSelection2_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
        }


        void txtCount_Focused(object sender, FocusEventArgs e)
        {
        }


        /// <summary>
        /// Opens the product detail page for the product bound to the tapped info button's row.
        /// </summary>
        async void onBtnInfoClicked(object sender, System.EventArgs e)
        {
            Forms9Patch.Button btn = (sender as Forms9Patch.Button);

            ProductModel prod = btn.BindingContext as ProductModel;

            await Navigation.PushAsync(new Pages.Common.Products.ProductView(prod), true);
        
        
        }
        /// <summary>
        /// Sends every selected product to the cart in one request, then reports the result.
        /// Nothing is sent when no product is selected.
        /// </summary>
        async void AddItemsToCart_Clicked(object Sender, EventArgs e)
        {

            if (lstItemsGrid.SelectedItems.Count == 0)
            {
                return;
            }

            var activity = await Loader.Show("Loading...");

            var List = new AddItemsToCartRequrestArgs();

            List.CustomerID = App.AccountID;

            List.CartItems = new List<OrderDetailModel>();

			foreach (ProductModel itm in lstItemsGrid.SelectedItems)
            {

				OrderDetailModel cart = new OrderDetailModel();
				cart.ProductID = itm.ID;
                // A product whose count was never set or was cleared uses its MinOrder instead.
                // For example, RCartCount 0 with MinOrder 5 orders 5, while RCartCount 2 orders 2.
                if (itm.RCartCount > 0)
                {
                    cart.OrderCount = itm.RCartCount;
                }
                else
                {
                    cart.OrderCount = itm.MinOrder;
                }

                List.CartItems.Add(cart);
      
            }

            var res = await App.RestBridge.AddItemsToCart(List);
            // The loader is closed before the result is checked, so it disappears on failure as
            // well; a failed request shows no message here.
            await activity.Cancel();

            if (res.Success)
            {
                OrderModel ord = (OrderModel)res.ExpectedObject;

                // The alert uses two different numbers: the order detail lines in the returned
                // order, which is the whole cart, and the number of products selected on this
                // page.
                int iCount = ord.OrderDetail.Count();


                if (await DisplayAlert.Show(lstItemsGrid.SelectedItems.Count.ToString() + " items Added to Cart",
                    "You have " + iCount.ToString() + " items in your Cart. Now you can go to cart and change item quantities.",
                    "GO TO CART", "CONTINUE SHOPPING"))
                {
                    // The alert returns true for "GO TO CART", which opens the cart page. The
                    // stored cart count and the "cart_update" message are sent whichever button
                    // was chosen.
                    btnGotoCartClicked(new object(), new EventArgs());
                }
                App.LoggedUser.CartItemsCount = iCount;
                MessagingCenter.Send<Page>(App.Main, "cart_update");

            }
        }

        /// <summary>
        /// Raised by productsView after loading; updates the header with the loaded product count.
        /// </summary>
        void ViewModel_OnItemsLoaded()
        {

            lblItemsCount.Text = productsView.Products.Count.ToString() + " Items";


        }

        /// <summary>
        /// Each filter label opens the tvFilters tab at the index of its list (1 for part types
        /// through 6 for quality); index 0 is the filter summary tab the selection handlers return
        /// to.
        /// </summary>
        void HookHandles()
        {

            this.lbtnPartTypes.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 1;

                })
            });


            this.lbtnBrands.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 2;

                })
            });

            this.lbtnModels.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 3;

                })
            });

            this.lbtnSubModels.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 4;

                })
            });

            this.lbtnColors.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 5;

                })
            });

            this.lbtnQuality.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    tvFilters.SelectedIndex = 6;

                })
            });

            // The toggle starts from the saved setting, and the handler is attached afterwards, so
            // this first assignment is not written back.
            chkInstant.IsToggled = Settings.CustomerProductsPageInstantFilters;
            chkInstant.Toggled += ChkInstant_Toggled;

        }

        void ChkInstant_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            Settings.CustomerProductsPageInstantFilters = chkInstant.IsToggled;
        }

        /// <summary>
        /// Holds the last search bar that raised OnFilterTextChanged; filterInName reads its text
        /// for every item.
        /// </summary>
        SearchBar searchBar;
        /// <summary>
        /// Installs filterInName as the grid's data source filter and refreshes it. Nothing happens
        /// while the grid has no data source.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
           
            searchBar = sender as SearchBar;
            if (lstItemsGrid.DataSource != null)
            {
                lstItemsGrid.DataSource.Filter = filterInName;
                lstItemsGrid.DataSource.RefreshFilter();

            }
           
        }
        /// <summary>
        /// Keeps an item when its Name or OrderName contains the search text, ignoring case; with
        /// no search bar or null text all items are kept. Empty text also keeps every item, because
        /// every string contains "". An item that is not a ProductModel makes data null, and the
        /// exception from data.Name is caught, so the item is hidden.
        /// </summary>
        bool filterInName(object obj)
        {
            try
            {

                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                var data = obj as ProductModel;

                if (NullToString(data.Name).ToLower().Contains(searchBar.Text.ToLower()) ||
                    NullToString(data.OrderName).ToLower().Contains(searchBar.Text.ToLower()))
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
        /// Turns null into "" so the ToLower and Contains calls in filterInName cannot throw on a
        /// missing name.
        /// </summary>
        string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return "";
            }
            else {
                return Value;
            }

        }

        /// <summary>
        /// tvProducts index 1 is the filter panel; index 0 is the product list.
        /// </summary>
        void btnOpenFilterClicked(object sender, System.EventArgs e)
        {

            tvProducts.SelectedIndex = 1;
           

        }

        void btnSwitchViewClicked(object sender, System.EventArgs e)
        {
            isGridView = !isGridView;
        }

        /// <summary>
        /// Shows each color picker entry as a plain label holding the color's name.
        /// </summary>
        void ColorPicker_OnPickerItemLoaded(object sender, PickerViewEventArgs e)
        {
            var colorItem = e.Item as ColorModel;

            var lbl = new Label { Text = colorItem.Name };

            e.View = lbl;


        }

        /// <summary>
        /// Uses the first added item from the event, finds its position in the list's data source,
        /// and passes its ID to BuildFilters under "PartTypeID". Picking "Any" (ID 0) removes that
        /// filter. The brand, model, sub-model, color and quality handlers below work the same way
        /// with their own field names.
        /// </summary>
        async void lstPartTypes_OnSelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            var index = lstPartTypes.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (PartTypeModel)lstPartTypes.DataSource.Items[index];

                lbtnPartTypes.Text = selectedItem.Name;
                await BuildFilters("PartTypeID", selectedItem.ID);
            }
            // Returns to the filter summary tab, whether or not the chosen item was found.
            tvFilters.SelectedIndex = 0;

        }
        async void lstBrandsTypes_OnSelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            var index = lstBrands.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (BrandModel)lstBrands.DataSource.Items[index];

                lbtnBrands.Text = selectedItem.Name;

                await BuildFilters("BrandID", selectedItem.ID);

            }
            tvFilters.SelectedIndex = 0;

        }

        async void LstModels_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            var index = lstModels.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (ModelModel)lstModels.DataSource.Items[index];

                lbtnModels.Text = selectedItem.Name;
                await BuildFilters("ModelID", selectedItem.ID);
            }
            tvFilters.SelectedIndex = 0;

        }

        async void LstSubmodels_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            var index = lstSubmodels.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (SubModelModel)lstSubmodels.DataSource.Items[index];

                lbtnSubModels.Text = selectedItem.Name;
                await BuildFilters("SubModelID", selectedItem.ID);
            }
            tvFilters.SelectedIndex = 0;

        }

        async void LstColor_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            var index = lstColor.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (ColorModel)lstColor.DataSource.Items[index];

                lbtnColors.Text = selectedItem.Name;
                await BuildFilters("ColorID", selectedItem.ID);
            }
            tvFilters.SelectedIndex = 0;

        }

        async void LstQuality_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var selection = e.AddedItems;

            
            var index = lstQuality.DataSource.Items.IndexOf(selection[0]);

            if (index >= 0)
            {
                var selectedItem = (QualityTypeModel)lstQuality.DataSource.Items[index];

                lbtnQuality.Text = selectedItem.Name;
                await BuildFilters("QualityID", selectedItem.ID);
            }
            tvProducts.SelectedIndex = 0;

        }


        /// <summary>
        /// Updates lstFilters for one field. An existing entry is removed when Value is 0 and
        /// overwritten otherwise. A missing entry is added only when Value is positive. For
        /// example, BrandID 5 adds {BrandID, "5"}, BrandID 7 then replaces the value, and BrandID 0
        /// removes the entry. When instant filtering is on, the products are then requeried and the
        /// grid is rebound to ProductsMore; otherwise the change waits for btnDoneFilterClicked.
        /// </summary>
        async System.Threading.Tasks.Task BuildFilters(string FieldName, int Value)
        {
            var activity = await Loader.Show("Loading...");

            // Find returns null when no entry matches, and IndexOf(null) then gives -1, which
            // selects the add branch.
            int index = lstFilters.IndexOf(lstFilters.Find(x => x.FieldName == FieldName));

            if(index > -1)
            {
                if(Value == 0)
                {
                    lstFilters.RemoveAt(index);
                }
                else {
                    lstFilters[index].Value = Value.ToString();
                }

            }
            else {
                
                if(Value > 0)
                {
                    CustomerProductsFilter filt = new CustomerProductsFilter();
                    filt.FieldName = FieldName;
                    filt.Value = Value.ToString();
                    lstFilters.Add(filt);
                }

            }

            if (chkInstant.IsToggled)
            {
                await productsView.ApplyFilters(false);

                lstItemsGrid.ItemsSource = productsView.ProductsMore;
                lstItemsGrid.RefreshView();

            }

            await activity.Cancel();
        }


        /// <summary>
        /// Returns every filter list to its "Any" entry, clears lstFilters, reloads the products
        /// unfiltered and shows the product list again.
        /// </summary>
        async System.Threading.Tasks.Task ResetFilter()
        {

            var activity = await Loader.Show("Loading...");

            // Instant filtering is switched off while the lists are reset, so any BuildFilters
            // call raised by these selection changes only edits lstFilters and does not query.
            chkInstant.IsToggled = false;

            lstPartTypes.SelectedItem = onPartAny;
            lstBrands.SelectedItem = onBrandAny;
            lstModels.SelectedItem = onModelAny;
            lstSubmodels.SelectedItem = onSubModelAny;
            lstColor.SelectedItem = onColorAny;
            lstQuality.SelectedItem = onQualityAny;

            lbtnPartTypes.Text = lbtnBrands.Text = lbtnModels.Text = lbtnSubModels.Text = lbtnColors.Text = lbtnQuality.Text = "Any";

            chkInstant.IsToggled = Settings.CustomerProductsPageInstantFilters;

            // The list is cleared after the reselections, so nothing those selections added
            // remains when ApplyFilters runs.
            lstFilters.Clear();

            await productsView.ApplyFilters(false);

            lstItemsGrid.RefreshView();

            tvProducts.SelectedIndex = 0;
            await activity.Cancel();
        }

        void btnBackOnFilterClicked(object sender, System.EventArgs e)
        {
            tvProducts.SelectedIndex = 0;
        }

        async void btnResetFilterClicked(object sender, System.EventArgs e)
        {
            await ResetFilter();

            tvProducts.SelectedIndex = 0;
        }

        /// <summary>
        /// With instant filtering on, each selection has already applied its filter, so Done only
        /// returns to the summary tab. With it off, this is where the accumulated lstFilters are
        /// applied.
        /// </summary>
        async void btnDoneFilterClicked(object sender, System.EventArgs e)
        {

            tvFilters.SelectedIndex = 0;

            if (!chkInstant.IsToggled)
            {
                var activity = await Loader.Show("Loading...");

                await productsView.ApplyFilters(false);

                await activity.Cancel();
            }

        }

        async void btnGotoCartClicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new Pages.Common.Cart.CartPage(), true);
        }

        

        /// <summary>
        /// Routes to the same handler as the filter-panel button, so both open tvProducts index 1.
        /// </summary>
        void btnFilter_Clicked(object sender, System.EventArgs e)
        {
            btnOpenFilterClicked(new object(), new EventArgs());
        }

        void btnSort_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
