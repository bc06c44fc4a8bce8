/*
 * Builds a reseller product page in code and binds it to a ProductsPageVM, which supplies the list
 * items, busy state, load-more command, filtering and add-to-cart. The layout is a three-row grid:
 * a search bar with filter and sort buttons, a multi-select list that loads more items on scroll,
 * and a totals strip with an add-to-cart button. The cart and sort buttons open modal pages
 * through the INavigationDispatcher service and show a busy indicator while doing so. The
 * test-service check runs at construction and again each time the page appears.
 */
using LanneVan.CustomControls;
using LanneVan.DependencyServices;
using LanneVan.Helpers;
using LanneVan.Localization;
using LanneVan.Managers;
using LanneVan.Models;
using LanneVan.Pages.Modal;
using LanneVan.ResX;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using static LanneVan.Models.DOProducts;

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList : ContentPage
    {
        private Grid pnlSearchFrame;
        private Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private Tellenex.Xam.Controls.ToolButton btnFilter;
        private Tellenex.Xam.Controls.ToolButton btnSort;
        private Tellenex.Xam.Controls.Label lblEmptyFilter;
        private SfListView lstItemsGrid;
        private Grid pnlTotal;
        private Tellenex.Xam.Controls.Label lblItemsCount2;
        private Tellenex.Xam.Controls.Label lblTotalAmount;

        public ProductsList()
        {
            // Must run first, because it creates lblEmptyFilter and the other fields that the
            // tap-recognizer code below uses.
            InitializeComponent();
            LocalizationResourceManager.Current.CultureChanged += (sender, e) => OnPropertyChanged();

            // Users allowed to operate in test get the test service base URL and the "UseTest"
            // notice; the else branch only hides the notice and leaves InstanceMrBaseUrl
            // unchanged.
            if (CustomerManager.UserCustomer.CanOperateInTest)
            {
                App.InstanceMrBaseUrl = Constants.TestServiceBaseUrl;

                ShowTextHelper.ShowText("UseTest");
            }
            else
            {
                ShowTextHelper.HideText();
            }

            // Every binding set in InitializeComponent resolves against this view model, and the
            // handlers cast BindingContext back to ProductsPageVM.
            this.BindingContext = new ProductsPageVM(Navigation);

            var tap = new TapGestureRecognizer();
            lblEmptyFilter.GestureRecognizers.Add(tap);
            tap.Tapped += lblEmptyFilter_Clicked;

        }

        /// <summary>
        /// Grid rows are 45 for search, Auto for the list and 55 for totals; frame corner radius is
        /// 5 on iOS, 10 on Android and 0 elsewhere; the load-more parameter binding passes the list
        /// view itself to LoadMoreItemsCommand.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Title = "Products";

            var cartItem = new ToolbarItem
            {
                Name = "MenuItem1",
                Icon = "cart",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Text = "Item 1"
            };
            cartItem.Clicked += btnGotoCartClicked;
            ToolbarItems.Add(cartItem);

            float frameCornerRadius = Device.RuntimePlatform == Device.iOS ? 5f
                : Device.RuntimePlatform == Device.Android ? 10f : 0f;

            var rootGrid = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition());
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });

            // Search bar row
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

            var searchOuterFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            Grid.SetRow(searchOuterFrame, 0);
            Grid.SetColumn(searchOuterFrame, 0);
            Grid.SetColumnSpan(searchOuterFrame, 3);
            searchOuterFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            pnlSearchFrame.Children.Add(searchOuterFrame);

            var searchInnerFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            Grid.SetRow(searchInnerFrame, 0);
            Grid.SetColumn(searchInnerFrame, 0);
            searchInnerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            pnlSearchFrame.Children.Add(searchInnerFrame);

            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = "Search...",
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
            filterText.TextChanged += OnFilterTextChanged;
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            pnlSearchFrame.Children.Add(filterText);

            btnFilter = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(btnFilter, 0);
            Grid.SetColumn(btnFilter, 1);
            btnFilter.Clicked += btnFilter_Clicked;
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, Tellenex.Xam.Controls.Enums.ToolIcon.Filter);
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnFilter.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.Transparent);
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
            btnSort.Clicked += btnSort_Clicked;
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, Tellenex.Xam.Controls.Enums.ToolIcon.Sort);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.Transparent);
            pnlSearchFrame.Children.Add(btnSort);

            rootGrid.Children.Add(pnlSearchFrame);

            // Empty filter message
            lblEmptyFilter = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Filter did not return any results!\n\nYou can try with another filter configuration.",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmptyFilter, 1);
            rootGrid.Children.Add(lblEmptyFilter);

            // Products list
            lstItemsGrid = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 100,
                ItemSpacing = new Thickness(3),
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                SelectionGesture = TouchGesture.Hold,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            Grid.SetRow(lstItemsGrid, 1);
            lstItemsGrid.SetBinding(SfListView.IsBusyProperty, "IsBusy");
            lstItemsGrid.SetBinding(SfListView.ItemsSourceProperty, "ProductsMore");
            lstItemsGrid.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            lstItemsGrid.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: lstItemsGrid));
            lstItemsGrid.LoadMoreTemplate = new DataTemplate(new LoadMoreTemplateLoader { root = this }.LoadDataTemplate);
            lstItemsGrid.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);
            lstItemsGrid.SelectedItemTemplate = new DataTemplate(new SelectedItemTemplateLoader { root = this }.LoadDataTemplate);
            rootGrid.Children.Add(lstItemsGrid);

            // Totals panel
            pnlTotal = new Grid
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.FromHex("#F5F5F5")
            };
            Grid.SetRow(pnlTotal, 2);
            pnlTotal.RowDefinitions.Add(new RowDefinition());
            pnlTotal.RowDefinitions.Add(new RowDefinition());
            pnlTotal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pnlTotal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var itemsPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(itemsPanel, 0);
            Grid.SetColumn(itemsPanel, 0);

            var lblItemsCaption = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                Text = "Items :",
                VerticalTextAlignment = TextAlignment.Center
            };
            itemsPanel.Children.Add(lblItemsCaption);

            lblItemsCount2 = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "0",
                VerticalTextAlignment = TextAlignment.Center
            };
            itemsPanel.Children.Add(lblItemsCount2);
            pnlTotal.Children.Add(itemsPanel);

            var totalPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(totalPanel, 1);
            Grid.SetColumn(totalPanel, 0);

            var lblTotalCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Total :",
                VerticalTextAlignment = TextAlignment.Center
            };
            totalPanel.Children.Add(lblTotalCaption);

            lblTotalAmount = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "0",
                VerticalTextAlignment = TextAlignment.Center
            };
            totalPanel.Children.Add(lblTotalAmount);
            pnlTotal.Children.Add(totalPanel);

            var btnAddItemsToCart = new Forms9Patch.StateButton
            {
                Margin = new Thickness(0),
                HeightRequest = 25,
                IsEnabled = true
            };
            Grid.SetRow(btnAddItemsToCart, 0);
            Grid.SetRowSpan(btnAddItemsToCart, 2);
            Grid.SetColumn(btnAddItemsToCart, 1);
            btnAddItemsToCart.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
            btnAddItemsToCart.Clicked += AddItemsToCart_Clicked;
            btnAddItemsToCart.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Vertical);
            btnAddItemsToCart.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
            btnAddItemsToCart.SetValue(Forms9Patch.Button.TrailingImageProperty, true);

            var addToCartState = new Forms9Patch.ButtonState();
            addToCartState.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
            addToCartState.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 18d);
            addToCartState.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
            addToCartState.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
            addToCartState.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5d);
            addToCartState.SetValue(Forms9Patch.ButtonState.TextProperty, "Add Items to Cart");
            addToCartState.SetValue(Forms9Patch.ButtonState.TextColorProperty, Color.FromHex("#FAFAFA"));

            var addToCartBackground = new Forms9Patch.Image();
            addToCartBackground.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25, -1, 25, -1));
            addToCartBackground.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.Fill);
            addToCartBackground.Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(ProductsList).Assembly);
            addToCartBackground.SetValue(Forms9Patch.Image.TintColorProperty, Color.FromHex("#D32F2F"));

            addToCartState.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, addToCartBackground);
            btnAddItemsToCart.SetValue(Forms9Patch.StateButton.DefaultStateProperty, addToCartState);
            pnlTotal.Children.Add(btnAddItemsToCart);

            rootGrid.Children.Add(pnlTotal);

            Content = rootGrid;
        }

        protected override void OnAppearing()
        {
            if (CustomerManager.UserCustomer.CanOperateInTest)
            {
                App.InstanceMrBaseUrl = Constants.TestServiceBaseUrl;

                ShowTextHelper.ShowText("UseTest");
            }
            else
            {
                ShowTextHelper.HideText();
            }
        }

        async void btnGoBackClicked(object sender, EventArgs e)
        {
            await DependencyService.Get<INavigationDispatcher>().GoBackToMainPage();
        }

        /// <summary>
        /// The indicator is turned on before navigating, and the finally block turns it off whether
        /// navigation succeeds or throws.
        /// </summary>
        async void btnGotoCartClicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().Indicator(true);
                await Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().
                    GoToCustomPage(new ResellerCartPageModal());
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().DisplayAndReportSEConnectionProblemAndGoBack(ex);
            }
            finally
            {
                Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().Indicator(false);
            }
        }

        /// <summary>
        /// An InvalidCastException from a non-ProductsPageVM context is caught below; a null
        /// context skips AddToCart through the null-conditional call.
        /// </summary>
        private void AddItemsToCart_Clicked(object sender, EventArgs e)
        {
            try
            {
                MobileExceptionAnalytics.LogEvents("ResellerProdListView", "AddItToCart-(ProductsList)",
                            DateTimeOffset.Now + ": Find Shop Info resultin product display.");

                ((ProductsPageVM)this.BindingContext)?.AddToCart();
            }
            catch (Exception ex)
            {
                // Failures show a generic error alert and log the exception to analytics.
                Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().ShowAlert(
                AlertType.Error,
                Xamarin.Forms.Application.Current.MainPage,
                AppResources.AlertTitleError, AppResources.AlertMessageGenericError, "OK");
                MobileExceptionAnalytics.LogException(ex, "ResellerProdList", "AddReceiptHeader", DateTimeOffset.Now +
                ": A Generic Exception Has occurred. Sending to Notification Center Microservice");
            }
        }

        /// <summary>
        /// Passes the sender and arguments unchanged to the view model's FilterResults.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            ((ProductsPageVM)this.BindingContext)?.FilterResults(sender, e);
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Go to sorting options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnSort_Clicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().Indicator(true);
                await Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().
                GoToCustomPage(new SortOptionsModalPage());
            }
            catch (Exception ex)
            {
                // The error code is set only when an IError service is registered, and the inner
                // exception's message is preferred over the outer one, then recorded before the
                // alert.
                if (DependencyService.Get<IError>() != null) { Constants.ErrorUICode = DependencyService.Get<IError>().GetCode(ex); }
                if (ex.InnerException != null) { Constants.ErrorUIMessage = ex.InnerException.Message; }
                else { Constants.ErrorUIMessage = ex.Message; }

                if (DependencyService.Get<IError>() != null) { DependencyService.Get<IError>().Record(Constants.ErrorUIMessage); }

                await Xamarin.Forms.DependencyService.
                        Get<INavigationDispatcher>().ShowAlert(AlertType.Error,
                        Xamarin.Forms.Application.Current.MainPage,
                        AppResources.AlertTitleNoProducts,
                AppResources.AlertMessageErrorLoadingProductPage, "OK");
            }
            finally
            {
                Xamarin.Forms.DependencyService.Get<INavigationDispatcher>().Indicator(false);
            }
        }
    }
}
