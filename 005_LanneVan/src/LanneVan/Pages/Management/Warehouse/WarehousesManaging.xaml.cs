/*
 * Builds, in code, a page that assigns employees to warehouses and saves those assignments through
 * WarehousesApi. On appearing it loads the company's active accounts and registers each distinct
 * warehouse found on them with WarehousesApi.New. It then shows WarehousesApi's list, expands the
 * group for each warehouse and selects the first entry. Selecting a warehouse preselects the
 * employees whose account warehouse has the same ID. Save checks that the name is unique and that
 * at least one employee is selected, then sends the warehouse with the selected account IDs. The
 * employee and warehouse panels share one grid cell, the sort buttons swap which one is visible,
 * and each panel's search bar filters its own list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LanneVan.Infrastructure.Backend;
using LanneVan.Logic.Restful;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Warehouse
{
    using Warehouse = LanneVan.Models.Warehouse;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarehousesManaging : ContentPage
    {
        /// <summary>
        /// pnlAcc and pnlWH are both placed in root row 0, column 0, so only their IsVisible flags
        /// decide which one the user sees; the two sort button handlers flip those flags.
        /// </summary>
        private Grid pnlAcc;
        private Grid pnlAccSearchFrame;
        private Tellenex.Xam.Controls.ExtendedSearchBar filterAccText;
        private Tellenex.Xam.Controls.ToolButton btnAccSort;
        private Tellenex.Xam.Controls.Label lblNoTeamMembers;
        /// <summary>
        /// Allows multiple selection; its SelectedItems is filled by warehouse selection and turned
        /// into account IDs on Save.
        /// </summary>
        private SfListView lstEmployees;
        private Grid pnlWH;
        private Grid pnlWHSearchFrame;
        private Tellenex.Xam.Controls.ExtendedSearchBar filterWHText;
        private Tellenex.Xam.Controls.ToolButton btnWHSort;
        private Tellenex.Xam.Controls.Label lblEmpty;
        private SfListView lstWarehouses;
        private Tellenex.Xam.Controls.Button btnSave;

        public WarehousesManaging()
        {
            // Calls the private method below, which builds the whole view tree in code; every
            // control field is null until it has run.
            InitializeComponent();
        }

        /// <summary>
        /// Root row 0 holds both panels stacked in the same cell, and row 2 holds the Save button.
        /// Inside each panel the message label and the list share row 1, so toggling their
        /// visibility swaps one for the other. Every item template gets this page as its root. At
        /// start only the warehouse panel and its search frame are visible.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("hideifnullconverter", new LanneVan.Converters.HideIfBindingNullConverter());
            Title = Translate("Warehouse Managing");

            var root = new Grid { Padding = new Thickness(5) };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = 40 });

            // Employees panel
            pnlAcc = new Grid { IsVisible = false };
            pnlAcc.RowDefinitions.Add(new RowDefinition { Height = 45 });
            pnlAcc.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pnlAcc.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pnlAcc.RowDefinitions.Add(new RowDefinition { Height = 40 });

            filterAccText = new Tellenex.Xam.Controls.ExtendedSearchBar();
            filterAccText.TextChanged += filterAccText_TextChanged;
            btnAccSort = new Tellenex.Xam.Controls.ToolButton();
            btnAccSort.Clicked += btnAccSort_Clicked;
            pnlAccSearchFrame = CreateSearchFrame(filterAccText, btnAccSort);
            pnlAccSearchFrame.IsVisible = false;
            pnlAcc.Children.Add(pnlAccSearchFrame, 0, 0);

            lblNoTeamMembers = CreateMessageLabel();
            lblNoTeamMembers.Text = Translate("Label.NoTeamMembers");
            pnlAcc.Children.Add(lblNoTeamMembers, 0, 1);

            lstEmployees = new SfListView
            {
                IsVisible = true,
                ItemSize = 75,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lstEmployees.SetBinding(SfListView.ItemsSourceProperty, "Items");
            lstEmployees.ItemTemplate = new DataTemplate(new EmployeeItemTemplate { root = this }.LoadDataTemplate);
            lstEmployees.SelectedItemTemplate = new DataTemplate(new EmployeeSelectedItemTemplate { root = this }.LoadDataTemplate);
            pnlAcc.Children.Add(lstEmployees, 0, 1);

            root.Children.Add(pnlAcc, 0, 0);

            // Warehouses panel
            pnlWH = new Grid { IsVisible = true };
            pnlWH.RowDefinitions.Add(new RowDefinition { Height = 45 });
            pnlWH.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pnlWH.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pnlWH.RowDefinitions.Add(new RowDefinition { Height = 40 });

            filterWHText = new Tellenex.Xam.Controls.ExtendedSearchBar();
            filterWHText.TextChanged += filterWHText_TextChanged;
            btnWHSort = new Tellenex.Xam.Controls.ToolButton();
            btnWHSort.Clicked += btnWHSort_Clicked;
            pnlWHSearchFrame = CreateSearchFrame(filterWHText, btnWHSort);
            pnlWH.Children.Add(pnlWHSearchFrame, 0, 0);

            lblEmpty = CreateMessageLabel();
            lblEmpty.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblEmpty.Text = "There is no warehouse added yet! ";
            pnlWH.Children.Add(lblEmpty, 0, 1);

            lstWarehouses = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 65,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lstWarehouses.SetBinding(SfListView.ItemsSourceProperty, "Items");
            lstWarehouses.SelectionChanged += lstWarehouses_SelectionChanged;
            lstWarehouses.ItemTemplate = new DataTemplate(new WarehouseItemTemplate { root = this }.LoadDataTemplate);
            lstWarehouses.SelectedItemTemplate = new DataTemplate(new WarehouseSelectedItemTemplate { root = this }.LoadDataTemplate);
            pnlWH.Children.Add(lstWarehouses, 0, 1);

            root.Children.Add(pnlWH, 0, 0);

            btnSave = new Tellenex.Xam.Controls.Button
            {
                FontSize = 16,
                HeightRequest = 40,
                Text = Translate("Button.Save")
            };
            btnSave.Clicked += btnSave_Clicked;
            root.Children.Add(btnSave, 0, 2);

            Content = root;
        }

        /// <summary>
        /// Returns a one-row grid with two columns. An outer frame spans both columns as a
        /// backdrop, an inner frame sits behind the search bar in the star column, and the sort
        /// button goes in the 50-wide column. Grid children added later draw over earlier ones, so
        /// adding the frames first and the search bar after them keeps the bar on top. The passed
        /// controls are styled in place, and the caller keeps its own references to them.
        /// </summary>
        private Grid CreateSearchFrame(Tellenex.Xam.Controls.ExtendedSearchBar searchBar, Tellenex.Xam.Controls.ToolButton sortButton)
        {
            var searchFrame = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 0
            };
            searchFrame.RowDefinitions.Add(new RowDefinition { Height = 45 });
            searchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });

            var outerFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = SearchFrameCornerRadius()
            };
            // Colors come from dynamic resources, so they follow runtime changes to these keys
            // rather than being fixed here.
            outerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            Grid.SetColumnSpan(outerFrame, 2);
            searchFrame.Children.Add(outerFrame, 0, 0);

            var innerFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = SearchFrameCornerRadius()
            };
            innerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            searchFrame.Children.Add(innerFrame, 0, 0);

            searchBar.Margin = new Thickness(5, 0, 5, 0);
            searchBar.BackgroundColor = Color.Transparent;
            searchBar.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            searchBar.CornerRadius = 5;
            searchBar.EnableCustomStyle = true;
            searchBar.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            searchBar.FontSize = 16;
            searchBar.HeightRequest = 50;
            searchBar.Placeholder = "Search...";
            searchBar.PlaceholderColor = Color.FromHex("#BDBDBD");
            searchBar.RoundBackgroundColor = Color.Transparent;
            searchBar.StrokeColor = Color.Transparent;
            searchBar.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            searchFrame.Children.Add(searchBar, 0, 0);

            sortButton.Padding = new Thickness(5);
            sortButton.HeightRequest = 40;
            sortButton.WidthRequest = 40;
            sortButton.HorizontalOptions = LayoutOptions.Start;
            sortButton.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
            sortButton.PressedColor = Color.Red;
            sortButton.TintColor = Color.Transparent;
            searchFrame.Children.Add(sortButton, 1, 0);

            return searchFrame;
        }

        /// <summary>
        /// Each call returns a new label that is hidden, centered and word-wrapped; callers set
        /// Text and show it when their list has nothing to display.
        /// </summary>
        private Tellenex.Xam.Controls.Label CreateMessageLabel()
        {
            return new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Gives 5 on iOS, 10 on Android and 0 on any other platform.
        /// </summary>
        private static float SearchFrameCornerRadius()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return 5;
                case Device.Android:
                    return 10;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Resolves the key by calling MLExtension as a markup extension with a null service
        /// provider; the explicit cast throws if the result is not a string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The selection is read with as Warehouse, so nothing happens when there is no selection
        /// or the selected item has another type. The checks run in order: first a duplicate name
        /// by ID, name and company, then at least one selected employee. If either fails, a warning
        /// is shown and the method stops before the save call.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            var data = lstWarehouses.SelectedItem as Warehouse;
            if (data == null)
            {
                return;
            }

            var result = await WarehousesApi.IsNameAlreadyExists(data.ID, data.Name, data.CompanyID);

            if (result == true)
            {
                await Controls.MessageBox.ShowAsync(AppResources.MsgGeneralWarning, AppResources.MsgWHNameAlreadyExists);
                return;
            }


            if (lstEmployees.SelectedItems.Count == 0)
            {
                await Controls.MessageBox.ShowAsync(AppResources.MsgGeneralWarning, AppResources.MsgWHSelectEmployees);
                return;
            }
            await WarehousesApi.Save(data, GetSelectedAccountIDs(), User.App.ID);

            // ItemIndex is read by reflection, so the selected item's runtime type must expose a
            // public ItemIndex property. Its value indexes DisplayItems, and the entry at that
            // position becomes the selection.
            var index = lstWarehouses.SelectedItem.GetType().GetProperty("ItemIndex").GetValue(lstWarehouses.SelectedItem, null);
            lstWarehouses.SelectedItem = lstWarehouses.DataSource.DisplayItems[(int)index];
            // The Save button is hidden once a save has completed.
            btnSave.IsVisible = false;

        }

        /// <summary>
        /// The order matters. lstEmployees.ItemsSource must be set before NewWarehouses, which
        /// reads it. WarehousesApi.ToList() is taken only after NewWarehouses has registered the
        /// account warehouses, so those warehouses appear in the list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            lblEmpty.IsVisible = false;
            lblNoTeamMembers.IsVisible = false;

            // Both sources are later cast with as IList<Account> or IList<Warehouse>; a source of
            // another type turns the cast into null, and the Count checks below then throw.
            lstEmployees.ItemsSource = AccountsApi.GetAllActiveForCompany();

            // The empty list replaces any items left from a previous appearance before the list is
            // rebuilt.
            lstWarehouses.ItemsSource = new List<Warehouse>();
            NewWarehouses();
            lstWarehouses.ItemsSource = WarehousesApi.ToList();
            ExpandWarehouse(true);

            // Exactly one active account counts as having no team members, and the label then
            // takes the employee list's place.
            if ((lstEmployees.ItemsSource as IList<Account>).Count == 1)
            {
                lblNoTeamMembers.IsVisible = true;
                lstEmployees.IsVisible = false;
            }

            if ((lstWarehouses.ItemsSource as IList<Warehouse>).Count == 0)
            {
                lblEmpty.IsVisible = true;
            }
        }

        /// <summary>
        /// For each warehouse in ItemsSource, expands the first non-empty group whose key string
        /// equals the warehouse name, so the grouping must be keyed by name. With selectAll true it
        /// selects the first display item. Otherwise it selects each non-JSON display item whose
        /// copied ID, Name, CompanyID, CreatedBy and DateCreatedUTC are reported by
        /// WarehousesApi.Contains. Any exception, such as an empty DisplayItems when selectAll is
        /// true, is logged and not rethrown.
        /// </summary>
        private void ExpandWarehouse(bool selectAll)
        {
            try
            {
                foreach (var warehouse in lstWarehouses.ItemsSource as IList<Warehouse>)
                {
                    var headre = lstWarehouses.DataSource.GroupResults.Collection.Where(a => a.ItemCount > 0).FirstOrDefault(a => a.Key.ToString() == (warehouse as Warehouse).Name);
                    var index = lstWarehouses.DataSource.GroupResults.Collection.IndexOf(headre);
                    lstWarehouses.ExpandGroup(index);
                }


                if (selectAll)
                {
                    lstWarehouses.SelectedItem = lstWarehouses.DataSource.DisplayItems[0];
                }
                else
                {
                    foreach (var item in lstWarehouses.DataSource.DisplayItems)
                    {
                        var type = item.GetType();
                        if (type == typeof(Newtonsoft.Json.Linq.JObject) || type == typeof(Newtonsoft.Json.Linq.JArray))
                        {
                            continue;
                        }
                        // dynamic resolves these members at runtime, so an item lacking one of
                        // them throws, and the catch below logs it.
                        dynamic itm = item;
                        var dump = new Warehouse()
                        {
                            ID = itm.ID,
                            Name = itm.Name,
                            CompanyID = itm.CompanyID,
                            CreatedBy = itm.CreatedBy,
                            DateCreatedUTC = itm.DateCreatedUTC,
                        };
                        if (WarehousesApi.Contains(dump))
                        {
                            lstWarehouses.SelectedItems.Add(lstWarehouses.DataSource.DisplayItems[(int)itm.ItemIndex]);
                        }

                        lstEmployees.RefreshView();
                    }
                }

            }
            catch (Exception ex)
            {
                // The log write is not awaited; its task is discarded.
                _ = Logger.Current.WriteAsync(Severity.Error, ex.Message);
            }
        }

        /// <summary>
        /// Filters warehouses whose non-null Name contains the search text, ignoring case; for
        /// example, "ware" matches "Main Warehouse". After the refresh it re-expands the groups and
        /// reselects the first item. Any exception is swallowed.
        /// </summary>
        private void filterWHText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var searchText = filterWHText.Text;

                Predicate<object> anonymousFnc = (object o) =>
                ((o as Warehouse).Name != null ? (o as Warehouse).Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1 : false);

                // The previous filter is always cleared first, so empty text leaves no filter and
                // the full list shows again.
                if (lstWarehouses.DataSource.Filter != null)
                    lstWarehouses.DataSource.Filter = null;

                if (searchText.Length > 0)
                {
                    lstWarehouses.DataSource.Filter = anonymousFnc;
                }
                lstWarehouses.DataSource.RefreshFilter();
                ExpandWarehouse(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works the same way for employees, matching against the joined "Firstname Lastname". For
        /// Ann Lee the joined string is "Ann Lee", so "n l" matches. Accounts missing either name
        /// part give an empty string and never match a non-empty search.
        /// </summary>
        private void filterAccText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var searchText = filterAccText.Text;

                Predicate<object> anonymousFnc = (object o) =>
                FullnameCombined(o as Account).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1;

                if (lstEmployees.DataSource.Filter != null)
                    lstEmployees.DataSource.Filter = null;

                if (searchText.Length > 0)
                {
                    lstEmployees.DataSource.Filter = anonymousFnc;
                }

                lstEmployees.DataSource.RefreshFilter();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Passes to WarehousesApi.New each warehouse attached to a loaded account and skips
        /// accounts without one. Distinct uses Warehouse's equality, so a single instance shared by
        /// several accounts is registered once.
        /// </summary>
        private void NewWarehouses()
        {
            var collection = new List<Warehouse>();
            foreach (var account in lstEmployees.ItemsSource as IList<Account>)
            {
                if (account.Warehouse == null)
                {
                    continue;
                }
                collection.Add(account.Warehouse);
            }

            foreach (var warehouse in collection.Distinct())
            {
                WarehousesApi.New(warehouse);
            }
        }

        /// <summary>
        /// Collects the ID of each selected employee in SelectedItems order. Every selected item
        /// must be an Account, because the as cast gives null otherwise and reading ID then throws.
        /// </summary>
        List<int> GetSelectedAccountIDs()
        {
            List<int> ids = new List<int>();
            foreach (var account in lstEmployees.SelectedItems)
            {
                ids.Add((account as Account).ID);
            }
            return ids;
        }

        /// <summary>
        /// Returns "Firstname Lastname", or an empty string when the account, its person or either
        /// name is null or empty; for example, Firstname "Ann" with an empty Lastname gives "".
        /// </summary>
        string FullnameCombined(Account account)
        {
            if (account == null ||
               account.Person == null ||
               string.IsNullOrEmpty(account.Person.Firstname) ||
               string.IsNullOrEmpty(account.Person.Lastname))
            {
                return string.Empty;
            }

            return account.Person.Firstname + " " + account.Person.Lastname;
        }

        /// <summary>
        /// An empty selection, or a first added item whose ID is null, clears the employee
        /// selection. A JObject item is ignored. Otherwise the item is copied into a Warehouse
        /// through dynamic, and each account whose warehouse ID equals its ID is added to the
        /// existing employee selection.
        /// </summary>
        private void lstWarehouses_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.AddedItems == null ||
                e.AddedItems.Count == 0 ||
                (e.AddedItems[0] as Warehouse).ID == null)
            {
                lstEmployees.SelectedItems = new ObservableCollection<object>();
                return;
            }

            var type = e.AddedItems[0].GetType();
            if (type == typeof(Newtonsoft.Json.Linq.JObject))
            {
                return;
            }
            dynamic itm = e.AddedItems[0];
            var data = new Warehouse()
            {
                ID = itm.ID,
                Name = itm.Name,
                CompanyID = itm.CompanyID,
                CreatedBy = itm.CreatedBy,
                DateCreatedUTC = itm.DateCreatedUTC,
            };

            if (data.ID == null)
            {
                lstEmployees.SelectedItems = new ObservableCollection<object>();
                return;
            }

            foreach (var account in lstEmployees.ItemsSource as IList<Account>)
            {
                if (account.Warehouse == null)
                {
                    continue;
                }
                if (account.Warehouse.ID == data.ID)
                {
                    lstEmployees.SelectedItems.Add(account);
                }
            }
            // Re-applies the current employee search after the selection changes.
            lstEmployees.DataSource.RefreshFilter();

            // When at most one item is displayed, accounts whose warehouse has no ID yet are
            // selected as well, in addition to the matches above.
            if (lstWarehouses.DataSource.DisplayItems.Count <= 1)
            {
                foreach (var account in lstEmployees.ItemsSource as IList<Account>)
                {
                    if (account.Warehouse == null)
                    {
                        continue;
                    }
                    if (account.Warehouse.ID == null)
                    {
                        lstEmployees.SelectedItems.Add(account);
                    }
                }
            }
        }

        /// <summary>
        /// Flips all four visibility flags, which swaps the visible panel and search frame. From
        /// the start state, one click shows the employee panel and hides the warehouses.
        /// </summary>
        private void btnAccSort_Clicked(object sender, EventArgs e)
        {
            try
            {
                pnlWH.IsVisible = !pnlWH.IsVisible;
                pnlWHSearchFrame.IsVisible = !pnlWHSearchFrame.IsVisible;

                pnlAcc.IsVisible = !pnlAcc.IsVisible;
                pnlAccSearchFrame.IsVisible = !pnlAccSearchFrame.IsVisible;
            }
            catch (Exception ex)
            {
                Logger.Current.WriteAsync(Severity.Error, $"{ this.GetType().Name} - {MethodBase.GetCurrentMethod().Name} - {ex.Message}");
            }
        }

        /// <summary>
        /// Flips the same four flags as btnAccSort_Clicked in a different order, which gives the
        /// same result, so either button swaps the panels.
        /// </summary>
        private void btnWHSort_Clicked(object sender, EventArgs e)
        {
            try
            {
                pnlAcc.IsVisible = !pnlAcc.IsVisible;
                pnlAccSearchFrame.IsVisible = !pnlAccSearchFrame.IsVisible;

                pnlWH.IsVisible = !pnlWH.IsVisible;
                pnlWHSearchFrame.IsVisible = !pnlWHSearchFrame.IsVisible;

            }
            catch (Exception ex)
            {
                _ = Logger.Current.WriteAsync(Severity.Error, $"{ this.GetType().Name} - {MethodBase.GetCurrentMethod().Name} - {ex.Message}");
            }
        }
    }
}
