/*
 * A two-tab page for choosing a tender's suppliers. It lists the suppliers already added in one
 * tab and a searchable list of all suppliers in the other, then hands the chosen buyers to the
 * next step. The list templates get the tab view, grids and page through their parentValues
 * arrays. The search handler filters SuppliersList into the bound Suppliers collection, leaving
 * out any supplier already in the tender list.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Core;
using System.Collections.ObjectModel;
using LanneVan.Resources;
using LanneVan.Models;
using maths = System.Math;
using Tellenex.Xam.Controls;
using Syncfusion.XForms.TabView;


namespace LanneVan.Pages.Management.Tender
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AddTenderStep3 : ContentPage
    {
        public AddTenderStep3()
        {
            InitializeComponent();


            // This replaces the header count of 2 set in InitializeComponent with the user's
            // stored view type.
            tvTenderSuppliers.VisibleHeaderCount = (int)UserSettings.SupplierViewType;
        }

        /// <summary>
        /// tvTenderSuppliers is created first because every template's parentValues array captures
        /// it; creating it later would hand the templates null.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "New Tender Step 3/4";

            tvTenderSuppliers = new SfTabView { VisibleHeaderCount = 2 };

            Forms9Patch.ButtonState CreateButtonState(string text, string tintColor)
            {
                var background = new Forms9Patch.Image
                {
                    CapInsets = new Thickness(25, -1, 25, -1),
                    Fill = Forms9Patch.Fill.Fill,
                    Source = (ImageSource)((Xamarin.Forms.Xaml.IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.btn_white" }).ProvideValue(null),
                    TintColor = Color.FromHex(tintColor)
                };
                return new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = text,
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = background
                };
            }

            // Suppliers added to the tender
            var suppliersGrid = new Grid();
            suppliersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            suppliersGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });

            var suppliersTab = new SfTabItem
            {
                Title = "Suppliers",
                TitleFontSize = 18
            };

            lblNoTenderSuppliers = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = "No suppliers added to tender! Please select a supplier to continue.",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            suppliersGrid.Children.Add(lblNoTenderSuppliers);

            lstTenderSuppliers = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = false,
                ItemSize = 75,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lstTenderSuppliers, 0);
            lstTenderSuppliers.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var tenderSuppliersItemTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)tenderSuppliersItemTemplate).LoadTemplate = new TenderSuppliersItemTemplate
            {
                parentValues = new object[] { tenderSuppliersItemTemplate, lstTenderSuppliers, suppliersGrid, suppliersTab, tvTenderSuppliers, this },
                root = this
            }.LoadDataTemplate;
            lstTenderSuppliers.ItemTemplate = tenderSuppliersItemTemplate;

            var tenderSuppliersSelectedItemTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)tenderSuppliersSelectedItemTemplate).LoadTemplate = new TenderSuppliersSelectedItemTemplate
            {
                parentValues = new object[] { tenderSuppliersSelectedItemTemplate, lstTenderSuppliers, suppliersGrid, suppliersTab, tvTenderSuppliers, this },
                root = this
            }.LoadDataTemplate;
            lstTenderSuppliers.SelectedItemTemplate = tenderSuppliersSelectedItemTemplate;
            suppliersGrid.Children.Add(lstTenderSuppliers);

            btnContinue = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = true,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = CreateButtonState("Continue", "#43A047"),
                DisabledState = CreateButtonState("Continue", "#607D8B")
            };
            Grid.SetRow(btnContinue, 1);
            btnContinue.Clicked += btnCreateNowClicked;
            suppliersGrid.Children.Add(btnContinue);

            suppliersTab.Content = suppliersGrid;
            tvTenderSuppliers.Items.Add(suppliersTab);

            // List of all suppliers
            var supplierListGrid = new Grid { Padding = new Thickness(0, 5, 0, 0) };
            supplierListGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            supplierListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            supplierListGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });

            var supplierListTab = new SfTabItem
            {
                Title = "Supplier List",
                TitleFontSize = 18
            };

            pnlSearchFrame = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 0
            };
            Grid.SetRow(pnlSearchFrame, 0);
            pnlSearchFrame.RowDefinitions.Add(new RowDefinition { Height = 45 });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });

            float searchFrameCornerRadius = Device.RuntimePlatform == Device.iOS ? 5 : Device.RuntimePlatform == Device.Android ? 10 : 0;

            var searchFrameBackground = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = searchFrameCornerRadius
            };
            Grid.SetRow(searchFrameBackground, 0);
            Grid.SetColumn(searchFrameBackground, 0);
            Grid.SetColumnSpan(searchFrameBackground, 2);
            searchFrameBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            pnlSearchFrame.Children.Add(searchFrameBackground);

            var searchFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = searchFrameCornerRadius
            };
            Grid.SetRow(searchFrame, 0);
            Grid.SetColumn(searchFrame, 0);
            searchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            pnlSearchFrame.Children.Add(searchFrame);

            filterText = new ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                CornerRadius = 5,
                EnableCustomStyle = true,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = "Search...",
                PlaceholderColor = Color.FromHex("#BDBDBD"),
                RoundBackgroundColor = Color.Transparent,
                StrokeColor = Color.Transparent
            };
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetDynamicResource(ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            filterText.TextChanged += OnFilterTextChanged;
            pnlSearchFrame.Children.Add(filterText);

            btnSort = new ToolButton
            {
                Padding = new Thickness(5),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort,
                PressedColor = Color.Red,
                TintColor = Color.Transparent,
                WidthRequest = 40
            };
            Grid.SetRow(btnSort, 0);
            Grid.SetColumn(btnSort, 1);
            btnSort.Clicked += btnSort_Clicked;
            pnlSearchFrame.Children.Add(btnSort);

            supplierListGrid.Children.Add(pnlSearchFrame);

            lstSuppliers = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 75,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lstSuppliers, 1);
            lstSuppliers.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var suppliersItemTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)suppliersItemTemplate).LoadTemplate = new SuppliersItemTemplate
            {
                parentValues = new object[] { suppliersItemTemplate, lstSuppliers, supplierListGrid, supplierListTab, tvTenderSuppliers, this },
                root = this
            }.LoadDataTemplate;
            lstSuppliers.ItemTemplate = suppliersItemTemplate;

            var suppliersSelectedItemTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)suppliersSelectedItemTemplate).LoadTemplate = new SuppliersSelectedItemTemplate
            {
                parentValues = new object[] { suppliersSelectedItemTemplate, lstSuppliers, supplierListGrid, supplierListTab, tvTenderSuppliers, this },
                root = this
            }.LoadDataTemplate;
            lstSuppliers.SelectedItemTemplate = suppliersSelectedItemTemplate;
            supplierListGrid.Children.Add(lstSuppliers);

            btnAddSupplierToList = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = CreateButtonState("Add selected to Tender", "#1976D2"),
                DisabledState = CreateButtonState("Add selected to Tender", "#607D8B")
            };
            Grid.SetRow(btnAddSupplierToList, 2);
            btnAddSupplierToList.Clicked += btnAddSupplierToListClicked;
            supplierListGrid.Children.Add(btnAddSupplierToList);

            supplierListTab.Content = supplierListGrid;
            tvTenderSuppliers.Items.Add(supplierListTab);

            Content = tvTenderSuppliers;
        }

        public async void btnCreateNowClicked(object sender, System.EventArgs e)
        {
            // The tender list holds Buyer items, while the search list holds BuyerView items.
            if (lstTenderSuppliers.ItemsSource.Cast<Buyer>().Count() == 0)
            {
                await DisplayAlert(Translations.Tender, "Please add at least 1 supplier to your tender", Translations.OkButton);
                return;
            }
            // Disabling the button before the awaits keeps a second tap from pushing step 4 again
            // during navigation.
            btnContinue.IsEnabled = false;
            // The buyers are copied into a new collection, so later changes to the list's source
            // do not change the tender's collection.
            App.CurrentTender.Buyers = new ObservableCollection<Buyer>(lstTenderSuppliers.ItemsSource.Cast<Buyer>());
            await Global.NavigationPage.PushAsync(new AddTenderStep4());
        }
        public ObservableCollection<BuyerView> Suppliers { get; set; } = new ObservableCollection<BuyerView>();

        public List<int> BuyerIDSInput { get; set; } = new List<int>();
        
        public string filterTextString { get; set; }

        static void OnBuyerGroupTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The property-changed callback is static, so the page instance comes from the
            // bindable argument.
            var View = bindable as AddTenderStep3;

            View.NoSuppliersToShow = false;
            if (View.Suppliers.Any(x => x.IsSelected))
                View.btnAddSupplierToList.IsEnabled = true;
            View.Suppliers.Clear();

            PeformNewSearch(View);
        }


        async Task searchBar_TextChanged(object newValue)
        {
            try
            {
                // If the text has not changed, the method returns early and the list is left as it
                // is.
                if (filterTextString == newValue as string) return;

                filterTextString = newValue as string;

                ObservableCollection<BuyerView> tempViews = new ObservableCollection<BuyerView>();

                foreach (var sup in SuppliersList)
                {
                    // A supplier matches when the text is found, ignoring case, in its display
                    // name, place, email or phone. The place is checked only when there is a
                    // permanent address. Suppliers whose ID is already a BuyerID in the tender are
                    // left out.
                    if ((String.IsNullOrEmpty(filterTextString)
                    || sup.ViewCompanyDisplayName.ToLower().Contains(filterTextString.ToLower())
                    || (sup.PermanentAddress != null && sup.PermanentAddress.Place.ToLower().Contains(filterTextString.ToLower()))
                    || sup.ViewContactEmail.ToLower().Contains(filterTextString.ToLower())
                    || sup.ViewContactPhone.ToLower().Contains(filterTextString.ToLower()))
                      && !lstTenderSuppliers.ItemsSource.Cast<Buyer>().Any(x => x.BuyerID == sup.ID))
                        tempViews.Add(sup);
                }

                for (int i = 0; i < tempViews.Count; i++)
                {
                    //remove not found suppliers
                    for (int j = 0; j < Suppliers.Count; j++)
                    {
                        if (!tempViews.Any(x => x.ID == Suppliers[j].ID))
                        {
                            Suppliers.RemoveAt(j);
                            j--;
                            continue;
                        }
                    }
                    // This check is skipped when the current row's name is empty. Example:
                    // Suppliers [A, C] and matches [A, B, C]. At i=1, C differs from B; "b" sorts
                    // before "c", so B is inserted at 1, giving [A, B, C].
                    if (i < Suppliers.Count && !String.IsNullOrEmpty(Suppliers[i].ViewCompanyDisplayName) && Suppliers[i].ViewCompanyDisplayName.ToLower() != tempViews[i].ViewCompanyDisplayName.ToLower())
                    {
                        for (int j = i; j < Suppliers.Count; j++)
                        {
                            if (String.Compare(tempViews[i].ViewCompanyDisplayName.ToLower(), Suppliers[j].ViewCompanyDisplayName.ToLower(),StringComparison.InvariantCulture) < 0)
                            {
                                Suppliers.Insert(i, tempViews[i]);
                                break;
                            }
                        }
                        if (Suppliers.Count == i)
                        {
                            Suppliers.Add(tempViews[i]);
                        }
                    }
                    if (i >= Suppliers.Count)
                    {
                        Suppliers.Add(tempViews[i]);
                    }
                }

                // If there are no matches, or more rows than matches are left after the merge, the
                // visible list is emptied.
                if (tempViews.Count == 0 || tempViews.Count < Suppliers.Count)
                    Suppliers.Clear();

                // Example: with 12 suppliers and no filter text, the search panel is hidden; once
                // text is typed, it stays visible.
                pnlSearchFrame.IsVisible = Suppliers.Count < 10 || !String.IsNullOrEmpty(filterTextString);
                lstSuppliers.EndPullToRefresh();
            }
            catch (Exception e)
            {
                await this.DisplayAlert(Translations.Warning, e.HandleIOSNatEx(), "Ok");
            }
        }

        

    }
}
