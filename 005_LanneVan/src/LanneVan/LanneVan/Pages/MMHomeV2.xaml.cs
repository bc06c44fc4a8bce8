/*
 * Runs a tabbed home screen whose footer buttons choose which embedded content view is visible and
 * which footer icon and label are highlighted. The constructor wires tap gestures and
 * MessagingCenter messages to SwapTabs and the badge methods, loads theme colours, then opens tab
 * 1. SwapTabs resets every footer item through HideAll before highlighting the chosen one and, for
 * most tabs, awaits that view's own OnAppearing so it can load its data. The QR button passes the
 * scanned text to SearchQR, which asks the server what the code refers to and, based on the
 * returned type name, pushes a detail page or shows a dialog. The colour fields and currentTab are
 * shared state: the theme message rereads the colours and reapplies the current tab without
 * changing which view is visible.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common;
using LanneVan.Pages.Common.Cart;
using LanneVan.Pages.Common.ContentViews;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.Customer.ContentViews;
using LanneVan.Pages.HomeStream.ContentViews;
using LanneVan.Pages.Management;
using LanneVan.Pages.Management.Samples;
using LanneVan.Pages.Management.Stock;
using LanneVan.Pages.Search;
using LanneVan.Pages.Supplier;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MMHomeV2 : ContentPage
    {
        /// <summary>
        /// Fallback colours that hold only until UpdateThemeColors runs in the constructor, before
        /// the first SwapTabs, and replaces them with application resource values.
        /// </summary>
        Color SelectedButtonBgColor = Color.FromHex("#B5BCC2");
        Color SelectedButtonColor = Color.FromHex("#455A64");
        Color DefaultButtonColor = Color.FromHex("#B5BCC2");

        /// <summary>
        /// Number of the tab last passed to SwapTabs (1 home, 2 categories, 3 products, 4 cart, 5
        /// more, 6 operation, 7 stores); both the home double tap and the theme_update message read
        /// it.
        /// </summary>
        int currentTab { get; set; }

        /// <summary>
        /// Makes the home stream load only once in OnAppearing, so coming back to this page does
        /// not reload it.
        /// </summary>
        bool isLoaded = false;

        public MMHomeV2()
        {
            InitializeComponent();

            // The footer depends on the account type. Because && binds tighter than ||, the test
            // reads 1 or (3 to 6), so types 1, 3, 4, 5 and 6 get the operation button, and any
            // other type, such as 2, gets the store locations button. With no logged-in user, both
            // buttons keep their XAML visibility.
            if (Settings.IsUserLogged && App.LoggedUser != null)
            {
                var newValue = App.LoggedUser.Account.TypeID;
                if (newValue == 1 || newValue >= 3 && newValue <= 6)
                {
                    btnOperation.IsVisible = true;
                    btnStoreLocations.IsVisible = false;
                }
                else
                {
                    btnOperation.IsVisible = false;
                    btnStoreLocations.IsVisible = true;

                }
            }
            
            // A single tap on home switches to tab 1. A second recognizer on the same button
            // requires two taps and scrolls the stream to the top.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(1);
            };
            btnHome.GestureRecognizers.Add(tapGestureRecognizer);

            // The double tap checks currentTab, so it scrolls only when the home stream is the
            // current tab.
            var tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.NumberOfTapsRequired = 2;
            tapGestureRecognizer5.Tapped += (s, e) =>
            {
                // handle the tap
                if (currentTab == 1)
                    view_mystream.ScrollToTop();
            };
            btnHome.GestureRecognizers.Add(tapGestureRecognizer5);

            var tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(2);
            };
            btnCatView.GestureRecognizers.Add(tapGestureRecognizer3);

            var tapGestureRecognizer4 = new TapGestureRecognizer();
            tapGestureRecognizer4.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(3);
            };
            btnProducs.GestureRecognizers.Add(tapGestureRecognizer4);

            // The cart button does not switch tabs. It pushes a separate CartPage, so no footer
            // tap here passes tab 4 to SwapTabs.
            var tapGestureRecognizer6 = new TapGestureRecognizer();
            tapGestureRecognizer6.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new CartPage());
            };
            btnCart.GestureRecognizers.Add(tapGestureRecognizer6);

            var tapGestureRecognizer7 = new TapGestureRecognizer();
            tapGestureRecognizer7.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(5);
            };
            btnMore.GestureRecognizers.Add(tapGestureRecognizer7);

            var tapGestureRecognizer9 = new TapGestureRecognizer();
            tapGestureRecognizer9.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(6);
            };
            btnOperation.GestureRecognizers.Add(tapGestureRecognizer9);

            var tapGestureRecognizer10 = new TapGestureRecognizer();
            tapGestureRecognizer10.Tapped += (s, e) =>
            {
                // handle the tap
                SwapTabs(7);
            };
            btnStoreLocations.GestureRecognizers.Add(tapGestureRecognizer10);

            // Each Subscribe is preceded by an Unsubscribe for the same sender type and message on
            // this instance. That removes any earlier registration, so the handler runs once per
            // message.
            MessagingCenter.Unsubscribe<Page>(this, "reset_hometab");
            MessagingCenter.Subscribe<Page>(this, "reset_hometab", (sender) =>
            {
                SwapTabs(1);
            });
         
            MessagingCenter.Unsubscribe<Page>(this, "notification_update");
            MessagingCenter.Subscribe<Page>(this, "notification_update", (sender) =>
            {
                UpdateNotificationBedge();
            });

            MessagingCenter.Unsubscribe<Page>(this, "cart_update");
            MessagingCenter.Subscribe<Page>(this, "cart_update", (sender) =>
            {
                UpdateCartItemCountBedge();
            });

            MessagingCenter.Unsubscribe<Page>(this, "customer_show_product_tab");
            MessagingCenter.Subscribe<Page>(this, "customer_show_product_tab", (sender) =>
            {
                SwapTabs(3);
            });
            // After a theme change, the colours are reread first, and then the current tab is
            // reapplied with VisualUpdatesOnly set. HideAll therefore changes only footer tints,
            // although tabs 2, 3, 6 and 7 still await their view's OnAppearing.
            MessagingCenter.Unsubscribe<Page>(this, "theme_update");
            MessagingCenter.Subscribe<Page>(this, "theme_update", (sender) =>
            {
                UpdateThemeColors();
                SwapTabs(currentTab, true);
            });

            // The colours must be loaded before the first SwapTabs, because it paints the footer
            // with them.
            UpdateThemeColors();

            SwapTabs(1);

            // The badges are set once here from App.LoggedUser and afterwards only when the
            // notification_update or cart_update messages arrive.
            UpdateNotificationBedge();
            UpdateCartItemCountBedge();
        }

        /// <summary>
        /// Casts three resource entries to Color. A missing key or a value of another type throws
        /// here, and this method runs both in the constructor and on theme_update.
        /// </summary>
        void UpdateThemeColors()
        {
            SelectedButtonBgColor = (Color)Application.Current.Resources["FooterMenuSelectedBackgroundColor"];
            SelectedButtonColor = (Color)Application.Current.Resources["FooterMenuSelectedItemColor"];
            DefaultButtonColor = (Color)Application.Current.Resources["FooterMenuItemColor"];
        }

        /// <summary>
        /// Shows the count on the cart badge when it is above zero, for example a count of 3 shows
        /// "3", and hides the badge at zero or below. With no logged-in user, the badge is left as
        /// it was.
        /// </summary>
        void UpdateCartItemCountBedge()
        {
            if (App.LoggedUser != null)
            {
                if (App.LoggedUser.CartItemsCount > 0)
                {
                    badgeCartItems.BadgeText = App.LoggedUser.CartItemsCount.ToString();
                    badgeCartItems.IsVisible = true;
                }
                else
                {
                    badgeCartItems.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Puts only a dot on the More button's badge, not a number. Any notification count above
        /// zero shows the dot and zero clears it. With no user, the icon is not touched.
        /// </summary>
        void UpdateNotificationBedge()
        {
            if (App.LoggedUser != null)
            {
                if (App.LoggedUser.NotificationsCount > 0)
                {
                    badgeMore.BadgeSettings.BadgeIcon = BadgeIcon.Dot;
                }
                else
                {
                    badgeMore.BadgeSettings.BadgeIcon = BadgeIcon.None;
                }
            }
        }

        /// <summary>
        /// Applies the same NotificationsCount rule as UpdateNotificationBedge to the same
        /// badgeMore badge.
        /// </summary>
        void UpdateOpsBedge()
        {
            if (App.LoggedUser != null)
            {
                if (App.LoggedUser.NotificationsCount > 0)
                {
                    badgeMore.BadgeSettings.BadgeIcon = BadgeIcon.Dot;
                }
                else
                {
                    badgeMore.BadgeSettings.BadgeIcon = BadgeIcon.None;
                }
            }
        }

        /// <summary>
        /// This is async void because it overrides the page lifecycle method, so the framework does
        /// not wait for the stream load to finish.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The loader and stream load run only on the first appearance. isLoaded is set only
            // after the stream's OnAppearing completes, so if that call throws, the flag stays
            // false and the next appearance runs the load again.
            if (!isLoaded)
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                
                await view_mystream.OnAppearing();
                isLoaded = true;

                await activity.Cancel();
            }

            // Runs on every appearance, not only the first.
            NavStack.Clear(this, true);
        }

        /// <summary>
        /// Records the tab, resets all footer items through HideAll, then highlights the chosen
        /// item and shows its view. Because the method is async void, tap handlers return at once
        /// while a view's OnAppearing may still be running, and a later tap can change currentTab
        /// in the meantime. A number outside 1 to 7 leaves every footer item in the default colour
        /// and, unless VisualUpdatesOnly is true, every content view hidden.
        /// </summary>
        public async void SwapTabs(int tab, bool VisualUpdatesOnly = false)
        {
            currentTab = tab;
            HideAll(VisualUpdatesOnly);

            switch (tab)
            {
                case 1: //Home
                    Title = "LanneVan";
                    imgHome.TintColor = SelectedButtonColor;
                    lblHome.TextColor = SelectedButtonColor;
                    // The home stream is not reloaded here. Its one-time load happens in this
                    // page's OnAppearing.
                    view_mystream.IsVisible = true;
                    break;

                case 2: //Categories
                    Title = MultiLanguage.Translate("Categories");
                    imgCatView.TintColor = SelectedButtonColor;
                    lblCatView.TextColor = SelectedButtonColor;
                    view_cust_categories.IsVisible = true;
                    // The view is made visible before its OnAppearing is awaited, so it is on
                    // screen while it loads.
                    await view_cust_categories.OnAppearing();
                    break;

                case 3: //Products
                    Title = MultiLanguage.Translate("Products");
                    imgProducts.TintColor = SelectedButtonColor;
                    lblProducts.TextColor = SelectedButtonColor;
                    view_cust_products.IsVisible = true;
                    await view_cust_products.OnAppearing();
                    break;

                // Only highlights the footer item. No content view is made visible, so after
                // HideAll the content area stays empty.
                case 4: //Cart
                    Title = MultiLanguage.Translate("Cart");
                    imgCart.TintColor = SelectedButtonColor;
                    lblCart.TextColor = SelectedButtonColor;
                    break;

                case 5: //More
                    Title = MultiLanguage.Translate("More");
                    view_common_more.IsVisible = true;
                    imgMore.TintColor = SelectedButtonColor;
                    lblMore.TextColor = SelectedButtonColor;
                    break;

                // Only the operation button reaches this case, and the constructor shows that
                // button for account types 1 and 3 to 6.
                case 6: //Management
                    Title = MultiLanguage.Translate("Operation");
                    imgOps.TintColor = SelectedButtonColor;
                    lblMore.TextColor = SelectedButtonColor;
                    view_admin_manage.IsVisible = true;
                    await view_admin_manage.OnAppearing();
                    break;
                case 7: //Stores
                    Title = MultiLanguage.Translate("Stores");
                    imgStores.TintColor = SelectedButtonColor;
                    lblStores.TextColor = SelectedButtonColor;
                    // Unlike tabs 2, 3 and 6, the stores view's OnAppearing is awaited before the
                    // view is made visible.
                    await view_cust_stores.OnAppearing();
                    view_cust_stores.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// With VisualUpdatesOnly true, only the footer colours are reset and the content views
        /// keep their visibility. Every listed icon and label goes back to DefaultButtonColor, so
        /// the item SwapTabs colours next is the one that stands out.
        /// </summary>
        void HideAll(bool VisualUpdatesOnly)
        {
            if (!VisualUpdatesOnly)
            {
                view_mystream.IsVisible = false;
                view_cust_categories.IsVisible = false;
                view_cust_products.IsVisible = false;
                view_common_more.IsVisible = false;
                view_cust_stores.IsVisible = false;
                view_admin_manage.IsVisible = false;
            }

            imgHome.TintColor = DefaultButtonColor;
            lblHome.TextColor = DefaultButtonColor;

            imgCatView.TintColor = DefaultButtonColor;
            lblCatView.TextColor = DefaultButtonColor;

            imgProducts.TintColor = DefaultButtonColor;
            lblProducts.TextColor = DefaultButtonColor;

            imgCart.TintColor = DefaultButtonColor;
            lblCart.TextColor = DefaultButtonColor;

            imgMore.TintColor = DefaultButtonColor;
            lblMore.TextColor = DefaultButtonColor;

            imgStores.TintColor = DefaultButtonColor;
            lblStores.TextColor = DefaultButtonColor;

            imgOps.TintColor = DefaultButtonColor;
            lblOps.TextColor = DefaultButtonColor;
        }

        /// <summary>
        /// The settings, account and avatar handlers all open the More tab, number 5.
        /// </summary>
        async void btnSettingsButton_Clicked(System.Object sender, System.EventArgs e)
        {
            SwapTabs(5);
        }

        async void btnAccount_Clicked(System.Object sender, System.EventArgs e)
        {

            SwapTabs(5);
        }

        /// <summary>
        /// Focusing the search bar opens a separate search page instead of searching in place.
        /// </summary>
        async void ExtendedSearchBar_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            await Navigation.PushAsync(new SearchProducts());
        }

        /// <summary>
        /// Scanning starts only when the camera permission check returns Granted, and any other
        /// status shows a dialog instead. The scan result goes straight to SearchQR, which does
        /// nothing when it is null.
        /// </summary>
        async void btnQRCode_Clicked(System.Object sender, System.EventArgs e)
        {
            var camPer = await Utils.CheckCameraPermission();
            if (camPer == Xamarin.Essentials.PermissionStatus.Granted)
            {
                var res = await QRScanner.Scan(Navigation, "Qr Scan");
                await SearchQR(res);
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.FeatureRequiresCameraAccess"), MultiLanguage.Translate("Button.OK"));
            }
        }

        /// <summary>
        /// Sends the scanned text to the server, converts ExpectedObject to a SearchQRCodeModel and
        /// branches on its InvestingType string. Each branch converts InvestingObject to the model
        /// for that type. StockTransportPack and Stock push a page directly; SampleShipment and
        /// Samples push one only after the dialog returns true and a role check passes; the other
        /// listed types only show a dialog. A type name that matches no case does nothing.
        /// </summary>
        async Task SearchQR(string QR)
        {
            if (QR != null)
            {
                // The loader is closed before the response is inspected, so every branch below
                // runs after it is gone.
                await Loader.Show("İşleniyor...");

                var request = new SearchItemsRequestArgs() { QRCode = QR };
                var response = await App.RestBridge.SearchQRCode(request);

                await Loader.Cancel();

                if (response.Success)
                {
                    // The null-conditional call leaves model null when ExpectedObject is null,
                    // which leads to the no-product toast instead of an exception.
                    var model = ((JToken)response.ExpectedObject)?.ToObject<SearchQRCodeModel>();
                    if (model != null)
                    {
                        switch (model.InvestingType)
                        {
                            case "StockTransportPack":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<StockTransportPackModel>();
                                    // The transfer pack page receives only the ID, not the
                                    // converted model.
                                    await Navigation.PushAsync(new StockTransferPackDetails(investingObject.ID));
                                    break;
                                }

                            case "Stock":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<ProductModel>();
                                    await Navigation.PushAsync(new ProductView(investingObject));
                                    break;
                                }

                            case "Tender":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from Investings table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                            case "InvOrderShipment":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingOrderShipmentModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from InvestingOrderShipments table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                            case "Offer":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingOffersModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from InvestingOffers table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                            case "InvestingOrder":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingOrdersModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from InvestingOrders table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                            case "SampleShipment":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingSampleShipmentsModel>();
                                    // The page opens only when the dialog result is true. After
                                    // that, admins and suppliers get ShipmentDetails and anyone
                                    // else gets a toast.
                                    if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from InvestingSampleShipments table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel")))
                                    {
                                        // IsAdmin is nullable and read with .Value, so it must
                                        // have a value when this branch runs.
                                        if (App.LoggedUser.Account.IsAdmin.Value || App.LoggedUser.Account.IsSupplier)
                                            await Navigation.PushAsync(new ShipmentDetails(investingObject));
                                        else
                                            await Toast.Show(MultiLanguage.Translate("Dialog.AuthorizedAccess"), false);
                                    }
                                    break;
                                }


                            case "Samples":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<InvestingSamplesModel>();
                                    if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from InvestingSamples table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel")))
                                    {
                                        // Admin is checked first, so an account that is both admin
                                        // and supplier opens SampleDetails rather than
                                        // SampleRequestDetails.
                                        if (App.LoggedUser.Account.IsAdmin.Value)
                                            await Navigation.PushAsync(new SampleDetails(investingObject));
                                        else if (App.LoggedUser.Account.IsSupplier)
                                            await Navigation.PushAsync(new SampleRequestDetails(investingObject));
                                        else
                                            await Toast.Show(MultiLanguage.Translate("Dialog.AuthorizedAccess"), false);
                                    }
                                    break;
                                }


                            case "OrderShipment":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<OrderShipmentsModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from OrderShipments table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                            case "Order":
                                {
                                    var investingObject = ((JToken)model.InvestingObject).ToObject<OrderModel>();
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Attention"), "Comes from Orders table", MultiLanguage.Translate("Button.ViewDetails"), MultiLanguage.Translate("Button.Cancel"));
                                    break;
                                }


                        }
                    }
                    else
                    {
                        // A successful response that carries no object falls here.
                        await Toast.Show(MultiLanguage.Translate("Dialog.NoProductQR"), false);
                    }


                }
                else
                {
                    // Any unsuccessful response gets this same toast, whatever it contains.
                    await Toast.Show("Internal Error #MMH356", false);
                }


            }
        }


        /// <summary>
        /// Returns true at once so the system does not handle the back press itself. The
        /// confirmation dialog runs later on the main thread, and only a true result from it pops
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var isClose = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Warning", "Are you sure want to quit?", "Yes", "Cancel");
                if (isClose)
                {
                    base.OnBackButtonPressed();
                    await Navigation.PopAsync();
                }

            });

            return true;
        }

        async void imgAvatar_Clicked(System.Object sender, System.EventArgs e)
        {
            SwapTabs(5);
        }
    }
}
