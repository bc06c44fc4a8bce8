/*
 * A product search page. On first appearance it loads search-history and discovery chips, and
 * shows history only when the account's HistorySearch option is on. Typing swaps those panels for
 * a two-column result grid, and a debounced search runs once the trimmed text reaches three
 * characters. The search button or keyboard search key saves the text to server history and moves
 * it to the front of the local history chips. Chip taps only set the search text, which re-enters
 * the text-changed handler, while product cells toggle favorites or open an add-to-cart dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using P42.Utils;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchProducts : ContentPage
    {
        /// <summary>
        /// Temporary counter used only inside btnSearch_Clicked; it is reset to zero after each use
        /// so the next save starts fresh.
        /// </summary>
        int historyCount;
        /// <summary>
        /// Guards LoadData so history and discovery are fetched once per page instance, even though
        /// OnAppearing fires again on returning from a pushed ProductView.
        /// </summary>
        bool ItemsLoaded = false;
        GridLayout gridLayout;

        /// <summary>
        /// Supplies the history and discovery chip lists; searchModelView separately supplies the
        /// result grid through its binding context.
        /// </summary>
        SearchHistoryModelView modelView = new SearchHistoryModelView(false);
        CustomerSearchModelView searchModelView = new CustomerSearchModelView();
        CancellationTokenSource throttleCts = new CancellationTokenSource();

		public SearchProducts ()
		{
			InitializeComponent ();
            gridLayout = new GridLayout();
            gridLayout.SpanCount = 2;
            // Two spans make the results list render as a two-column grid instead of a single
            // column.
            lstItems.LayoutManager = gridLayout;
            lstItems.BindingContext = searchModelView;

            lbtnClear.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ClearSearchHistory()) });
            lbtnRefresh.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => RefreshDiscovery()) });
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        async Task LoadData()
        {
            if (ItemsLoaded == false)
            {
                filterText.Focus();
                await modelView.RefreshData();
                if (modelView.HistoryItems.Count > 0)
                {
                    chipHistory.ItemsSource = modelView.HistoryItems;
                    // AccountOptions can be null, so it is checked before reading HistorySearch;
                    // with null options the history panel stays hidden even when history exists.
                    if (App.LoggedUser.Account.AccountOptions != null)
                    {
                        if (App.LoggedUser.Account.AccountOptions.HistorySearch == true)
                            pnlSearchHistory.IsVisible = true;
                    }
                }
                else
                    pnlSearchHistory.IsVisible = false;

                if (modelView.DiscoveryItems.Count > 0)
                {
                    chipDiscovery.ItemsSource = modelView.DiscoveryItems;
                    pnlDiscovery.IsVisible = true;
                }
                ItemsLoaded = true;
            }
        }

        /// <summary>
        /// Debounce flag: true while one keystroke is waiting out the delay, so later keystrokes in
        /// that window return without starting another search.
        /// </summary>
        bool _isSearchPreparing = false;
        async void filterText_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var search = sender as SearchBar;
            // Empty text brings back the discovery and history panels and hides both the results
            // and the empty-result label.
            if (search == null || String.IsNullOrEmpty(search.Text))
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = false;
                pnlDiscovery.IsVisible = true;
                if (App.LoggedUser.Account.AccountOptions != null)
                {
                    if (App.LoggedUser.Account.AccountOptions.HistorySearch == true)
                        pnlSearchHistory.IsVisible = true;
                }
            }
            else
            {
                pnlDiscovery.IsVisible = false;
                pnlSearchHistory.IsVisible = false;
                lstItems.IsVisible = true;
            }

            // Example: typing "sho" then "shoe" within 800 ms makes the first event wait and the
            // second return early. After the delay DoSearch runs once, and it reads
            // filterText.Text, so it searches "shoe" rather than the event's older value.
            if (filterText.Text != null && filterText.Text.Trim().Length >= 3) 
            {
                if (_isSearchPreparing)
                    return;
                _isSearchPreparing = true;
                await Task.Delay(800);
                _isSearchPreparing = false;
                await DoSearch(e.NewTextValue);
            }
        }

        async Task DoSearch(string FilterString)
        {
            // The query comes from the live SearchBar text, not the FilterString argument.
            searchModelView.SearchText = filterText.Text;
            await searchModelView.RefreshData();
            // Shows either the grid or the empty label, never both, based on the refreshed item
            // count.
            if (searchModelView.ItemsCount > 0)
            {
                lstItems.IsVisible = true;
                lblEmpty.IsVisible = false;
            }
            else
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = true;
            }
        }

        async void btnSearch_Clicked(object sender, EventArgs e)
        {
            // Saving history only records the text; the actual search is driven by
            // filterText_TextChanged.
            if (filterText.Text == null)
                return;

            if (App.LoggedUser.Account.AccountOptions != null)
            {
                // This check uses the untrimmed length, unlike the three-character check in the
                // text-changed handler.
                if (App.LoggedUser.Account.AccountOptions.HistorySearch && filterText.Text.Length >= 3)
                {
                    SaveSearchHistoryRequestArgs args = new SaveSearchHistoryRequestArgs
                    {
                        UserID = App.LoggedUser.AccountID,
                        SearchText = filterText.Text
                    };

                    var result = await App.RestBridge.SaveSearchHistory(args);

                    if (!result.Success)
                    {
                        // On a failed save the local chip list is left unchanged.
                        await Toast.Show("Internal Error #SP144");
                        return;
                    }
                    else
                    {
                        SearchHistoryModel theItem = new SearchHistoryModel
                        {
                            UserID = App.LoggedUser.AccountID,
                            SearchText = args.SearchText
                        };

                        // historyCount ends as the index of an existing match, or the full count
                        // when there is none. The loop stops right after Remove so it does not
                        // keep enumerating a changed collection.
                        foreach (var item in modelView.HistoryItems)
                        {
                            if (item.SearchText == theItem.SearchText)
                            {
                                modelView.HistoryItems.Remove(item);
                                break;
                            }
                            else
                                historyCount++;
                        }
                        // Example: seven saved entries and a new text give historyCount 7, so the
                        // last entry is dropped and the insert keeps the list at seven.
                        if (historyCount == 7)
                            modelView.HistoryItems.Remove(modelView.HistoryItems[6]);

                        historyCount = 0;
                        modelView.HistoryItems.Insert(0, theItem);

                        // The list is reassigned so the chips show the reordered history.
                        chipHistory.ItemsSource = modelView.HistoryItems;
                    }
                }
            }
        }

        async void lstItems_SelectionChanged(System.Object sender, ItemSelectionChangedEventArgs e)
        {
            var SelectedItem = (ProductModel)lstItems.SelectedItem;
            await Navigation.PushAsync(new ProductView(SelectedItem), true);
            // Clearing the selection after the pushed page returns lets the same product be chosen
            // again.
            lstItems.SelectedItem = null;
        }

        void chipDiscovery_ChipClicked(System.Object sender, System.EventArgs e)
        {
            var chip = (SfChip)sender;
            // Setting Text raises TextChanged, so a chip of three or more characters triggers a
            // search.
            filterText.Text = chip.Text;
        }

        void chipHistory_ChipClicked(System.Object sender, System.EventArgs e)
        {
            var chip = (SfChip)sender;
            filterText.Text = chip.Text;
        }

        void filterText_SearchButtonPressed(System.Object sender, System.EventArgs e)
        {
            // Routes the keyboard search key through the same history-saving path as the button.
            btnSearch_Clicked(sender, e);
        }

        async void ClearSearchHistory()
        {
            SearchHistoryRequestArgs args = new SearchHistoryRequestArgs
            {
                UserID = App.LoggedUser.AccountID,
            };

            var result = await App.RestBridge.ClearSearchHistory(args);

            if (result.Success)
            {
                // Reloads history from the server after clearing, then hides the panel.
                await modelView.RefreshData();
                pnlSearchHistory.IsVisible = false;
            }
            else
            {
                await Toast.Show("Internal Error SP240");
                return;
            }
        }

        async void RefreshDiscovery()
        {
            var requestArgs = new AppSettingsRequest
            {
                CulturInfo = App.LoggedUser.Language.Culture
            };

            var result = await App.RestBridge.GetSearchDiscovery(requestArgs);
            if(result.Success && result.ExpectedObject != null)
            {
                // ExpectedObject arrives as a JSON token and is mapped onto SearchResponseModel;
                // only its Discovery list replaces the chip source.
                var response = ((JToken)result.ExpectedObject).ToObject<SearchResponseModel>();
                chipDiscovery.ItemsSource = response.Discovery;
}
            else
                await Toast.Show("Internal Error #SP260");
        }

        async void btnFav_Clicked(System.Object sender, System.EventArgs e)
        {
            var btn = (ImageButton)sender;
            var ProductData = (ProductModel)btn.BindingContext;
            // The button is disabled while the favorites call is pending, so repeated taps cannot
            // send overlapping add or remove requests.
            btn.IsEnabled = false;
            if (ProductData.IsInFavorites == false)
            {
                // The flag and heart icon change only when the call reports true; otherwise the
                // product keeps its previous state.
                if (await App.Favorites.AddToFavorites(ProductData.ID) == true)
                {
                    ProductData.IsInFavorites = true;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_128px");
                }
            }
            else
            {
                if (await App.Favorites.RemoveFromFavorites(ProductData.ID) == true)
                {
                    ProductData.IsInFavorites = false;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_outline_128px");
                }
            }
            btn.IsEnabled = true;
        }

        async void btnAddToCart_Clicked(System.Object sender, System.EventArgs e)
        {
            var btn = (ImageButton)sender;
            var ProductData = (ProductModel)btn.BindingContext;
            var viewDialog = new CommonView_AddToCartFromStream(ProductData.ID, false);
            var result = await ContentViewDialog.Show(viewDialog, "", MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.AddtoCart"), "", false, false);
            // The cart icon changes only when the dialog reports success; a cancelled dialog
            // leaves the button unchanged.
            if (result.Success)
                btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.in_cart_128px");
        }
    }
}
