/*
 * Shows a customer's products in a Syncfusion list that can switch between a two-column grid and a
 * single-column list, with name search, sorting and filters. The constructor creates the view
 * model and gives it the logged-in account ID. The first OnAppearing call picks the initial sort,
 * loads the data and only then sets the view model as the binding context. Sort changes and filter
 * messages both go through ApplyFilters, which copies the current sort and the shared
 * Statics.ProductFilters into the view model and shows either the list or an empty-result label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Products : ContentView
    {
        LanneVan.Views.CustomerProductsModelView productsView;
        /// <summary>
        /// The sort item currently chosen. It stays null until a default sort is found or the user
        /// picks one, and it is passed back to the sort dialog so the dialog keeps that choice.
        /// </summary>
        SortItem sortData { get; set; }
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// The request form of sortData. ApplyFilters reassigns it to productsView.SortData on
        /// every run, so it must be updated before ApplyFilters is called.
        /// </summary>
        SortRequest sortModel = new SortRequest();
        bool isGridView = true;
        /// <summary>
        /// Both layouts are built once in the constructor and reused on every toggle.
        /// </summary>
        GridLayout gridLayout;
        LinearLayout linLayout;
        /// <summary>
        /// Ensures OnAppearing loads the data and attaches the selection handler only once.
        /// </summary>
        bool itemsLoaded = false;
        /// <summary>
        /// The last search bar that raised a text change, which filterInName reads.
        /// </summary>
        SearchBar searchBar;


        public CustomerView_Products()
        {
            InitializeComponent();

            gridLayout = new GridLayout();
            gridLayout.SpanCount = 2;
            linLayout = new LinearLayout();

            productsView = new LanneVan.Views.CustomerProductsModelView();

            // With no logged user, CustomerID keeps the view model's own default.
            if (App.LoggedUser != null)
                productsView.CustomerID = App.LoggedUser.AccountID;

            // The sender and arguments passed here are placeholders, because btnSwitchViewClicked
            // ignores both.
            this.btnViewSwitcher.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => btnSwitchViewClicked(new object(), new EventArgs()))});


            // Unsubscribing first keeps this instance from registering the same message twice.
            // Both handlers ignore the message payload and re-read Statics.ProductFilters in
            // ApplyFilters.
            MessagingCenter.Unsubscribe<Page, List<LanneVan.Models.Request.CustomerProductsFilter>>(this, "customer_home_filter");
            MessagingCenter.Subscribe<Page, List<LanneVan.Models.Request.CustomerProductsFilter>>(this, "customer_home_filter", (sender, values) =>
            {
                ApplyFilters();
            });


            MessagingCenter.Unsubscribe<Page>(this, "productfilter_update");
            MessagingCenter.Subscribe<Page>(this, "productfilter_update", async (sender) =>
            {
                await ApplyFilters();
            });
        }

        public async Task OnAppearing()
        {
            // Later calls do nothing, so the loaded list and sort are kept when the view appears
            // again.
            if(!itemsLoaded)
            {

                lstItemsGrid.IsVisible = true;
                InitListTemplate();

                sortList = Utils.GetSortableFields(typeof(Models.ProductModel));

                // A sort chosen earlier is reused. Otherwise the first IsDefault field is used. If
                // no field is marked default, sortModel stays an empty SortRequest and the button
                // text is left unchanged.
                if (sortData != null) //daha önce sort yapıldıysa..
                {
                    sortModel = new SortRequest
                    {
                        ID = sortData.ID,
                        FieldName = sortData.FieldName,
                        IsDescending = sortData.IsDescending,
                    };
                    productsView.SortData = sortModel;
                    btnSort.Text = sortData.LocalizedText;
                }
                else //ilk aşamada kullanıcının belirlediği default sort varsa onu uygular.
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            sortModel = new SortRequest
                            {
                                ID = item.ID,
                                FieldName = item.FieldName,
                                IsDescending = item.IsDescending,
                            };
                            productsView.SortData = sortModel;
                            sortData = item;
                            btnSort.Text = sortData.LocalizedText;
                            break;
                        }
                    }
                }
                // The sort is set before the fetch, so the first load already comes back sorted.
                await productsView.RefreshData();

                BindingContext = productsView;
                
                itemsLoaded = true;

                lstItemsGrid.SelectionChanged += LstItemsGrid_SelectionChanged;
            }
           
        }

        private async void LstItemsGrid_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            // Events with no added item, such as a pure deselection, are ignored.
            if (addedItems.Count == 0)
                return;
            // The index is looked up in the data source's current items. A result of -1 skips
            // navigation.
            int _index = lstItemsGrid.DataSource.Items.IndexOf(addedItems[0]);

            if(_index >= 0)
            {
                LanneVan.Models.ProductModel _obj = (LanneVan.Models.ProductModel)lstItemsGrid.DataSource.Items[_index];
                await Navigation.PushAsync(new Common.Products.ProductView(_obj));
            }

            // Clearing the selection lets the same product be tapped again.
            lstItemsGrid.SelectedItem = null;
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            if (lstItemsGrid.DataSource != null)
            {
                // The predicate is assigned again and RefreshFilter runs it against the new text.
                // Nothing happens before the data source exists.
                lstItemsGrid.DataSource.Filter = filterInName;
                lstItemsGrid.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Keeps every item when there is no search text. Otherwise it does a case-insensitive
        /// substring match on the name, so "milk" matches "Skimmed Milk". A null name counts as "".
        /// Any exception, such as an item that is not a ProductModel, hides the item.
        /// </summary>
        bool filterInName(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                var model = obj as Models.ProductModel;

                if (this.NullToString(model.Name).ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }

                return false;
            }
            catch { return false;  }
        }

        string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
                return "";
            return Value;
        }

        async Task ApplyFilters()
        {
            // This loader is closed at the end through the returned handle.
            var activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

            productsView.SortData = sortModel;
            productsView.variableFilters = Statics.ProductFilters;
            productsView.IsFilterApplied = true;
            await productsView.ApplyFilters(false);

            // When no products match, the empty-filter label replaces the list.
            if (productsView.Products.Count == 0)
            {
                lblEmptyFilter.IsVisible = true;
                lstItemsGrid.IsVisible = false;
            }
            else
            {
                lblEmptyFilter.IsVisible = false;
                lstItemsGrid.IsVisible = true;
            }


            await activity.Cancel();
        }

        void btnSwitchViewClicked(object sender, EventArgs e)
        {
            isGridView = !isGridView;
            InitListTemplate();
        }

        /// <summary>
        /// Grid mode uses 300-high items and list mode uses 100-high items. If anything throws, the
        /// list is made visible and the method runs once more with Once set. A second failure is
        /// swallowed.
        /// </summary>
        void InitListTemplate(bool Once = false)
        {
            try
            {
                App.IsGridView = isGridView;

                if (isGridView == false)
                {
                    lstItemsGrid.LayoutManager = linLayout;
                    lstItemsGrid.ItemSize = 100;
                    lstItemsGrid.RefreshView();
                }
                else
                {
                    lstItemsGrid.LayoutManager = gridLayout;
                    lstItemsGrid.ItemSize = 300;
                    lstItemsGrid.RefreshView();
                }

                // The button icon shows the mode the user would switch to, so grid mode shows the
                // list icon.
                if (isGridView)
                {
                    btnViewSwitcher.Source = ImageExtension.FromResource("LanneVan.Resources.Images.list_view");
                    lstItemsGrid.LayoutManager = gridLayout;

                }
                else
                {
                    btnViewSwitcher.Source = ImageExtension.FromResource("LanneVan.Resources.Images.grid_view");
                    lstItemsGrid.LayoutManager = linLayout;
                }

            }
            catch
            {
                if (Once == false)
                {
                    lstItemsGrid.IsVisible = true;
                    InitListTemplate(true);
                }
            }


        }

        async void btnGotoCartClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Common.Cart.CartPage(), true);
        }

        async void btnFilter_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new Pages.Management.Products.ProductFilterBuilder());
        }

        void btnSort_Clicked(object sender, System.EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, System.EventArgs e)
        {
            // A null result means the dialog was cancelled, and the sort is left as it was.
            var resPopUpEdit = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            if (resPopUpEdit != null)
            {
                // ApplyFilters opens and closes its own loader while this one is showing.
                await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");

                sortData = resPopUpEdit;
                btnSort.Text = sortData.LocalizedText;
                // Rebuilt before ApplyFilters, because ApplyFilters copies sortModel into the view
                // model.
                sortModel = new SortRequest
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending,
                };

                await ApplyFilters();

                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }

        }
    }

}
