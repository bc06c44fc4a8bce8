/*
 * Shows the logged-in company's supplier products in a Syncfusion list view, with a name search, a
 * sort picker and an options sheet for each item. On its first appearance the page loads data
 * through the model view behind a loading dialog, binds the items and switches between the empty
 * label and the list. It then applies the retained sort, or else the first default sortable field
 * of ProductModel. The search bar, the chosen sort and the sort list are kept in fields so the
 * filter predicate and the sort dialog can read them later.
 */
using System;
using Xamarin.Forms;
using LanneVan.Models;
using LanneVan.CustomControls;
using System.Collections.Generic;
using Tellenex.Xam.Dialogs;
using Syncfusion.DataSource;

namespace LanneVan.Pages.Supplier.Products
{
    /// <summary>
    /// Class for SupplierProductList
    /// </summary>
    public partial class SupplierProductList : ContentPage
    {
        /// <summary>
        /// Model view get/set
        /// </summary>
        public Views.SupplierProductsModelView supplierProductsView { get; set; }
        /// <summary>
        /// Guards OnAppearing so data loads only once, not each time the page reappears after a
        /// pushed page is popped.
        /// </summary>
        bool blnIsLoaded; /*! If true, all info is loaded*/
        SearchBar searchBar;/*! The search bar*/
        /// <summary>
        /// Once set, loadDetails reapplies this choice instead of the default field.
        /// </summary>
        SortItem sortData { get; set; }/*! The selected sort item*/
        List<SortItem> sortList = new List<SortItem>(); /*! The list of sort items*/

        /// <summary>
        /// Constructor for SupplierProductList
        /// </summary>
        public SupplierProductList()
        {
            InitializeComponent();
            supplierProductsView = new Views.SupplierProductsModelView(App.LoggedUser.CompanyID, false);
            lstProducts.SelectionChanged += LstProducts_SelectionChanged;
        }
        
        /// <summary>
        /// Event loading the page
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!blnIsLoaded)
            {
                await loadDetails();
                // Set only after the await completes, so a load that throws leaves the flag false.
                blnIsLoaded = true;
            }
        }

        /// <summary>
        /// Loads the page
        /// </summary>
        async System.Threading.Tasks.Task loadDetails()
        {
            Tellenex.Xam.Dialogs.Pages.LoadingDialogPage loadingDialogPage = await Tellenex.Xam.Dialogs.Loader.Show("Loading...");
            // Reassigns the supplier id before refreshing, even though the constructor already
            // passed it.
            supplierProductsView.SupplierID = LanneVan.App.LoggedUser.CompanyID;
            await supplierProductsView.RefreshData();

            // The items are bound before the sort descriptors are set, because those descriptors
            // act on the list's DataSource.
            lstProducts.ItemsSource = supplierProductsView.Items;
            if (supplierProductsView.Items.Count > 0)
            {
                lblNoProducts.IsVisible = false;
                pnlProducts.IsVisible = true;
            }
            else
            {
                lblNoProducts.IsVisible = true;
                pnlProducts.IsVisible = false;
            }

            // The loading dialog closes before sorting; the sort work that follows runs without
            // it.
            await loadingDialogPage.Cancel();

            // Rebuilt on each load; DoSort offers this list in its dialog.
            sortList = Utils.GetSortableFields(typeof(ProductModel));
            if (sortData != null)
            {
                lstProducts.DataSource.SortDescriptors.Clear();
                ListSortDirection t = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    t = ListSortDirection.Descending;
                lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = t });
            }
            else
            {
                // Takes the first item flagged IsDefault and stores it as sortData so the sort
                // dialog preselects it; if no item is flagged, no descriptor is added and the list
                // keeps its source order.
                foreach (SortItem item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstProducts.DataSource.SortDescriptors.Clear();
                        lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }
            }
            lstProducts.RefreshView();
        }

        /// <summary>
        /// What happens if a product is selected
        /// </summary>
        async void LstProducts_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var selection = e.AddedItems;
            if (selection.Count > 0)
            {
                // An index of -1, when the item is not found in DataSource.Items, skips the
                // options sheet.
                int index = lstProducts.DataSource.Items.IndexOf(selection[0]);
                if (index >= 0)
                {
                    ProductModel prod = (ProductModel)lstProducts.DataSource.Items[index];

                    // Cancel or dismissal returns a value that matches no case, so nothing
                    // happens.
                    string action = await DisplayActionSheet("Options", "Cancel", null, "View Details");
                    switch (action)
                    {
                        case "View Details":
                            await Navigation.PushAsync(new Common.Products.ProductViewSimple(prod, false));
                            break;
                    }
                }
            }
            // Clearing the selection lets the same product be tapped again; any change event with
            // no added items is ignored by the Count check.
            lstProducts.SelectedItems.Clear();
        }

        /// <summary>
        /// Called if user types to search bar
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored so filterInName can read the current text.
            searchBar = sender as SearchBar;
            if (lstProducts.DataSource != null)
            {
                // The filter is reassigned on each keystroke, and RefreshFilter evaluates it again
                // over every item.
                lstProducts.DataSource.Filter = filterInName;
                lstProducts.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Filter products by name
        /// </summary>
        bool filterInName(object obj)
        {
            try
            {
                // A missing search bar or null text keeps every item; empty text also keeps all,
                // since Contains("") is true.
                if (searchBar == null || searchBar.Text == null)
                    return true;

                var cause = obj as ProductModel;
                // Case-insensitive substring match on Name or OrderName, e.g. the text "bolt"
                // keeps a product named "Hex Bolt"; an object that is not a ProductModel throws
                // and is excluded by the catch.
                if (NullToString(cause.Name).ToLower().Contains(searchBar.Text.ToLower()) || NullToString(cause.OrderName).ToLower().Contains(searchBar.Text.ToLower()))
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Maps null or empty to "", so the ToLower calls in filterInName cannot fail on a missing
        /// name.
        /// </summary>
        string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
                return "";
            else
                return Value;
        }

        #region Sort
        /// <summary>
        /// Occurs when the user presses the sort button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSort_Clicked(object sender, EventArgs e)
        {
            // Placeholder arguments are passed; DoSort never reads them.
            DoSort(new object(), new EventArgs());
        }
        
        /// <summary>
        /// Occurs when the end user taps the sort button
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event args</param>
        async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is passed so the dialog can show it as selected; a null result
            // leaves the sort and icon unchanged.
            SortItem t = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (t != null)
            {
                Tellenex.Xam.Dialogs.Pages.LoadingDialogPage pageLoading = await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
                sortData = t;

                // Text fields in this list get an A or Z icon that follows the direction; any
                // other field gets the numeric ascending icon, whatever its direction.
                if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name" || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name" || sortData.Text == "Category") && sortData.IsDescending == false)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortLatoA;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name" || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name" || sortData.Text == "Category") && sortData.IsDescending == true)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortLatoZ;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortNumericAsc;
                }

                // Descriptors are cleared so the list sorts by the single chosen field only.
                lstProducts.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;
                lstProducts.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
                lstProducts.RefreshView();
                // Closes the dialog through the static Cancel, not through the pageLoading
                // instance.
                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }
        }
        #endregion
    }
}
