/*
 * Admin product list page that loads products through an AdminProductsModelView, and lets the user
 * search by name, sort, filter, type new prices into rows, bulk-save those prices and run
 * per-product actions from an options menu. The IsLoaded and itemsLoaded flags make OnAppearing
 * and LoadData fetch only once, until the "admin_new_prod_update" message clears both flags.
 * sortData is picked in LoadData or DoSort, and ApplyFilters reads it without a null check, so one
 * of those two must run before any filtering. btnOptions_Clicked stores the chosen product in
 * lastSelecteditemData, which DoItemAction and the action methods then use. Each action shows a
 * confirmation, then a loader, then calls App.RestBridge and shows a toast; on success it either
 * patches the product already in ProductsMore and refreshes the grid, or refetches through
 * ApplyFilters.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.Management.HomeStream;
using LanneVan.Pages.Management.Stock;
using LanneVan.Views;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductManagement : ContentPage
    {
        /// <summary>
        /// The view model holding ProductsMore plus the filter and sort state; it becomes the
        /// page's BindingContext only after the first LoadData finishes.
        /// </summary>
        AdminProductsModelView productsView;
        /// <summary>
        /// Gates LoadData; it is set to true before the fetch is awaited, so a second call made
        /// while the first is in flight does not start another load.
        /// </summary>
        bool itemsLoaded = false;

        /// <summary>
        /// The product whose options button was tapped last; DoItemAction applies the chosen action
        /// to it.
        /// </summary>
        ProductModel lastSelecteditemData = null;

        /// <summary>
        /// Gates OnAppearing, so returning to the page does not reload unless a message has cleared
        /// the flag.
        /// </summary>
        private bool IsLoaded { get; set; }

        /// <summary>
        /// Holds the search bar taken from the latest TextChanged event; filterInName reads its
        /// text on every filter pass.
        /// </summary>
        SearchBar searchBar;

        /// <summary>
        /// sortList is rebuilt on every LoadData, while sortData keeps the selected entry across
        /// reloads and stays null until a default is found or the user picks one.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();
        SortItem sortData = null;

        public ProductManagement()
        {
            InitializeComponent();
            Statics.SetIosSafe(this);

            // Filter lists start empty, not null, so code that reads lstFilters before the user
            // sets any filter finds empty collections.
            lstFilters.Var_Parttypes = new List<PartTypeModel>();
            lstFilters.Var_Brands = new List<BrandModel>();
            lstFilters.Var_Models = new List<ModelModel>();
            lstFilters.Var_Submodels = new List<SubModelModel>();
            lstFilters.Var_Colors = new List<ColorModel>();
            lstFilters.Var_Qualities = new List<QualityTypeModel>();
            lstFilters.Status = new List<PublishStatusModel>();
            lstFilters.Var_Categories = new List<CategoriesModel>();

            productsView = new AdminProductsModelView();

            pullToRefresh.Refreshing += PullToRefresh_Refreshing;

            // Unsubscribing before subscribing keeps this page from holding two handlers for the
            // same message.
            MessagingCenter.Unsubscribe<Page>(this, "admin_new_prod_update");
            MessagingCenter.Subscribe<Page>(this, "admin_new_prod_update", (sender) =>
            {
                // Clearing both flags makes the next OnAppearing run a full LoadData, which
                // refetches the list after a new product has been added.
                IsLoaded = false;
                itemsLoaded = false;
            });

            MessagingCenter.Unsubscribe<Page, ProductModel>(this, "admin_prod_update");
            MessagingCenter.Subscribe<Page,ProductModel>(this, "admin_prod_update", (sender, val) =>
            {
                // Replaces the matching list entry with the updated product instead of refetching
                // the whole list.
                reloadItem(val);
            });

            MessagingCenter.Unsubscribe<Page>(this, "lstFilter_update");            
            MessagingCenter.Subscribe<Page>(this, "lstFilter_update", async (sender) =>
            {
                await ApplyFilters();                
            });
        }

        void reloadItem(ProductModel ProductData)
        {
            if (ProductData != null)
            {
                // Single throws unless exactly one listed product has this ID, so an update for a
                // product that is not in ProductsMore raises an exception here.
                int indx = productsView.ProductsMore.IndexOf(productsView.ProductsMore.Single(x => x.ID == ProductData.ID));
                productsView.ProductsMore[indx] = ProductData;
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Both the load and the BindingContext assignment happen only on the first appearance,
            // or after the flags have been reset.
            if (!IsLoaded)
            {
                await LoadData();
                this.BindingContext = productsView;
                IsLoaded = true;
            }
        }

        async Task LoadData()
        {
            if (!itemsLoaded)
            {
                pullToRefresh.IsRefreshing = true;

                itemsLoaded = true;

                // The sortable fields are read from ProductModel by Utils.GetSortableFields on
                // each load.
                sortList = Utils.GetSortableFields(typeof(ProductModel));

                // An existing user choice is reused; otherwise the first field marked IsDefault is
                // chosen. If no field is marked default, sortData stays null and SortData keeps
                // its previous value.
                if (sortData != null)
                {
                    SortRequest request = new SortRequest
                    {
                        ID = sortData.ID,
                        FieldName = sortData.FieldName,
                        IsDescending = sortData.IsDescending,
                    };

                    productsView.SortData = request;
                }
                else
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            SortRequest request = new SortRequest
                            {
                                ID = item.ID,
                                FieldName = item.FieldName,
                                IsDescending = item.IsDescending,
                            };

                            productsView.SortData = request;
                            sortData = item;
                            break;
                        }
                    }
                }

                await productsView.RefreshData();

                // Refreshing the grid after the data fetch makes the grid redraw the new items.
                lstItemsGrid.RefreshView();

                pullToRefresh.IsRefreshing = false;
            }
        }

        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;

            // Once a filter has been applied, pull-to-refresh goes through ApplyFilters, so a
            // refresh keeps the active filters and sort instead of reloading everything.
            if (!productsView.IsFilterApplied)
            {
                await productsView.RefreshData();
            }
            else
            {
                await ApplyFilters();
            }

            pullToRefresh.IsRefreshing = false;
        }

        /// <summary>
        /// The text is parsed with decimal.TryParse under the current culture; unparsable text or
        /// zero returns early and leaves ANewPrice unchanged, and empty text resets ANewPrice to
        /// the current Price, which must have a value, or .Value throws.
        /// </summary>
        private async void txtCountChanged(object sender, EventArgs e)
        {
            var obj = sender as ExtendedEntry;
            var currentObj = obj.BindingContext as ProductModel;

            if (!string.IsNullOrEmpty(obj.Text))
            {
                // For example, "12.50" sets ANewPrice to 12.50, while "0" or "abc" leave it as it
                // was.
                if (!decimal.TryParse(obj.Text, out decimal newPrice) || newPrice == 0)
                {
                    return;
                }

                currentObj.ANewPrice = newPrice;
            }
            else
            {
                currentObj.ANewPrice = currentObj.Price.Value;
            }
        }

        /// <summary>
        /// Same rule as txtCountChanged for the numeric box: the Value is converted through its
        /// string form to decimal, a zero is ignored and a null value resets ANewPrice to Price.
        /// </summary>
        private async void txtCountValueChanged(object sender, ValueEventArgs e)
        {
            var obj = sender as ExtendedSfNumericTextBox;
            var currentObj = obj.BindingContext as ProductModel;

            if (obj.Value != null)
            {
                if (decimal.Parse(obj.Value.ToString()) == 0)
                {
                    return;
                }

                currentObj.ANewPrice = decimal.Parse(obj.Value.ToString());
            }
            else
            {
                currentObj.ANewPrice = currentObj.Price.Value;
            }
        }

        /// <summary>
        /// Builds the options menu for the tapped product. Publish and UnPublish are offered
        /// exclusively of each other, as are Set Featured and Remove Featured; Approve appears only
        /// for unapproved products, and Create Special Product only for featured ones. The menu IDs
        /// match the cases in DoItemAction, and IsPublished, IsApproved and IsFeatured must all
        /// have values, or .Value throws.
        /// </summary>
        private async void btnOptions_Clicked(object sender, EventArgs e)
        {
            var obj = sender as ToolButton;
            lastSelecteditemData = obj.BindingContext as ProductModel;

            List<ActionItem> data = new List<ActionItem>();

            data.Add(new ActionItem
            {
                ID = 1,
                Text = "View As Customer"
            });

            data.Add(new ActionItem
            {
                ID = 2,
                Text = "Edit Details"
            });

            // ID 14 is added third, so the menu order follows the order of the Add calls, not the
            // IDs.
            data.Add(new ActionItem
            {
                ID = 14,
                Text = "Stock Information"
            });

            data.Add(new ActionItem
            {
                ID = 3,
                Text = "Edit Price"
            });


            data.Add(new ActionItem
            {
                ID = 4,
                Text = "Edit Images"
            });

            data.Add(new ActionItem
            {
                ID = 5,
                Text = "Edit Tags"
            });

            if (!lastSelecteditemData.IsPublished.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 6,
                    Text = "Publish"
                });
            }

            if (lastSelecteditemData.IsPublished.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 7,
                    Text = "UnPublish"
                });
            }

            if (!lastSelecteditemData.IsApproved.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 8,
                    Text = "Approve Product"
                });
            }

            if (!lastSelecteditemData.IsFeatured.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 9,
                    Text = "Set Featured"
                });
            }

            if (lastSelecteditemData.IsFeatured.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 10,
                    Text = "Remove Featured"
                });
            }

            if (lastSelecteditemData.IsFeatured.Value)
            {
                data.Add(new ActionItem
                {
                    ID = 11,
                    Text = "Create Special Product"
                });
            }

            data.Add(new ActionItem
            {
                ID = 12,
                Text = "Change Group Visibility"
            });

            data.Add(new ActionItem
            {
                ID = 99,
                Text = "Delete Product"
            });

            // A null result means no item was chosen, and nothing happens.
            ActionItem result = await Tellenex.Xam.Dialogs.Action.Show(data, 99);
            if (result != null)
            {
                DoItemAction(result);
            }
        }

        /// <summary>
        /// Dispatches on the ID of the chosen menu item; navigation cases open editor pages with
        /// lastSelecteditemData, and the rest await the REST-backed helpers below.
        /// </summary>
        private async void DoItemAction(ActionItem SelectedAction)
        {
            switch (SelectedAction.ID)
            {
                case 1: //View As Customer

                    await Navigation.PushAsync(new ProductViewSimple(lastSelecteditemData, true));

                    break;
                case 2: //Edit Details

                    await Navigation.PushAsync(new ProductDetailsEdit(lastSelecteditemData));

                    break;
                case 3: //Edit Price

                    await Navigation.PushAsync(new ProductPriceEdit(lastSelecteditemData));

                    break;
                case 4://Edit Images

                    await Navigation.PushAsync(new ProductImagesEdit(lastSelecteditemData));

                    break;
                case 5://Edit Tags

                    await Navigation.PushAsync(new ProductTagsEdit(lastSelecteditemData));

                    break;
                case 7://UnPublish

                    await PublishProduct(lastSelecteditemData, false);

                    break;
                case 6://Publish

                    await PublishProduct(lastSelecteditemData, true);

                    break;
                case 8://Approve

                    await Approve(lastSelecteditemData, true);

                    break;
                case 9://Set Featured

                    await FeatureProduct(lastSelecteditemData, true);

                    break;
                case 10://Remove Featured

                    await FeatureProduct(lastSelecteditemData, false);

                    break;
                case 11://Create Special Product

                    await SpecialProduct(lastSelecteditemData);

                    break;

                case 12://Change Group Visibility

                    await Navigation.PushAsync(new ProductGroupsEdit(lastSelecteditemData));

                    break;

                case 13:

                    await Navigation.PushAsync(new NewStreamPage(lastSelecteditemData));
                    break;

                case 14://Stock Information                 

                    await Navigation.PushAsync(new ProductStocksDetail(lastSelecteditemData));

                    break;

                case 99://Delete Product

                    await DeleteProduct(lastSelecteditemData);

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Asks the server whether the product can be deleted before confirming. If that check call
        /// fails, can keeps its initial true, so after the error toast the flow goes on to the
        /// confirmation dialog.
        /// </summary>
        private async Task DeleteProduct(ProductModel ProductData)
        {
            bool can = true;

            var activity = await Loader.Show("Loading...");
            AdminProductDeleteRequestArgs req = new AdminProductDeleteRequestArgs
            {
                ProductID = ProductData.ID,
            };

            RestResponseModel res = await App.RestBridge.CheckProductDeleteable(req);

            await activity.Cancel();

            if (res.Success)
            {
                // On success ExpectedObject is cast directly to bool, so a non-bool payload throws
                // here.
                can = (bool)res.ExpectedObject;
            }
            else
            {
                await Toast.Show("Internal Error #PM338");
            }

            if (!can)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Cannot Delete", $"This product has reference in stock, investing or orders.", "OK");
                return;
            }


            // The dialog returns true only for the "Ok" button; cancelling ends the method without
            // calling the server.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show("Attention !", $"You are about to delete a product!\r\n\r\nThis operation is irreversable.\r\n\r\nAre you sure?", "Ok", "Cancel"))
            {
                activity = await Loader.Show("Loading...");
                AdminProductDeleteRequestArgs reqState = new AdminProductDeleteRequestArgs
                {
                    ProductID = ProductData.ID,
                };

                RestResponseModel resState = await App.RestBridge.DeleteProduct(reqState);

                await activity.Cancel();

                if (resState.Success)
                {
                    await Toast.Show("Operation Succeed!");

                    // A deleted product is not removed locally; the list is refetched with the
                    // current filters and sort.
                    await ApplyFilters();
                }
                else
                {
                    await Toast.Show("Internal Error #PM371");
                }

            }
        }

        /// <summary>
        /// The confirmation text depends on the direction. On success, IsPublished is set on the
        /// listed instance found by reference through IndexOf, and the grid is refreshed without a
        /// refetch.
        /// </summary>
        private async Task PublishProduct(ProductModel ProductData, bool IsPublish)
        {
            bool onay = false;

            if (IsPublish)
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to PUBLISH this product." +
                "\r\n\r\n After this operation product will be visible to customers." +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }
            else
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to UNPUBLISH this product." +
                "\r\n\r\n After this operation product will be invisible to customers." +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }

            if (onay)
            {
                var activity = await Loader.Show("Loading...");
                AdminProductPublishRequestArgs req = new AdminProductPublishRequestArgs
                {
                    IsPublished = IsPublish,
                    ProductID = ProductData.ID,
                };

                RestResponseModel res = await App.RestBridge.PublishProduct(req);

                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed!");

                    productsView.ProductsMore[productsView.ProductsMore.IndexOf(ProductData)].IsPublished = IsPublish;

                    lstItemsGrid.RefreshView();
                }
                else
                {
                    await Toast.Show("Internal Error #PM412");
                }
            }
        }

        /// <summary>
        /// Sends a FeatureProduct request with IsFeatured true; on success no local field changes,
        /// and only the grid is refreshed.
        /// </summary>
        private async Task SpecialProduct(ProductModel ProductData)
        {
            var onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to create Special Offer version of this product" +
                "\r\n\r\n Are you sure?", "Yes", "Cancel");

            if (onay)
            {
                var activity = await Loader.Show("Loading...");
                AdminProductFeaturedRequestArgs req = new AdminProductFeaturedRequestArgs
                {
                    IsFeatured = true,
                    ProductID = ProductData.ID,
                };

                RestResponseModel res = await App.RestBridge.FeatureProduct(req);

                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed!");

                    lstItemsGrid.RefreshView();
                }
                else
                {
                    await Toast.Show("Internal Error #PM426");
                }
            }
        }

        /// <summary>
        /// Same confirm-call-patch flow as PublishProduct, but it sets IsFeatured on the listed
        /// instance after success.
        /// </summary>
        private async Task FeatureProduct(ProductModel ProductData, bool IsFeatured)
        {
            bool onay = false;

            if (IsFeatured)
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to mark this product as Featured." +
                "\r\n\r\n After this operation item will be displayed customer homepage and featured products page!" +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }
            else
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to remove this product from Featured." +
                "\r\n\r\n After this operation product will be removed from customer homepage and featured products page." +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }

            if (onay)
            {
                var activity = await Loader.Show("Loading...");
                AdminProductFeaturedRequestArgs req = new AdminProductFeaturedRequestArgs
                {
                    IsFeatured = IsFeatured,
                    ProductID = ProductData.ID,
                };

                RestResponseModel res = await App.RestBridge.FeatureProduct(req);

                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed!");

                    productsView.ProductsMore[productsView.ProductsMore.IndexOf(ProductData)].IsFeatured = IsFeatured;

                    lstItemsGrid.RefreshView();
                }
                else
                {
                    await Toast.Show("Internal Error #PM426");
                }
            }
        }

        /// <summary>
        /// The menu calls this only with true; on success IsApproved is patched on the listed
        /// instance.
        /// </summary>
        private async Task Approve(ProductModel ProductData, bool IsApproved)
        {
            bool onay = false;

            if (IsApproved)
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to Approve this product.!" +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }
            else
            {
                onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                "You are about to remove this product from Featured." +
                "\r\n\r\n After this operation product will be removed from customer homepage and featured products page." +
                "\r\n\r\n Are you sure?",
                "Yes", "Cancel");
            }

            if (onay)
            {
                var activity = await Loader.Show("Loading...");
                AdminProductApproveRequestArgs req = new AdminProductApproveRequestArgs
                {
                    IsApproved = IsApproved,
                    ProductID = ProductData.ID,
                };

                RestResponseModel res = await App.RestBridge.ApproveProduct(req);

                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed!");

                    productsView.ProductsMore[productsView.ProductsMore.IndexOf(ProductData)].IsApproved = IsApproved;

                    lstItemsGrid.RefreshView();
                }
                else
                {
                    await Toast.Show("Internal Error #PM466");
                }
            }
        }

        /// <summary>
        /// Saves ANewPrice for every selected row in one request; with no selection it returns
        /// before any dialog.
        /// </summary>
        private async void UpdateSelectedPriceButtonClicked(object Sender, EventArgs e)
        {
            if (lstItemsGrid.SelectedItems.Count == 0)
            {
                return;
            }


            var onay = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", $"You are about to change prices of {lstItemsGrid.SelectedItems.Count} items. Are you sure?","Yes", "Cancel");

            if (onay)
            {
                var activity = await Loader.Show("Loading...");

                AdminProductsPriceEditArgs req = new AdminProductsPriceEditArgs
                {
                    ProductPrices = new List<ProductPriceEditModel>()
                };

                // For example, three selected rows produce three ProductPriceEditModel entries,
                // each carrying that row's ID and its ANewPrice.
                foreach (ProductModel item in lstItemsGrid.SelectedItems)
                {
                    ProductPriceEditModel mdl = new ProductPriceEditModel();
                    mdl.ProductID = item.ID;
                    mdl.Price = item.ANewPrice;

                    req.ProductPrices.Add(mdl);
                }

                RestResponseModel res = await App.RestBridge.EditProductPrices(req);

                await activity.Cancel();

                if (res.Success)
                {
                    // The count is read before Clear, so the toast reports the number of rows that
                    // were sent.
                    await Toast.Show($"Operation Success!\r\n{ lstItemsGrid.SelectedItems.Count} items Updated!");

                    lstItemsGrid.SelectedItems.Clear();

                    // Selection is cleared first, then the list is refetched so the grid shows the
                    // prices stored on the server.
                    await ApplyFilters();

                }
                else
                {
                    await Toast.Show("Internal Error #PM454");

                }
            }
        }

        /// <summary>
        /// Each keystroke reinstalls the filter predicate and reapplies it; before the grid has a
        /// DataSource, typing has no effect.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = (sender as SearchBar);

            if (lstItemsGrid.DataSource != null)
            {
                lstItemsGrid.DataSource.Filter = filterInName;
                lstItemsGrid.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Keeps a row when the search text occurs, case-insensitively, in Name or OrderName. For
        /// example, "wid" matches "Blue Widget". Null search text keeps every row, and empty text
        /// does too, since every string contains "". Any exception, such as a non-ProductModel
        /// item, hides the row.
        /// </summary>
        private bool filterInName(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                ProductModel lst = obj as ProductModel;
                if (NullToString(lst.Name).ToLower().Contains(searchBar.Text.ToLower()) ||
                NullToString(lst.OrderName).ToLower().Contains(searchBar.Text.ToLower()))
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
        /// Maps null to "" so that ToLower can be called on names that are missing.
        /// </summary>
        private string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return "";
            }
            return Value;
        }

        /// <summary>
        /// Marks the filter as applied, so later pull-to-refresh calls come back here. It copies
        /// the current filters and sortData into the view model and fetches. lblEmptyFilter is
        /// shown only when the result is empty.
        /// </summary>
        private async Task ApplyFilters()
        {
            pullToRefresh.IsRefreshing = true;

            productsView.IsFilterApplied = true;
            productsView.Filters = lstFilters;

            productsView.SortData = new SortRequest
            {
                ID = sortData.ID,
                FieldName = sortData.FieldName,
                IsDescending = sortData.IsDescending,
            };

            await productsView.Filter();

            if (productsView.ProductsMore.Count == 0)
            {
                lblEmptyFilter.IsVisible = true;
            }
            else
            {
                lblEmptyFilter.IsVisible = false;
            }

            pullToRefresh.IsRefreshing = false;
        }

        private async void btnAddClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NewProductPage());
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The arguments are placeholders; DoSort does not read them.
            DoSort(new object(), new EventArgs());
        }

        /// <summary>
        /// ShowRetain returns the chosen sort, or null when the popup is dismissed, in which case
        /// nothing changes.
        /// </summary>
        private async void DoSort(object sender, EventArgs e)
        {

            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData);

            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = resPopUpEdit;

                // Text fields get an alphabetical ascending or descending icon; every other field
                // gets the generic sort icon. For example, "Brand Name" sorted descending shows
                // AlphaDescending.
                if ((sortData.Text == "Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Shipping Name" ||
                    sortData.Text == "Brand Name" ||
                    sortData.Text == "Color" ||
                    sortData.Text == "Model Name" ||
                    sortData.Text == "Part Type" ||
                    sortData.Text == "SubModel Name" ||
                    sortData.Text == "Category") && !sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.AlphaAscending;
                }
                else if ((sortData.Text == "Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Shipping Name" ||
                    sortData.Text == "Brand Name" ||
                    sortData.Text == "Color" ||
                    sortData.Text == "Model Name" ||
                    sortData.Text == "Part Type" ||
                    sortData.Text == "SubModel Name" ||
                    sortData.Text == "Category") && sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.AlphaDescending;

                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }

                // The new sort is applied through ApplyFilters, so it is combined with any active
                // filters; the loader is closed through the static Loader.Cancel.
                await ApplyFilters();

                await Loader.Cancel();
            }
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // This handler only opens the builder page; filtering runs later in the constructor's
            // "lstFilter_update" subscription, which calls ApplyFilters.
            await Navigation.PushAsync(new ProductManagementFilterBuilder());
        }
    }
}
