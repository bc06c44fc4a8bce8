/*
 * Shows a pageable, searchable, sortable list of balance operations from AccountingService, with
 * its whole layout built in code. PageAppearing, pull-to-refresh, search text changes and a saved
 * sort choice all load through LoadMoneyAmounts, which reads the shared skip offset and the chosen
 * sort column and direction. Setting skip to 0 before a load rebuilds the list, and a nonzero skip
 * appends a further page. The filter and sort buttons push Filtering and Sorting pages, and their
 * Disappearing handlers read the results back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models.UiModels.Categories;
using LanneVan.Controls;
using LanneVan.Method_Classes.WebService;
using LanneVan.Pages.MainPageTabPages;
using Tellenex.Xam.Core.Page;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Method_Classes.Helpers;
using Syncfusion.ListView.XForms.Control.Helper;
using LanneVan.Models.UiModels.Balance;
using LanneVan.Models.UiModels.General;
using LanneVan.Method_Classes.Settings;
using LanneVan.Models.UiModels.Images;
using LanneVan.Models.Core.Results;

namespace LanneVan.Pages.Management.Accounting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoneyManagement : ContentPage 
	{
        private SfListViewHelper lstItemsHelper;
        /// <summary>
        /// Offset for the next page request; 0 makes the next load rebuild the list from the top.
        /// </summary>
        private int skip = 0;

        private bool showInitLoader = false;
        /// <summary>
        /// When set, PageAppearing keeps the current offset instead of restarting at the first
        /// page; PageAppearing clears it after reading it.
        /// </summary>
        private bool navigatedWithParameters = false;
        private bool updated = false;
        private bool updateOnBackNavigation = false;

        private bool isBusy = false;

        public List<KnownColumnSortItem> SortList { get; private set; }
        /// <summary>
        /// Builds a fresh list on every read, so the constructor stores one copy in SortList and
        /// later code indexes that same list.
        /// </summary>
        public List<KnownColumnSortItem> SortListFromMethod => AccountingService.SortList.ToList();

        /// <summary>
        /// Null until the first load, which sets it to the first SortList entry.
        /// </summary>
        private KnownColumnSortItem selectedSortColumn;

        public MoneyManagement()
        {
            InitializeComponent();

            // Replaces the title already set inside InitializeComponent.
            Title = this.Get<string>("Title.BalanceManagement");

            // Wraps lstItems, so it must follow InitializeComponent, which creates that list.
            lstItemsHelper = new SfListViewHelper(lstItems);
            lstItemsHelper.OnPullToRefreshing += OnPullToRefresh;

            emptyText = lblEmpty;
            filterEmptyText = lblEmptyFilter;

            this.Filter = new FilterParameters();

            filterText.Placeholder = this.Get<string>("Placeholder.Search");

            SortList = SortListFromMethod;
        }

        #region != --- Layout ---
        /// <summary>
        /// Builds a 45-unit search row over a star-sized row where both empty labels and the list
        /// overlap, with the labels hidden at first. The search row has star, 50 and 50 columns:
        /// the outer frame spans all three, the search bar takes the star column, and the filter
        /// and sort buttons take one narrow column each. Frame corners are 5 on iOS, 10 on Android
        /// and 0 elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            Title = Localize("Balance Management");

            float cornerRadius = Device.RuntimePlatform == Device.iOS
                ? 5f
                : Device.RuntimePlatform == Device.Android ? 10f : 0f;

            Grid root = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            pnlSearchFrame = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 0
            };
            Grid.SetRow(pnlSearchFrame, 0);
            pnlSearchFrame.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            Frame outerFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = cornerRadius
            };
            outerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            Grid.SetRow(outerFrame, 0);
            Grid.SetColumn(outerFrame, 0);
            Grid.SetColumnSpan(outerFrame, 3);
            pnlSearchFrame.Children.Add(outerFrame);

            Frame innerFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = cornerRadius
            };
            innerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            Grid.SetRow(innerFrame, 0);
            Grid.SetColumn(innerFrame, 0);
            pnlSearchFrame.Children.Add(innerFrame);

            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = Localize("Search"),
                PlaceholderColor = Color.FromHex("#BDBDBD")
            };
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.CornerRadiusProperty, 5);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.EnableCustomStyleProperty, true);
            filterText.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            filterText.TextChanged += OnFilterTextChanged;
            pnlSearchFrame.Children.Add(filterText);

            btnFilter = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(btnFilter, 0);
            Grid.SetColumn(btnFilter, 1);
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, ToolIcon.Filter);
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.FromHex("#FAFAFA"));
            btnFilter.Clicked += btnFilter_Clicked;
            pnlSearchFrame.Children.Add(btnFilter);

            btnSort = new Tellenex.Xam.Controls.ToolButton
            {
                Padding = new Thickness(5),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(btnSort, 0);
            Grid.SetColumn(btnSort, 2);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, ToolIcon.Sort);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.Transparent);
            btnSort.Clicked += btnSort_Clicked;
            pnlSearchFrame.Children.Add(btnSort);

            root.Children.Add(pnlSearchFrame);

            lblEmpty = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Localize("Label.Empty"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmpty, 1);
            root.Children.Add(lblEmpty);

            lblEmptyFilter = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Localize("Label.FilterEmpty"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmptyFilter, 1);
            root.Children.Add(lblEmptyFilter);

            lstItems = new Syncfusion.ListView.XForms.SfListView
            {
                AllowSwiping = false,
                GroupHeaderSize = 70,
                HeaderSize = 75,
                ItemSize = 90,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None
            };
            Grid.SetRow(lstItems, 1);
            lstItems.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "Items");
            root.Children.Add(lstItems);

            Content = root;
        }

        /// <summary>
        /// Resolves a text key outside XAML by calling ProvideValue on MLExtension with no service
        /// provider and casting the result to string.
        /// </summary>
        private static string Localize(string key)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
        }
        #endregion

        #region != --- Loaders ---
        private async void OnPullToRefresh()
        {
            // Dismisses the pull spinner at once, then reloads from offset 0.
            lstItems.IsRefreshing = false;

            this.skip = 0;
            await LoadMoneyAmounts();
        }
        private async void OnItemTapped(BalanceOperation balanceOperation)
        {
            this.updated = false;

            await RouterHelper.PushAsync(new BalanceDetail(balanceOperation));
        }
        #endregion

        #region != --- Lifeclycle Events ---
        public async Task PageAppearing()
        {
            // A plain appearance restarts at the first page and shows the loader; after navigation
            // with parameters the offset is kept, so this load appends.
            if (!this.navigatedWithParameters)
            {
                this.skip = 0;
                this.showInitLoader = true;
            }

            this.navigatedWithParameters = false;

            await LoadMoneyAmounts();
        }
        public async Task PageDisappearingAsync()
        {

        }
        public async Task<bool> OnBackButtonPressedAsync()
        {
            // Returns true to mark the back press as handled once RouterHelper has popped the
            // page.
            await RouterHelper.PopAsync();

            return true;
        }
        #endregion

        private async Task LoadMoneyAmounts(bool fromUpdate = false)
        {
            // Runs before the busy check, so settings are fetched even when no list load follows.
            await SettingsMethods.GetSettings(onlyFromServer: true);

            if (!this.isBusy)
            {
                this.NoItemsText = String.Empty;
                if (this.showInitLoader)
                {
                    DialogHost.ShowLoader(this.Get<string>("UploadMessages.Loading"));
                    this.showInitLoader = false;
                }

                if (selectedSortColumn == null)
                {
                    // First load only: the first sort entry becomes the column, is set to
                    // descending, and its direction is copied into sortDirection.
                    selectedSortColumn = this.SortList[0];

                    this.SortList[0].SortDirection = SortDirection.Desc;
                    this.sortDirection = this.SortList[0].SortDirection;
                }

                var result = await AccountingService.MasterBalanceOperations(
                    this.skip, Pagesize,
                    this.selectedSortColumn.DataMember,
                    this.sortDirection,
                    searchKeyword: filterText.Text
                );

                // A null or failed result, or one with no operations, leaves the list unchanged
                // but still hides the loaders.
                if (result != null && result.IsSuccessful && result.BalanceOperations != null)
                {
                    var items = result.BalanceOperations.ToList();

                    if (this.skip == 0)
                    {
                        lstItems.Opacity = 1d;
                        lstItems.IsRefreshing = false;

                        lstItemsHelper.Clear();

                        if (items.Count != 0)
                        {
                            this.lstItemsHelper.Add(items);
                            // With Pagesize 20, the first page covers offsets 0 to 19 and skip
                            // becomes 19. The next request starts at 19, its first item (offset
                            // 19, already shown) is removed below, and skip becomes 39.
                            this.skip = Pagesize - 1;
                        }
                        else
                        {
                            this.lstItemsHelper.Clear();
                        }
                    }
                    else if (items.Count != 0)
                    {
                        // Reached only when a later page returned items; an empty page leaves skip
                        // unchanged.
                        items.RemoveAt(0);
                        if (items.Count > 0) this.lstItemsHelper.Add(items);

                        this.skip += Pagesize;
                    }
                }

                HideLoaders();
            }
        }

        /// <summary>
        /// Requests a page from AccountingService.GetList with every criterion held in Filter. A
        /// null reply becomes an unsuccessful StatusCodeHelper with code 9999 and one message, so
        /// the caller never gets null.
        /// </summary>
        private async Task<TaskResult> GetServices()
        {
            var result = await AccountingService.GetList(this.skip, Pagesize,
                keyword: this.Filter.FilterString,
                clientId: this.Filter.ClientId,
                accountingStatus: this.Filter.Type,
                isCash: this.Filter.PaymentType,
                consentType: this.Filter.ConsentType,
                showExpired: this.Filter.ConsentExpired,
                accountingResult: this.Filter.IssueType,
                checkSaldo: this.Filter.CheckType,
                checkResult: this.Filter.ApproveType,
                creditNoteType: this.Filter.InvoiceType,
                creditNoteStatus: this.Filter.InvoiceStatus);

            if (result != null)
            {
                return result;
            }
            else
            {
                StatusCodeHelper result1 = new StatusCodeHelper
                {
                    StatusCode = "9999",
                    IsSuccessful = false,
                    Messages = new List<string> { "Critical error" }
                };

                return result1;
            }
        }

        #region != --- UI Control Events ---
        private async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.isBusy)
            {
                // Each text change restarts at offset 0 with the loader and searches with the
                // current text.
                this.skip = 0;
                this.showInitLoader = true;

                await LoadMoneyAmounts();
            }
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            Page p = new Filtering(this.Filter);

            // OnRetrieveFilter reads the values back when the Filtering page disappears; it only
            // stores them and starts no load.
            p.Disappearing += OnRetrieveFilter;

            await RouterHelper.PushAsync(p);
        }

        private async void btnSort_Clicked(object sender, EventArgs e)
        {
            Sorting modalPage = new Sorting(this.selectedSortColumn, this.sortDirection);

            // OnRetrieveSorting reads the chosen column and direction back when the Sorting page
            // disappears.
            modalPage.Disappearing += OnRetrieveSorting;

            await RouterHelper.PushAsync(modalPage);
        }
        #endregion

        #region != --- Sorting ---
        private async void OnRetrieveSorting(object sender, EventArgs e)
        {
            Sorting sorting = sender as Sorting;
            if (sorting.DataSaved)
            {
                selectedSortColumn = sorting.SortColumn;
                sortDirection = sorting.SortDirection;

                // An empty list is not reloaded; the new column and direction are still stored and
                // apply on the next load.
                if (lstItemsHelper.isNotEmpty)
                {
                    skip = 0;

                    this.showInitLoader = true;
                    await LoadMoneyAmounts();
                }
            }
        }
        private void OnRetrieveFilter(object sender, EventArgs e)
        {
            Filtering filter = sender as Filtering;
            // If the Filtering page was not saved, the current Filter stays as it is.
            if (filter.Saved)
            {
                this.Filter = filter.Filter;
            }
        }
        #endregion
    }
}
