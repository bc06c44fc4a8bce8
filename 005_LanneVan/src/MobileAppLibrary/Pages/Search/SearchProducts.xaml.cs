/*
 * Drives a product search page: typing, the search button, or a tapped history or discovery chip
 * each put a query in filterText, reset CurrentPageNumber to 1 and call LoadPage, which filters
 * the item list and shows one slice of results in lstItems. Typing is debounced through one shared
 * filterTimer that is replaced on every change, so a search runs 400 ms after the last keystroke
 * and only for two or more characters. Typed and button searches are also pushed onto a six-entry
 * history in MainPage.UserData. The list's load-more event advances the page number and loads the
 * next slice, and tapping a row opens a product details page.
 */
using System;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using System.Threading.Tasks;

using Tellenex.Xam.Dialogs;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Enumerations;

using Xamarin.Forms;
using LanneVan.Helpers;
using Syncfusion.XForms.Buttons;
using LanneVan.Models.JsonTables;
using LanneVan.Models.JsonObjects;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using ZXing.Net.Mobile.Forms;
using Xamarin.Essentials;

namespace LanneVan.Pages.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchProducts : ContentPage
    {
        public SearchProducts()
        {
            InitializeComponent();

            // Builds each result row in code: a 100-unit image column beside a star column, over
            // five fixed rows of 20, 24, 20, 34 and 24 units, 122 units in all before padding and
            // spacing.
            this.lstItems.ItemTemplate = new DataTemplate(() =>
            {
                // The image editor takes its picture from the row item's ImageStream and crops to
                // 20:14, about 1.43 wide per unit of height; the negative margin pulls it 8 units
                // past the frame on the left, top and right.
                var streamImage = new Syncfusion.XForms.ImageEditor.SfImageEditor()
                {
                    Margin = new Thickness(-8, -8, -8, 8),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    AutoAdjustImage = true,
                    CropAspectRatio = 20f / 14
                };
                streamImage.SetBinding(Syncfusion.XForms.ImageEditor.SfImageEditor.SourceProperty, "ImageStream");


                var grid = new Grid()
                {
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(16),
                    RowSpacing = 4,
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = new ColumnDefinitionCollection() {
                        new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Absolute) },
                        new ColumnDefinition() { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection() {
                        new RowDefinition() { Height = new GridLength(20, GridUnitType.Absolute) },
                        new RowDefinition() { Height = new GridLength(24, GridUnitType.Absolute) },
                        new RowDefinition() { Height = new GridLength(20, GridUnitType.Absolute) },
                        new RowDefinition() { Height = new GridLength(34, GridUnitType.Absolute) },
                        new RowDefinition() { Height = new GridLength(24, GridUnitType.Absolute) }
                    }
                };

                var imageFrame = new Frame()
                {
                    Padding = 0,
                    IsClippedToBounds = true,
                    HasShadow = false,
                    BackgroundColor = Color.White,
                    BorderColor = Color.FromHex("#DDDDDD")
                };
                imageFrame.Content = streamImage;

                // Grid.Children.Add takes left, right, top and bottom, so the framed image covers
                // rows 0 through 4.
                grid.Children.Add(imageFrame, 0, 6, 0, 5);
                grid.Children.Add(new Label() {
                    Padding = new Thickness(8, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 11,
                    TextColor = Color.FromHex("#707C97")
                }, 1, 2, 0, 1);
                grid.Children.Add(new Label() {
                    Padding = new Thickness(8, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15,
                    TextColor = Color.FromHex("#2D2926"),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                }, 1, 2, 1, 2);

                grid.Children.Add(new Label() {
                    Padding = new Thickness(8, 0, 0, 0),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#D8161A"),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                }, 1, 2, 2, 3);
                // This label spans both columns (left 0, right 2) in row 3.
                grid.Children.Add(new Label() {
                    Padding = new Thickness(8, 0, 0, 0),
                    FontSize = 12,
                    TextColor = Color.FromHex("#9797A0")
                }, 0, 2, 3, 4);

                // Thin grey bar in row 4 across both columns.
                grid.Children.Add(new BoxView() { BackgroundColor = Color.FromHex("#EEEEEE") }, 0, 2, 4, 5);
                grid.Children.Add(new BoxView() { BackgroundColor = Color.FromHex("#EEEEEE") }, 0, 6, 5, 6);

                return grid;
            });

            // With the automatic load-more option, the indicator shows and spins only while the
            // bound IsBusy value is true.
            this.lstItems.LoadMoreOption = LoadMoreOption.Auto;
            this.lstItems.LoadMoreIndicatorTemplate  = new DataTemplate(() =>
            {
                var indicator = new LoadMoreIndicator();
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
                indicator.SetBinding(LoadMoreIndicator.IsVisibleProperty, "IsBusy");

                indicator.VerticalOptions = LayoutOptions.Center;
                indicator.Color = Color.Red;

                var grid = new Grid() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, RowSpacing = 0, ColumnSpacing = 0 };
                grid.Children.Add(indicator);

                return grid;
            });


            this.filterText.TextChanged += Search_Change;
            this.btnSearch.Pressed += Search_ButtonPressed;
            this.lstItems.ItemTapped += LstItems_ItemTapped;
            this.lstItems.LoadMoreOptionTapped += LstItems_LoadMoreOptionTapped;

            // Clearing empties the shared history list directly and does not reload or hide any
            // results.
            this.lbtnClear.Pressed += (c, e) => MainPage.UserData.SearchItemHistory.Clear();
            this.lbtnRefresh.Pressed += LbtnRefresh_Pressed;
            this.chipHistory.SelectionChanged += ChipHistory_SelectionChanged;
            this.chipDiscovery.SelectionChanged += ChipDiscovery_SelectionChanged;
        }

        #region Filter Handling
        /// <summary>
        /// Shared by the typing and button handlers; each handler stops and disposes the previous
        /// timer before creating its own.
        /// </summary>
        private Timer filterTimer;
        private void Search_Change(object sender, EventArgs e)
        {
            // The empty check is queued onto the main thread, so clearing the box restores the
            // idle panels.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (String.IsNullOrEmpty(filterText.Text))
                {
                    Search_Abort();
                }
            });

            this.filterText.TextColor = Color.Black;
            // Stopping the old timer on every keystroke restarts the delay, so typing "shoe"
            // quickly runs one search, 400 ms after the "e".
            if (this.filterTimer != null)
            {
                this.filterTimer.Stop();
                this.filterTimer.Dispose();
            }

            // AutoReset false makes the timer fire once rather than every 400 ms.
            this.filterTimer = new Timer(400) { Enabled = true, AutoReset = false };
            // Elapsed is raised off the UI thread, so the query is read and the page loaded on the
            // main thread, using the text as it is when the timer fires.
            this.filterTimer.Elapsed += (c2, e2) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (this.filterText.Text.Length >= 2)
                    {
                        Utility.CanLogScreen = false;
                        AddHistoryItem(this.filterText.Text);
                        // A new query always starts from the first slice of results.
                        CurrentPageNumber = 1;
                        this.LoadPage();
                    }
                });
            };
        }

        private void Search_Abort()
        {
            this.lstItems.IsVisible = false;
            this.pnlDiscovery.IsVisible = true;
            this.pnlSearchHistory.IsVisible = true;

            this.pnlSearchFrame.IsEnabled = true;
            this.filterText.TextColor = Color.Black;
        }

        private void Search_ButtonPressed(object sender, EventArgs e)
        {
            // Pressing search with an empty box restores the history and discovery panels instead
            // of searching.
            if (String.IsNullOrEmpty(this.filterText.Text))
            {
                this.Search_Abort();
                return;
            }

            this.filterTimer.Stop();
            this.filterTimer.Dispose();

            // Same path as typing, with a 100 ms delay instead of 400 ms.
            this.filterTimer = new Timer(100) { Enabled = true, AutoReset = false };
            this.filterTimer.Elapsed += (c2, e2) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (this.filterText.Text.Length >= 2)
                    {
                        Utility.CanLogScreen = false;
                        AddHistoryItem(this.filterText.Text);
                        CurrentPageNumber = 1;
                        this.LoadPage();
                    }
                });
            };
        }

        /// <summary>
        /// Keeps the history newest first: a search equal to the newest entry, ignoring case, is
        /// skipped, so "Shoe" after "shoe" adds nothing. Otherwise it is inserted at the front and
        /// the oldest entries are dropped until six remain, so a seventh search removes the last
        /// one. The work is synchronous; the returned task is already completed.
        /// </summary>
        private Task AddHistoryItem(String searchTxt)
        {
            var last = MainPage.UserData.SearchItemHistory.FirstOrDefault();
            if (last != null && last.Equals(searchTxt, StringComparison.OrdinalIgnoreCase))
            {
                return Task.CompletedTask;
            }

            MainPage.UserData.SearchItemHistory.Insert(0, searchTxt);

            while (MainPage.UserData.SearchItemHistory.Count > 6)
            {
                MainPage.UserData.SearchItemHistory.RemoveAt(MainPage.UserData.SearchItemHistory.Count - 1);
            }
            return Task.CompletedTask;
        }

        private void ChipHistory_SelectionChanged(object sender, ChipGroupEventArgs e)
        {
            // Only the first newly added chip counts; the assignment inside the condition copies
            // its text into the search box before the empty check, so an empty chip changes the
            // box but loads nothing.
            var chip = e.AddedChipItems.FirstOrDefault();
            if (chip != null && chip.IsSelected && !String.IsNullOrEmpty(this.filterText.Text = chip.Text))
            {
                Utility.CanLogScreen = false;
                CurrentPageNumber = 1;
                this.LoadPage();
            }
        }

        private void ChipDiscovery_SelectionChanged(object sender, ChipGroupEventArgs e)
        {
            var chip = e.AddedChipItems.FirstOrDefault();
            // Same as the history chips, but the query is not added to the history.
            if (chip != null && chip.IsSelected && !String.IsNullOrEmpty(this.filterText.Text = chip.Text))
            {
                Utility.CanLogScreen = false;
                CurrentPageNumber = 1;
                this.LoadPage();
            }
        }
        #endregion

        #region LoadPage
        /// <summary>
        /// Disables the search frame and list clicks, fills the source list if needed, rebuilds
        /// FilteredItems from SearchInItems, then passes the requested page of NrOfitems items to
        /// ActivateItems.
        /// </summary>
        private async Task LoadPage(UInt32 NrOfitems = 30)
        {
            try
            {
                this.pnlSearchFrame.IsEnabled = false;

                await this.lstItems.DisableAllClickEvents(true);

                // The source list is filled from MainPage.Data.Items only while it is empty; later
                // searches reuse the same copy.
                if (this.items.IsNullOrEmpty())
                {
                    this.items.AddRange(MainPage.Data.Items);
                }

                this.FilteredItems.Clear();
                this.FilteredItems.AddRange(this.SearchInItems());

                // Pages are 1-based: page 3 with 30 items skips 60 and takes filtered items 60 to
                // 89; a page past the end yields an empty list.
                var numberOfItems = this.FilteredItems.Skip((Int32)((this.CurrentPageNumber - 1) * NrOfitems)).Take((Int32)NrOfitems).ToList();
                await this.ActivateItems(numberOfItems);
            }
            catch (Exception exp)
            {
                // Errors are logged and not rethrown, so callers that do not await this method
                // never see them.
                Utility.LogException(exp);
            }
            finally
            {
                // Runs on success and failure alike: the idle panels are hidden and search and
                // list clicks are enabled again.
                this.pnlDiscovery.IsVisible = false;
                this.pnlSearchHistory.IsVisible = false;

                this.pnlSearchFrame.IsEnabled = true;
                await this.lstItems.DisableAllClickEvents(false);
            }
        }
        #endregion

        #region LstItems event-handlers
        void LstItems_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            // A tapped entry that is not an Item is ignored.
            this.SelectedItem = e.Item as Item;
            if (this.SelectedItem == null)
            {
                return;
            }

            lstItems.SelectedItem = this.SelectedItem;

            // Reuses the cached ListItem with the same ItemId and reloads it from the tapped
            // item's JSON; when none matches, or the cache is null, a new one is built from that
            // JSON.
            var objListItem = MainPage.Data.ListItems?.FirstOrDefault(item => item.ItemId == this.SelectedItem.JsonData.ItemId);
            if (objListItem == null)
            {
                objListItem = new ListItem(this.SelectedItem.JsonData);
            }
            else
            {
                objListItem.Load(this.SelectedItem.JsonData);
            }

            // The push is not awaited, and the list selection is cleared straight after, so the
            // row is not left selected on return.
            this.Navigation.PushAsync(new Pages.List.DetailsProduct(this.SelectedItem, new Product(objListItem)));
            lstItems.SelectedItem = null;
        }

        public void LstItems_LoadMoreOptionTapped(object sender, LoadMoreOptionTappedEventArgs e)
        {
            // Advances one page and loads the next slice; with the default size, page 2 shows
            // filtered items 30 to 59.
            this.CurrentPageNumber++;
            this.LoadPage();
            e.Cancel = false;
        }
        #endregion
    }
}
