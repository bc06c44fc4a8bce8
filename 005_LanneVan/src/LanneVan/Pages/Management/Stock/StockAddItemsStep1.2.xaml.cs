/*
 * Lets the user pick a received sample order or product order as the source for adding items to
 * stock. The constructor builds every control in code through InitializeComponent, then restyles
 * the two tab buttons with colors stored in the application properties. Tab clicks show one order
 * panel and hide the other. The load buttons fetch up to 30 orders through RequestManager, tag
 * each with colors and an image name, and bind them to a list. The shipment helpers show a popup
 * and turn the chosen shipment into a TenderOrderDetailsDTO. Continue stamps INSTANCE_TYPE on the
 * selection and broadcasts "SelectOrderCompleted" so listeners can read SelectedOrder.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Busineess.Imp;
using LanneVan.CustomControls;
using LanneVan.Models;
using Newtonsoft.Json;
using P42.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep1 : ContentPage
    {
        /// <summary>
        /// Every control field is created by InitializeComponent, not loaded from XAML, so each one
        /// stays null until that method has run.
        /// </summary>
        private Forms9Patch.StateButton btnSamplesOrder;
        private Forms9Patch.StateButton btnProductsOrder;
        private Xamarin.Forms.Frame pnlSampleOrders;
        private Xamarin.Forms.StackLayout lblNoSamples;
        private Forms9Patch.StateButton btnLoadPreviousSamples;
        private SfListView lstSamples;
        private Xamarin.Forms.Frame pnlSampleShipments;
        private SfListView lstSampleShipments;
        private Xamarin.Forms.Frame pnlProductOrders;
        private Xamarin.Forms.StackLayout lblNoOrders;
        private Forms9Patch.StateButton btnLoadPreviousOrders;
        private SfListView lstOrders;
        private Xamarin.Forms.Frame pnlOrderShipments;
        private SfListView lstOrderShipments;
        private Forms9Patch.StateButton btnContinue;

        public StockAddItemsStep1()
        {
            // This call must come first, because the lines below set properties on btnSamplesOrder
            // and btnProductsOrder, which only exist after it runs.
            InitializeComponent();
            // These are fallbacks for when the stored TOP_COLOR or BOTTOM_COLOR keys are absent;
            // stored values are read back as strings and parsed with Color.FromHex.
            var bottomTabColor = Color.FromHex("#e7270f");
            var topTabColor = Color.White;
            if (Application.Current.Properties.ContainsKey("TOP_COLOR"))
            {
                topTabColor = Color.FromHex(Application.Current.Properties["TOP_COLOR"].ToString());
            }
            if (Application.Current.Properties.ContainsKey("BOTTOM_COLOR"))
            {
                bottomTabColor = Color.FromHex(Application.Current.Properties["BOTTOM_COLOR"].ToString());
            }

            // The Accent resource must exist and hold a Color, or this lookup and cast throw
            // before the tabs are styled.
            var color = (Color)Application.Current.Resources["Accent"];
            btnSamplesOrder.BackgroundImage = App.COSMOS_BTN_WHITE;
            btnSamplesOrder.BackgroundImage.TintColor = topTabColor;

            // These states replace the ones built in InitializeComponent, switching the layout to
            // vertical and using Accent text; the selected state fills with the tab color and uses
            // white text.
            btnSamplesOrder.DefaultState = new ButtonState()
            {
                FontFamily = "Regular",
                HasTightSpacing = true,
                HorizontalTextAlignment = TextAlignment.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = "Sample",
                TextColor = color
            };

            btnSamplesOrder.SelectedState = new ButtonState()
            {
                BackgroundColor = topTabColor,
                FontFamily = "Regular",
                HasTightSpacing = true,
                HorizontalTextAlignment = TextAlignment.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = "Sample",
                TextColor = Color.White
            };

            btnProductsOrder.BackgroundImage = App.COSMOS_BTN_WHITE;
            btnProductsOrder.BackgroundImage.TintColor = bottomTabColor;

            btnProductsOrder.DefaultState = new ButtonState()
            {
                FontFamily = "Regular",
                HasTightSpacing = true,
                HorizontalTextAlignment = TextAlignment.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = "Product",
                TextColor = color
            };

            btnProductsOrder.SelectedState = new ButtonState()
            {
                BackgroundColor = bottomTabColor,
                FontFamily = "Regular",
                HasTightSpacing = true,
                HorizontalTextAlignment = TextAlignment.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = "Product",
                TextColor = Color.White
            };
        }


        /// <summary>
        /// Returns at once with a task that completes after the user answers the shipment popup: a
        /// detail object for the chosen shipment, null when the popup yields none, or the exception
        /// if setup fails.
        /// </summary>
        Task<TenderOrderDetailsDTO> SetSampleOrderShipment(SampleOrderDTO sampleOrder)
        {
            var tcs1 = new TaskCompletionSource<TenderOrderDetailsDTO>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var tcs = new TaskCompletionSource<Shipment>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var reqMan = new RequestManager();

                        var businessServices = await reqMan.GetBusinessServicesAsync();
                        // Each shipment is marked shipped when any business service has the same
                        // CompanyCode; with services coded A and B, a shipment coded B is marked
                        // shipped and one coded C is not.
                        var page = new StockAddSelectShipmentPopup(
                            sampleOrder.Shipments.Select(c => new ShipmentWithShipped()
                            {
                                Shipment = c,
                                IsShipped = businessServices.Any(d => d.CompanyCode == c.CompanyCode),
                                ShippedText = businessServices.Any(d => d.CompanyCode == c.CompanyCode) ? "Shipped by Privivik" : "This shipment will be pickup by Ixriro."
                            }).ToList());
                        await PopupService.Instance.PushAsync(page);
                        // Whatever WaitForResultAsync returns is handed to the outer step; a null
                        // result leads to a null task result.
                        tcs.SetResult(await page.WaitForResultAsync());
                    }
                    catch (Exception ex)
                    {
                        // tcs1 is faulted first, and tcs is then released with null so the outer
                        // step stops waiting; its later TrySetResult(null) has no effect, so the
                        // caller sees the exception.
                        tcs1.TrySetException(ex);
                        tcs.TrySetResult(null);
                    }
                });

                var p = await tcs.Task;

                if (p == null)
                    tcs1.TrySetResult(null);
                else
                {
                    var ordDetail = new TenderOrderDetailsDTO();
                    ordDetail.CompanyCode = p.CompanyCode;
                    // This reads Pickup.Contact from the chosen shipment, so both must be set on
                    // every shipment offered.
                    ordDetail.senderTcKimlikNo = p.Pickup.Contact.VatCode;
                    ordDetail.shipId = p.Id;
                    // tenderOrderId is the sample order's Id, so the detail links the shipment
                    // back to the order it came from.
                    ordDetail.tenderOrderId = sampleOrder.Id;
                    ordDetail.trackingNumber = p.TrackingNumber;
                    tcs1.TrySetResult(ordDetail);
                }
            });
            return tcs1.Task;
        }

        /// <summary>
        /// Same flow as SetSampleOrderShipment; only the source of Shipments and of tenderOrderId
        /// differs.
        /// </summary>
        Task<TenderOrderDetailsDTO> SetProductOrderShipment(ProductOrderDTO productOrder)
        {
            var tcs1 = new TaskCompletionSource<TenderOrderDetailsDTO>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var tcs = new TaskCompletionSource<Shipment>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var reqMan = new RequestManager();

                        var businessServices = await reqMan.GetBusinessServicesAsync();
                        var page = new StockAddSelectShipmentPopup(
                            productOrder.Shipments.Select(c => new ShipmentWithShipped()
                                    { 
                                        Shipment = c, 
                                        IsShipped = businessServices.Any(d => d.CompanyCode == c.CompanyCode),
                                        ShippedText = businessServices.Any(d => d.CompanyCode == c.CompanyCode) ? "Shipped by Privivik" : "This shipment will be pickup by Ixriro."
                                    }).ToList());
                        await PopupService.Instance.PushAsync(page);
                        tcs.SetResult(await page.WaitForResultAsync());
                    }
                    catch (Exception ex)
                    {
                        tcs1.TrySetException(ex);
                        tcs.TrySetResult(null);
                    }
                });

                var p = await tcs.Task;
                if (p == null)
                    tcs1.TrySetResult(null);
                else
                {
                    var ordDetail = new TenderOrderDetailsDTO();
                    ordDetail.CompanyCode = p.CompanyCode;
                    ordDetail.senderTcKimlikNo = p.Pickup.Contact.VatCode;
                    ordDetail.shipId = p.Id;
                    ordDetail.tenderOrderId = productOrder.Id;
                    ordDetail.trackingNumber = p.TrackingNumber;
                    tcs1.TrySetResult(ordDetail);
                }
            });
            return tcs1.Task;
        }

        /// <summary>
        /// Each tab shows its own order panel, hides the other one, and disables Continue on every
        /// switch.
        /// </summary>
        private void btnSampleOrders_Clicked(object sender, EventArgs e)
        {
            pnlSampleOrders.IsVisible = true;
            pnlProductOrders.IsVisible = false;
            btnContinue.IsEnabled = false;
        }
        private void btnProductsOrder_Clicked(object sender, EventArgs e)
        {
            pnlSampleOrders.IsVisible = false;
            pnlProductOrders.IsVisible = true;
            btnContinue.IsEnabled = false;
        }

        private async void btnLoadPreviousSamples_Clicked(object sender, EventArgs e)
        {
            // The list is cleared before the fetch, so it stays empty while the request runs.
            lstSamples.ItemsSource = null;
            // At most 30 orders are requested from the server.
            int c = 30;
            // The marker is added to whatever text the button shows; the fixed caption is restored
            // only after the request returns, so a failed request leaves the marker in place.
            btnLoadPreviousSamples.DefaultState.Text += "  (Loading ...)";
            var reqMan = new RequestManager();
            var orders = await reqMan.GetAllSampleOrdersForStockAddAsync(c);
            btnLoadPreviousSamples.DefaultState.Text = "Load Previous Samples";
            // An empty result shows the no-samples panel, which also holds this load button.
            lblNoSamples.IsVisible = orders.Count == 0;
            // Each order gets TOP_COLOR, BOTTOM_COLOR and IMAGE_NAME entries in its
            // InstanceVariables before it is bound.
            foreach (var item in orders)
            {
                item.InstanceVariables["TOP_COLOR"] = GetStoredColor("BOTTOM_COLOR", "#e7270f");
                item.InstanceVariables["BOTTOM_COLOR"] = GetStoredColor("TOP_COLOR", "#FFFFFF");
                item.InstanceVariables["IMAGE_NAME"] = "siparisgonder1_green.png";
            }
            lstSamples.ItemsSource = orders;
        }

        private async void btnLoadPreviousProductOrders_Clicked(object sender, EventArgs e)
        {
            lstOrders.ItemsSource = null;
            int c = 30;
            btnLoadPreviousOrders.DefaultState.Text += "  (Loading ...)";
            var reqMan = new RequestManager();
            // This passes the same limit of 30, plus a second argument set to true.
            var orders = await reqMan.GetAllProductOrdersForStockAddAsync(c,true);
            btnLoadPreviousOrders.DefaultState.Text = "Load Previous Orders";
            lblNoOrders.IsVisible = orders.Count == 0;
            foreach(var item in orders)
            {
                item.InstanceVariables["TOP_COLOR"] = GetStoredColor("TOP_COLOR", "#FFFFFF");
                item.InstanceVariables["BOTTOM_COLOR"] = GetStoredColor("BOTTOM_COLOR", "#e7270f");
                item.InstanceVariables["IMAGE_NAME"] = "urun_order.png";
            }
            lstOrders.ItemsSource = orders;
        }

        /// <summary>
        /// Returns the stored property object as it is when the key exists; otherwise it returns
        /// the fallback hex string.
        /// </summary>
        private static object GetStoredColor(string key, string fallback)
        {
            return Application.Current.Properties.TryGetValue(key, out var value) ? value : fallback;
        }

        /// <summary>
        /// Backing field for SelectedOrder; while it is null, Continue does nothing.
        /// </summary>
        SelectedOrder selected;
        public SelectedOrder SelectedOrder => selected;

        private void btnContinue_Clicked(object sender, EventArgs e)
        {
            if(selected!=null)
            {
                string instanceType = "Sample";
                // The type is "Product" only when the product tab is selected; otherwise,
                // including when neither tab is selected, it stays "Sample".
                if (btnProductsOrder.Selected)
                    instanceType = "Product";
                selected.Instance.InstanceVariables["INSTANCE_TYPE"] = instanceType;
                // The message carries this page, so subscribers can read SelectedOrder from the
                // sender.
                MessagingCenter.Send<StockAddItemsStep1>(this, "SelectOrderCompleted");
            }
        }

        /// <summary>
        /// Each call builds a new image, so every button gets its own tint over the shared
        /// btn_white resource.
        /// </summary>
        private static Forms9Patch.Image CreateButtonImage(Color tintColor)
        {
            return new Forms9Patch.Image
            {
                CapInsets = new Thickness(25, -1, 25, -1),
                Fill = Forms9Patch.Fill.Fill,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(StockAddItemsStep1).Assembly),
                TintColor = tintColor
            };
        }

        /// <summary>
        /// Builds the page as a scrolling six-row grid holding the warning, the tabs, the order
        /// panels, the shipment panels, a star-sized spacer row and Continue; the sample and
        /// product panels share rows 2 and 3, and only the tab handlers make them visible.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Select Stock Type";

            var mainGrid = new Xamarin.Forms.Grid { Padding = new Thickness(10) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Warning
            var warningLayout = new Xamarin.Forms.StackLayout();
            warningLayout.Children.Add(new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "SemiBold",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Warning !",
                TextColor = Color.FromHex("#D32F2F")
            });
            warningLayout.Children.Add(new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Before to add items into stock, you should generate QR Codes, print and stick them on items you are going to add to stock."
            });
            var warningFrame = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = warningLayout
            };
            Xamarin.Forms.Grid.SetRow(warningFrame, 0);
            mainGrid.Children.Add(warningFrame);

            // Stock type tabs
            var tabsGrid = new Xamarin.Forms.Grid();
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            btnSamplesOrder = new StateButton
            {
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Orientation = StackOrientation.Horizontal,
                ToggleBehavior = true,
                TrailingImage = false,
                DefaultState = new ButtonState
                {
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Text = "Sample",
                    TextColor = Color.FromHex("#336699")
                },
                SelectedState = new ButtonState
                {
                    BackgroundColor = Color.FromHex("#0D47A1"),
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Text = "Sample",
                    TextColor = Color.FromHex("#FAFAFA")
                }
            };
            btnSamplesOrder.Clicked += btnSampleOrders_Clicked;
            Xamarin.Forms.Grid.SetColumn(btnSamplesOrder, 0);
            tabsGrid.Children.Add(btnSamplesOrder);

            btnProductsOrder = new StateButton
            {
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Orientation = StackOrientation.Horizontal,
                ToggleBehavior = true,
                TrailingImage = false,
                DefaultState = new ButtonState
                {
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Text = "Product",
                    TextColor = Color.FromHex("#336699")
                },
                SelectedState = new ButtonState
                {
                    BackgroundColor = Color.FromHex("#0D47A1"),
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Text = "Product",
                    TextColor = Color.FromHex("#FAFAFA")
                }
            };
            btnProductsOrder.Clicked += btnProductsOrder_Clicked;
            Xamarin.Forms.Grid.SetColumn(btnProductsOrder, 1);
            tabsGrid.Children.Add(btnProductsOrder);

            var tabsFrame = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = tabsGrid
            };
            Xamarin.Forms.Grid.SetRow(tabsFrame, 1);
            mainGrid.Children.Add(tabsFrame);

            // Sample orders
            var sampleOrdersGrid = new Xamarin.Forms.Grid();
            sampleOrdersGrid.ColumnDefinitions.Add(new ColumnDefinition());
            sampleOrdersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            sampleOrdersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var sampleOrdersInfo = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Select a sample from received samples listed below. If you dont see your sample,be sure you set 'Received' in samples page."
            };
            Xamarin.Forms.Grid.SetRow(sampleOrdersInfo, 0);
            Xamarin.Forms.Grid.SetColumn(sampleOrdersInfo, 0);
            sampleOrdersGrid.Children.Add(sampleOrdersInfo);

            lblNoSamples = new Xamarin.Forms.StackLayout { IsVisible = false };
            Xamarin.Forms.Grid.SetRow(lblNoSamples, 1);
            Xamarin.Forms.Grid.SetColumn(lblNoSamples, 0);
            lblNoSamples.Children.Add(new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "No new samples found for suitable to stock action!",
                TextColor = Color.FromHex("#D32F2F"),
                VerticalTextAlignment = TextAlignment.Center
            });
            btnLoadPreviousSamples = new StateButton
            {
                Alignment = TextAlignment.Center,
                HeightRequest = 30,
                IsEnabled = true,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 18,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Load Previous Samples",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = CreateButtonImage(Color.FromHex("#43A047"))
                }
            };
            btnLoadPreviousSamples.Clicked += btnLoadPreviousSamples_Clicked;
            lblNoSamples.Children.Add(btnLoadPreviousSamples);
            sampleOrdersGrid.Children.Add(lblNoSamples);

            lstSamples = new SfListView
            {
                HeightRequest = 20,
                ItemSize = 50,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(new SampleItemTemplate { root = this }.LoadDataTemplate),
                SelectedItemTemplate = new DataTemplate(new SampleSelectedItemTemplate { root = this }.LoadDataTemplate)
            };
            lstSamples.SetBinding(SfListView.ItemsSourceProperty, "Items");
            Xamarin.Forms.Grid.SetRow(lstSamples, 1);
            sampleOrdersGrid.Children.Add(lstSamples);

            pnlSampleOrders = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false,
                Content = sampleOrdersGrid
            };
            Xamarin.Forms.Grid.SetRow(pnlSampleOrders, 2);
            mainGrid.Children.Add(pnlSampleOrders);

            // Sample shipments
            var sampleShipmentsGrid = new Xamarin.Forms.Grid();
            sampleShipmentsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            sampleShipmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            sampleShipmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var sampleShipmentsInfo = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This sample have multiple shipments. Please select shipment you want to add."
            };
            Xamarin.Forms.Grid.SetRow(sampleShipmentsInfo, 0);
            Xamarin.Forms.Grid.SetColumn(sampleShipmentsInfo, 0);
            sampleShipmentsGrid.Children.Add(sampleShipmentsInfo);

            lstSampleShipments = new SfListView
            {
                HeightRequest = 20,
                ItemSize = 50,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(new SampleShipmentItemTemplate { root = this }.LoadDataTemplate),
                SelectedItemTemplate = new DataTemplate(new SampleShipmentSelectedItemTemplate { root = this }.LoadDataTemplate)
            };
            Xamarin.Forms.Grid.SetRow(lstSampleShipments, 1);
            sampleShipmentsGrid.Children.Add(lstSampleShipments);

            pnlSampleShipments = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false,
                Content = sampleShipmentsGrid
            };
            Xamarin.Forms.Grid.SetRow(pnlSampleShipments, 3);
            mainGrid.Children.Add(pnlSampleShipments);

            // Product orders
            var productOrdersGrid = new Xamarin.Forms.Grid();
            productOrdersGrid.ColumnDefinitions.Add(new ColumnDefinition());
            productOrdersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            productOrdersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var productOrdersInfo = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Select an tender order. If you dont see your order, be sure you set as 'Received' in tender orders page."
            };
            Xamarin.Forms.Grid.SetRow(productOrdersInfo, 0);
            Xamarin.Forms.Grid.SetColumn(productOrdersInfo, 0);
            productOrdersGrid.Children.Add(productOrdersInfo);

            lblNoOrders = new Xamarin.Forms.StackLayout { IsVisible = false };
            Xamarin.Forms.Grid.SetRow(lblNoOrders, 1);
            Xamarin.Forms.Grid.SetColumn(lblNoOrders, 0);
            lblNoOrders.Children.Add(new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                HeightRequest = 50,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "No new orders found for suitable to stock action!",
                TextColor = Color.FromHex("#D32F2F"),
                VerticalTextAlignment = TextAlignment.Center
            });
            btnLoadPreviousOrders = new StateButton
            {
                Alignment = TextAlignment.Center,
                HeightRequest = 30,
                IsEnabled = true,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 18,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Load Previous Orders",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = CreateButtonImage(Color.FromHex("#43A047"))
                }
            };
            btnLoadPreviousOrders.Clicked += btnLoadPreviousProductOrders_Clicked;
            lblNoOrders.Children.Add(btnLoadPreviousOrders);
            productOrdersGrid.Children.Add(lblNoOrders);

            lstOrders = new SfListView
            {
                HeightRequest = 50,
                ItemSize = 50,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(new OrderItemTemplate { root = this }.LoadDataTemplate),
                SelectedItemTemplate = new DataTemplate(new OrderSelectedItemTemplate { root = this }.LoadDataTemplate)
            };
            lstOrders.SetBinding(SfListView.ItemsSourceProperty, "Items");
            Xamarin.Forms.Grid.SetRow(lstOrders, 1);
            productOrdersGrid.Children.Add(lstOrders);

            pnlProductOrders = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false,
                Content = productOrdersGrid
            };
            Xamarin.Forms.Grid.SetRow(pnlProductOrders, 2);
            mainGrid.Children.Add(pnlProductOrders);

            // Order shipments
            var orderShipmentsGrid = new Xamarin.Forms.Grid();
            orderShipmentsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            orderShipmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderShipmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var orderShipmentsInfo = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This order have multiple shipments. Please select shipment you want to add."
            };
            Xamarin.Forms.Grid.SetRow(orderShipmentsInfo, 0);
            Xamarin.Forms.Grid.SetColumn(orderShipmentsInfo, 0);
            orderShipmentsGrid.Children.Add(orderShipmentsInfo);

            lstOrderShipments = new SfListView
            {
                HeightRequest = 20,
                ItemSize = 50,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(new OrderShipmentItemTemplate { root = this }.LoadDataTemplate),
                SelectedItemTemplate = new DataTemplate(new OrderShipmentSelectedItemTemplate { root = this }.LoadDataTemplate)
            };
            Xamarin.Forms.Grid.SetRow(lstOrderShipments, 1);
            orderShipmentsGrid.Children.Add(lstOrderShipments);

            pnlOrderShipments = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false,
                Content = orderShipmentsGrid
            };
            Xamarin.Forms.Grid.SetRow(pnlOrderShipments, 3);
            mainGrid.Children.Add(pnlOrderShipments);

            // Continue
            btnContinue = new StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Continue",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = CreateButtonImage(Color.FromHex("#43A047"))
                },
                DisabledState = new ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Continue",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = CreateButtonImage(Color.FromHex("#607D8B"))
                }
            };
            btnContinue.Clicked += btnContinue_Clicked;
            Xamarin.Forms.Grid.SetRow(btnContinue, 5);
            mainGrid.Children.Add(btnContinue);

            Content = new Xamarin.Forms.ScrollView { Content = mainGrid };
        }
    }

    /// <summary>
    /// Pairs the chosen order instance with the shipment details that go to the next step.
    /// </summary>
    public class SelectedOrder
    {
        public Instance Instance
        {
            get; set;
        }
        public TenderOrderDetailsDTO OrderDetail
        {
            get; set;
        }
    }
}
