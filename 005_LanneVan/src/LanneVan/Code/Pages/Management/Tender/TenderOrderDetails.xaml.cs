/*
 * Shows one tender order in three tabs: its details and ordered items, its shipments, and the
 * details of a tapped shipment. The whole control tree is built in code by InitializeComponent,
 * which the constructor calls before anything touches the control fields. OnAppearing reads the
 * static TendersListPage.SelectedOrderToOpenDetails, binds its items and shipments, and shows the
 * action buttons that fit the order status. Each action button sends a GET request with the order
 * id, then writes the returned order back to the same static and into
 * TendersListPage.Instance.PageData, so the list page and the next OnAppearing see the new state.
 */
using System;
using Forms9Patch;
using LanneVan.Code.Helpers;
using LanneVan.Code.Models;
using LanneVan.Code.Services;
using LanneVan.Code.UserControls;
using LanneVan.Resources.Localization;
using LanneVan.Code.Statics;
using Newtonsoft.Json;
using Syncfusion.XForms.PullToRefresh;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Code.Models.Orders;
using LanneVan.Code.Models.Settings;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class TenderOrderDetails : ContentPage
    {
        #region Controls

        /// <summary>
        /// Three-item tab view. SetLanguageTranslations reaches its items by index 0, 1 and 2, so
        /// the tab order set in InitializeComponent must not change.
        /// </summary>
        private SfTabView tvTabs;

        private ScrollView pnlSelectedOrderDetails;

        /// <summary>
        /// Its height is set from the item count in OnAppearing rather than left to the list, so
        /// the whole list fits inside the scroll view.
        /// </summary>
        private SfListView lstOrderProducts;

        /// <summary>
        /// Labelled "Approve Cancel Request". It shares grid row 3 with btnCanelOrder, and the
        /// Display helpers show at most one of the two at a time.
        /// </summary>
        private Forms9Patch.StateButton btnAcceptCancel;

        /// <summary>
        /// Hidden until OnAppearing finds an Accepted order.
        /// </summary>
        private Forms9Patch.StateButton btnCanelOrder;

        /// <summary>
        /// Shown instead of pnlShipments when the order has no shipments.
        /// </summary>
        private Tellenex.Xam.Controls.Label lblNoShipment;

        /// <summary>
        /// Hidden at build time and only shown by OnAppearing once at least one shipment exists.
        /// </summary>
        private Xamarin.Forms.Frame pnlShipments;

        private SfListView lstShipments;

        private Tellenex.Xam.Controls.Label lblNoShipmentSelected;

        /// <summary>
        /// Hidden until a shipment is tapped; ShipmentsList_ItemTapped fills its labels and then
        /// makes it visible.
        /// </summary>
        private Grid pnlShipment;

        private Tellenex.Xam.Controls.Label lblShipmentCode;

        private Tellenex.Xam.Controls.Label lblShipmentDate;

        private Tellenex.Xam.Controls.Label lblShipmentStatus;

        private Xamarin.Forms.Frame pnlShipmentDetails;

        private Tellenex.Xam.Controls.Label lblShipmentDetails;

        /// <summary>
        /// Its visibility is set in two places: OnAppearing sets it visible for each status it
        /// handles, and a shipment tap recomputes it from the shipment and order statuses.
        /// </summary>
        private Forms9Patch.StateButton btnSetOrderReceived;

        #endregion

        #region Constructor
        /// <summary>
        /// The call order matters: the controls are created first, then their texts and padding are
        /// set, and then the back-button handlers are attached once.
        /// </summary>
        public TenderOrderDetails()
        {
            // Assigns every control field, so any code below that touches a field must come after
            // this call.
            InitializeComponent();

                // Replaces the hard-coded English titles and messages with localized text.
                SetLanguageTranslations();

                //Adjust paddings for IOS only
                if (DeviceInfo.Platform == "iOS")
                {
                    // Uses a larger top padding of 30 on iOS and an even 10 on Android. Any other
                    // platform keeps the padding of 10 set at build time.
                    pnlSelectedOrderDetails.Padding = new Thickness(10, 30, 10, 10);
                    pnlShipments.Padding = new Thickness(10, 30, 10, 10);
                    pnlShipmentDetails.Padding = new Thickness(10, 30, 10, 10);
                }
                   //Adjust paddings for ANDROID only
                if (DeviceInfo.Platform == "Android")
                {
                    pnlSelectedOrderDetails.Padding = new Thickness(10, 10, 10, 10);
                    pnlShipments.Padding = new Thickness(10, 10, 10, 10);
                    pnlShipmentDetails.Padding = new Thickness(10, 10, 10, 10);
                }

            // Attaches the Appearing and Disappearing handlers. Because this runs from the
            // constructor, they are attached only once per page instance.
            HandleBackButtonClick();

            //Set Order Details the selected tab view
            tvTabs.TabIndex = 0;
        }

        /// <summary>
        /// Runs each time the page is shown, so data changed by a button handler or another page is
        /// rebound here. Translations are applied again so a language change made elsewhere shows
        /// up when the user returns.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();


                SetLanguageTranslations();

                #region Selected Order Form Bindings

                {
                    // Reads the order chosen on the list page; the page has no other source for
                    // the order.
                    TenderOrderModel tenderOrder = TendersListPage.SelectedOrderToOpenDetails.Tender;

                    // The supplier-side model supplies OrderItems and, further down, Shipments. It
                    // is created a second time in the shipments block.
                    SupplierTenderOrderModel supplierOrder = TendersListPage.SelectedOrderToOpenDetails.Tender.CreateSupplierTenderOrder();

                    //Clear all the listView bindings
                    lstOrderProducts.ItemsSource = null;

                    // When OrderItems is null, the list stays empty and keeps its last
                    // HeightRequest.
                    if (supplierOrder.OrderItems != null)
                    {
                        //Adjust the height of the list
                        lstOrderProducts.HeightRequest = 80 * supplierOrder.OrderItems.Count;

                        //Load order products
                        lstOrderProducts.ItemsSource = supplierOrder.OrderItems;
                    }

                    // The button changes are queued to the UI thread, so they run after the rest
                    // of this method, including the shipments binding.
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        // New and CancelRequest show the approve-cancel button, Accepted shows the
                        // cancel-order button, and Complete and Cancelled show neither. Every one
                        // of these five statuses shows the received button. A null status or any
                        // other id changes nothing, so buttons shown earlier stay as they are.
                        if (tenderOrder.Status != null)
                        {
                            //Show done and cancel buttons only on Pending status
                            if (tenderOrder.Status.Id == (int)UserPreferences.Instance.OrderStatuses.New)
                            {
                                DisplayAcceptCancelButton();
                                SetOrderReceivedButton();
                            }
                            else if (tenderOrder.Status.Id == (int)UserPreferences.Instance.OrderStatuses.CancelRequest)
                            {
                                DisplayApproveCancelButton();
                                SetOrderReceivedButton();
                            }
                            else if (tenderOrder.Status.Id == (int)UserPreferences.Instance.OrderStatuses.Complete)
                            {
                                SetOrderReceivedButton();
                               
                            }
                            else if (tenderOrder.Status.Id == (int)UserPreferences.Instance.OrderStatuses.Accepted)
                            {
                                DisplayCancelButton();
                                SetOrderReceivedButton();
                            }
                            else if (tenderOrder.Status.Id == (int)UserPreferences.Instance.OrderStatuses.Cancelled)
                            {
                                SetOrderReceivedButton();
                            }
                        }

                    });
                }                  

                #endregion

                #region Shipments Form Bindings

                {

                    #region List of shipments

                    
                    //Assign shipments list items source
                    var shipments = TendersListPage.SelectedOrderToOpenDetails.Tender.CreateSupplierTenderOrder().Shipments;
                    // Assigning a null list clears the shipment list.
                    lstShipments.ItemsSource = shipments;

                    // A null or empty list counts as no shipments. In that case only the message
                    // label is visible and the list frame is hidden.
                    bool hasShipments = shipments != null && shipments.Any();
                    pnlShipments.IsVisible = hasShipments;
                    lblNoShipment.IsVisible = !hasShipments;
                    

                    #endregion

                }

                #endregion
           
        }
        #endregion

        #region Layout

        /// <summary>
        /// Builds the three tabs. In orderInfoGrid, labels that share a row span both columns, one
        /// aligned left and one aligned right, so each row reads as a pair: code and supplier, date
        /// and status, quantity and amount, then the warehouse. The bindings resolve against the
        /// page's BindingContext. Both action grids put their buttons in a fixed 60-unit fourth
        /// row, under a star row that takes up the free space.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Tender Order Details";

            #region Details tab

            Tellenex.Xam.Controls.Label codeLabel = CreateLabel("SemiBold", 20);
            Grid.SetRow(codeLabel, 0);
            Grid.SetColumnSpan(codeLabel, 1);
            codeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Code"));

            Tellenex.Xam.Controls.Label supplierLabel = CreateLabel("Regular", 18);
            Grid.SetRow(supplierLabel, 0);
            Grid.SetColumnSpan(supplierLabel, 2);
            supplierLabel.HorizontalTextAlignment = TextAlignment.End;
            supplierLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Supplier", stringFormat: "from {0:0}"));

            Tellenex.Xam.Controls.Label createDateLabel = CreateLabel("Regular", 18);
            Grid.SetRow(createDateLabel, 1);
            Grid.SetColumn(createDateLabel, 0);
            Grid.SetColumnSpan(createDateLabel, 2);
            createDateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("CreateDate"));

            Tellenex.Xam.Controls.Label statusLabel = CreateLabel("Regular", 18);
            Grid.SetRow(statusLabel, 1);
            Grid.SetColumn(statusLabel, 0);
            Grid.SetColumnSpan(statusLabel, 2);
            statusLabel.HorizontalTextAlignment = TextAlignment.End;
            statusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Status"));

            Tellenex.Xam.Controls.Label totalQtyLabel = CreateLabel("Regular", 18);
            Grid.SetRow(totalQtyLabel, 2);
            Grid.SetColumn(totalQtyLabel, 0);
            Grid.SetColumnSpan(totalQtyLabel, 2);
            totalQtyLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderTotalQty", stringFormat: "Total :{0:0} Pieces"));
            totalQtyLabel.TextColor = Color.FromHex("#D32F2F");

            Tellenex.Xam.Controls.Label totalAmountLabel = CreateLabel("Regular", 18);
            Grid.SetRow(totalAmountLabel, 2);
            Grid.SetColumn(totalAmountLabel, 0);
            Grid.SetColumnSpan(totalAmountLabel, 2);
            totalAmountLabel.HorizontalTextAlignment = TextAlignment.End;
            totalAmountLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderTotalAmount",
                converter: (IValueConverter)Application.Current.Resources["Currency"],
                stringFormat: "Amount : {0}"));
            totalAmountLabel.TextColor = Color.FromHex("#D32F2F");

            Tellenex.Xam.Controls.Label warehouseLabel = CreateLabel("Regular", 18);
            Grid.SetRow(warehouseLabel, 3);
            Grid.SetColumn(warehouseLabel, 0);
            Grid.SetColumnSpan(warehouseLabel, 2);
            warehouseLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("WarehouseName", stringFormat: "Shipped To : {0:0}"));

            Grid orderInfoGrid = new Grid();
            orderInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderInfoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            orderInfoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            orderInfoGrid.Children.Add(codeLabel);
            orderInfoGrid.Children.Add(supplierLabel);
            orderInfoGrid.Children.Add(createDateLabel);
            orderInfoGrid.Children.Add(statusLabel);
            orderInfoGrid.Children.Add(totalQtyLabel);
            orderInfoGrid.Children.Add(totalAmountLabel);
            orderInfoGrid.Children.Add(warehouseLabel);

            Xamarin.Forms.Frame orderInfoFrame = CreateFrame();
            Grid.SetRow(orderInfoFrame, 0);
            orderInfoFrame.Content = orderInfoGrid;

            Tellenex.Xam.Controls.Label orderedItemsLabel = CreateLabel("SemiBold", 20);
            Grid.SetRow(orderedItemsLabel, 0);
            orderedItemsLabel.Text = "Ordered Items";

            lstOrderProducts = CreateListView(SelectionMode.SingleDeselect);
            Grid.SetRow(lstOrderProducts, 1);
            lstOrderProducts.ItemTemplate = new DataTemplate(LoadOrderProductTemplate);

            Grid orderItemsGrid = new Grid();
            orderItemsGrid.RowDefinitions.Add(new RowDefinition());
            orderItemsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderItemsGrid.Children.Add(orderedItemsLabel);
            orderItemsGrid.Children.Add(lstOrderProducts);

            Xamarin.Forms.Frame orderItemsFrame = CreateFrame();
            Grid.SetRow(orderItemsFrame, 1);
            orderItemsFrame.Content = orderItemsGrid;

            btnAcceptCancel = CreateStateButton("Approve Cancel Request", 18, Color.FromHex("#D32F2F"), BtnAcceptCancel_Clicked);
            btnAcceptCancel.IsVisible = false;

            btnCanelOrder = CreateStateButton("Cancel Order", 18, Color.FromHex("#D32F2F"), BtnCanelOrder_Clicked);
            btnCanelOrder.IsVisible = false;

            Grid detailsGrid = new Grid();
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            detailsGrid.Children.Add(orderInfoFrame);
            detailsGrid.Children.Add(orderItemsFrame);
            detailsGrid.Children.Add(btnAcceptCancel);
            detailsGrid.Children.Add(btnCanelOrder);

            pnlSelectedOrderDetails = new ScrollView
            {
                Padding = new Thickness(10),
                Content = detailsGrid
            };

            SfTabItem detailsTab = new SfTabItem
            {
                Title = "Details",
                TitleFontSize = 16,
                Content = pnlSelectedOrderDetails
            };

            #endregion

            #region Shipments tab

            lblNoShipment = CreateMessageLabel(22);
            lblNoShipment.Text = "Supplier not shipped this items yet!";

            Tellenex.Xam.Controls.Label shipmentsLabel = CreateLabel("SemiBold", 20);
            Grid.SetRow(shipmentsLabel, 0);
            shipmentsLabel.Text = "Shipments";

            lstShipments = CreateListView(SelectionMode.Single);
            lstShipments.ItemTapped += ShipmentsList_ItemTapped;
            Grid.SetRow(lstShipments, 1);
            lstShipments.ItemTemplate = new DataTemplate(LoadShipmentTemplate);
            lstShipments.SelectedItemTemplate = new DataTemplate(LoadSelectedShipmentTemplate);

            Grid shipmentsGrid = new Grid();
            shipmentsGrid.RowDefinitions.Add(new RowDefinition());
            shipmentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shipmentsGrid.Children.Add(shipmentsLabel);
            shipmentsGrid.Children.Add(lstShipments);

            pnlShipments = CreateFrame();
            pnlShipments.IsVisible = false;
            pnlShipments.Content = shipmentsGrid;

            StackLayout shipmentsLayout = new StackLayout { Padding = new Thickness(10) };
            shipmentsLayout.Children.Add(lblNoShipment);
            shipmentsLayout.Children.Add(pnlShipments);

            SfTabItem shipmentsTab = new SfTabItem
            {
                Title = "Shipments",
                TitleFontSize = 16,
                Content = shipmentsLayout
            };

            #endregion

            #region Shipment details tab

            lblNoShipmentSelected = CreateMessageLabel(20);
            lblNoShipmentSelected.Text = "Please select a shipment to see its details!";

            lblShipmentCode = CreateLabel("SemiBold", 20);
            Grid.SetRow(lblShipmentCode, 0);
            Grid.SetColumnSpan(lblShipmentCode, 1);
            lblShipmentCode.Text = "[ShipmentCode]";

            lblShipmentDate = CreateLabel("Regular", 18);
            Grid.SetRow(lblShipmentDate, 1);
            Grid.SetColumnSpan(lblShipmentDate, 2);
            lblShipmentDate.Text = "[ShipmentDate]";

            lblShipmentStatus = CreateLabel("Regular", 18);
            Grid.SetRow(lblShipmentStatus, 0);
            Grid.SetColumn(lblShipmentStatus, 0);
            Grid.SetColumnSpan(lblShipmentStatus, 2);
            lblShipmentStatus.HorizontalTextAlignment = TextAlignment.End;
            lblShipmentStatus.Text = "[ShipmentStatus]";
            lblShipmentStatus.TextColor = Color.FromHex("#D32F2F");

            Grid shipmentInfoGrid = new Grid();
            shipmentInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shipmentInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shipmentInfoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            shipmentInfoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            shipmentInfoGrid.Children.Add(lblShipmentCode);
            shipmentInfoGrid.Children.Add(lblShipmentDate);
            shipmentInfoGrid.Children.Add(lblShipmentStatus);

            Xamarin.Forms.Frame shipmentInfoFrame = CreateFrame();
            Grid.SetRow(shipmentInfoFrame, 0);
            shipmentInfoFrame.IsVisible = true;
            shipmentInfoFrame.Content = shipmentInfoGrid;

            Tellenex.Xam.Controls.Label remarksTitleLabel = CreateLabel("Medium", 20);
            Grid.SetRow(remarksTitleLabel, 0);
            remarksTitleLabel.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
            remarksTitleLabel.Text = "Shipment Remarks by Supplier";

            lblShipmentDetails = CreateLabel("Regular", 18);
            Grid.SetRow(lblShipmentDetails, 1);
            lblShipmentDetails.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
            lblShipmentDetails.LineBreakMode = LineBreakMode.WordWrap;
            lblShipmentDetails.Text = "[ShipmentDetails]";

            Grid remarksGrid = new Grid();
            remarksGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            remarksGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition());
            remarksGrid.Children.Add(remarksTitleLabel);
            remarksGrid.Children.Add(lblShipmentDetails);

            pnlShipmentDetails = CreateFrame();
            Grid.SetRow(pnlShipmentDetails, 1);
            pnlShipmentDetails.IsVisible = false;
            pnlShipmentDetails.Content = remarksGrid;

            btnSetOrderReceived = CreateStateButton("Set Shipment Received", 20, Color.FromHex("#43A047"), btnSetOrderReceived_Clicked);
            btnSetOrderReceived.IsEnabled = true;

            pnlShipment = new Grid
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pnlShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pnlShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pnlShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pnlShipment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            pnlShipment.Children.Add(shipmentInfoFrame);
            pnlShipment.Children.Add(pnlShipmentDetails);
            pnlShipment.Children.Add(btnSetOrderReceived);

            StackLayout shipmentDetailsLayout = new StackLayout { Padding = new Thickness(10) };
            shipmentDetailsLayout.Children.Add(lblNoShipmentSelected);
            shipmentDetailsLayout.Children.Add(pnlShipment);

            SfTabItem shipmentDetailsTab = new SfTabItem
            {
                Title = "Shipment Details",
                TitleFontSize = 16,
                Content = shipmentDetailsLayout
            };

            #endregion

            tvTabs = new SfTabView { VisibleHeaderCount = 3 };
            tvTabs.Items.Add(detailsTab);
            tvTabs.Items.Add(shipmentsTab);
            tvTabs.Items.Add(shipmentDetailsTab);

            Content = tvTabs;
        }

        /// <summary>
        /// Every text label in the page comes from here, with the font family given by name.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateLabel(string fontFamily, double fontSize)
        {
            return new Tellenex.Xam.Controls.Label
            {
                FontFamily = fontFamily,
                FontSize = fontSize
            };
        }

        /// <summary>
        /// Builds a large centered and word-wrapped message label that fills its layout. It is used
        /// for the empty-state texts on the shipment tabs.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateMessageLabel(double fontSize)
        {
            Tellenex.Xam.Controls.Label label = CreateLabel("Medium", fontSize);
            label.Margin = new Thickness(20);
            label.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.IsVisible = true;
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        /// <summary>
        /// Shared frame style used by each card, including pnlShipments and pnlShipmentDetails.
        /// </summary>
        private static Xamarin.Forms.Frame CreateFrame()
        {
            return new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false
            };
        }

        /// <summary>
        /// ItemSize is 80, the same per-item figure OnAppearing multiplies by the item count.
        /// HeightRequest 300 is only the starting height.
        /// </summary>
        private static SfListView CreateListView(SelectionMode selectionMode)
        {
            return new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                HeightRequest = 300,
                ItemSize = 80,
                ItemSpacing = new Thickness(5),
                SelectionMode = selectionMode,
                VerticalOptions = LayoutOptions.Fill
            };
        }

        /// <summary>
        /// Builds a non-toggling button with a tinted default state and a grey disabled state that
        /// share the same text.
        /// </summary>
        private Forms9Patch.StateButton CreateStateButton(string text, double fontSize, Color tintColor, EventHandler clicked)
        {
            Forms9Patch.StateButton button = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = CreateButtonState(text, fontSize, tintColor),
                DisabledState = CreateButtonState(text, fontSize, Color.FromHex("#607D8B"))
            };
            button.Clicked += clicked;
            // Places every button built here in row 3, which is the 60-unit button row of both
            // detailsGrid and pnlShipment.
            Grid.SetRow(button, 3);
            return button;
        }

        /// <summary>
        /// The background is the btn_white image resource tinted with the given color, and the text
        /// is near-white in every state.
        /// </summary>
        private Forms9Patch.ButtonState CreateButtonState(string text, double fontSize, Color tintColor)
        {
            return new Forms9Patch.ButtonState
            {
                FontFamily = "Regular",
                FontSize = fontSize,
                HasTightSpacing = true,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = text,
                TextColor = Color.FromHex("#FAFAFA"),
                BackgroundImage = new Forms9Patch.Image
                {
                    CapInsets = new Thickness(25, -1, 25, -1),
                    Fill = Forms9Patch.Fill.AspectFill,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", GetType().Assembly),
                    TintColor = tintColor
                }
            };
        }

        #endregion

        #region Selected Order Form Actions

        /// <summary>
        /// On Accept Cancel Request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnAcceptCancel_Clicked(object sender, EventArgs e)
        {
            // Approves the customer's cancel request. Any exception, including a failed request or
            // bad JSON, is shown to the user as an alert.
            try
            {
                Forms9Patch.Button button = sender as Forms9Patch.Button;

                // The sender must be a Forms9Patch.Button. If it is not, nothing happens.
                if (button != null)
                {
                    //Hide the button
                    HideAcceptCancelButton();

                    // Hiding the button first keeps it from being pressed again while the request
                    // runs. For an id of 42 and a search string of abc, the URL is the endpoint
                    // followed by "?id=42&search=abc". The search part is left out when the search
                    // string is null or empty.
                    var httpUrl = GlobalSetting.Instance.Endpoint.TenderOrdersEndpoint.ApproveCancelRequestEndpoint + "?id=" + TendersListPage.SelectedOrderToOpenDetails.Tender.Id;
                    if (!string.IsNullOrEmpty(UserPreferences.Instance.SearchString))
                    {
                        httpUrl+= "&search=" + UserPreferences.Instance.SearchString;
                    }

                    //Update API
                    var response = await APIProvider.Instance.APIManager.GetDataFromURL(httpUrl);

                    // When the response is empty, neither the static selection nor the list page
                    // is changed. Otherwise the list entry with the same Tender.Id is replaced by
                    // the returned order.
                    if (!string.IsNullOrEmpty(response))
                    {
                        //Convert to order model
                        CustomerTenderOrderModel orderModel = JsonConvert.DeserializeObject<CustomerTenderOrderModel>(response);

                        //Update selected order
                        TendersListPage.SelectedOrderToOpenDetails = orderModel;

                        //Update the original order list
                        TendersListPage.Instance.PageData.ReplaceItem(orderModel, t => t.Tender.Id == orderModel.Tender.Id);
                    }

                    //Enable click action
                    button.IsEnabled = true;
                }

            }
            catch (Exception ex)
            {
                //Show error message
                await DisplayAlert("System Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// On Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnCanelOrder_Clicked(object sender, EventArgs e)
        {

            // Cancels the order through the cancel endpoint. The flow matches
            // BtnAcceptCancel_Clicked: hide the button, call the API, then store the returned
            // order in the static selection and the list page.
            try
            {
                Forms9Patch.Button button = sender as Forms9Patch.Button;

                if (button != null)
                {
                    //Hide the button
                    HideCancelButton();

                    // The query string is built the same way as in the other handlers: the order
                    // id, plus the search string when it is not empty.
                    var httpUrl = GlobalSetting.Instance.Endpoint.TenderOrdersEndpoint.CancedaltaLixdpoint + "?id=" + TendersListPage.SelectedOrderToOpenDetails.Tender.Id;
                    if (!string.IsNullOrEmpty(UserPreferences.Instance.SearchString))
                    {
                        httpUrl +=("&search=" + UserPreferences.Instance.SearchString);
                    }


                    //Update API
                    var response = await APIProvider.Instance.APIManager.GetDataFromURL(httpUrl);

                    // An empty response leaves the stored order unchanged.
                    if (!string.IsNullOrEmpty(response))
                    {
                        //Convert to order model
                        CustomerTenderOrderModel orderModel = JsonConvert.DeserializeObject<CustomerTenderOrderModel>(response);

                        //Update selected order
                        TendersListPage.SelectedOrderToOpenDetails = orderModel;

                        //Update the original order list
                        TendersListPage.Instance.PageData.ReplaceItem(orderModel, t => t.Tender.Id == orderModel.Tender.Id);
                    }

                    //Enable click action
                    button.IsEnabled = true;
                }

            }
            catch (Exception ex)
            {
                //Show error message
                DisplayAlert("System Error", ex.Message, "Ok");

            }
        }

        /// <summary>
        /// On Set Order Received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnSetOrderReceived_Clicked(object sender, EventArgs e)
        {
            // Marks the order as received through SetOrderReceivedEndpoint. The returned order
            // replaces both the static selection and the matching list entry.
            try
            {
                Forms9Patch.Button button = sender as Forms9Patch.Button;

                if (button != null)
                {
                    //Hide the button
                    HideOrderReceivedButton();

                    #region Update API

                    {
                        // The same id and optional search query as the other two handlers.
                        var httpUrl = GlobalSetting.Instance.Endpoint.TenderOrdersEndpoint.SetOrderReceivedEndpoint + "?id=" + TendersListPage.SelectedOrderToOpenDetails.Tender.Id;
                        if (!string.IsNullOrEmpty(UserPreferences.Instance.SearchString))
                        {
                            httpUrl += "&search=" + UserPreferences.Instance.SearchString;
                        }

                        // The button was hidden before this await, so further taps cannot reach it
                        // while the request runs.
                        var response = await APIProvider.Instance.APIManager.GetDataFromURL(httpUrl);

                        if (!string.IsNullOrEmpty(response))
                        {
                            //Convert to order model
                            CustomerTenderOrderModel orderModel = JsonConvert.DeserializeObject<CustomerTenderOrderModel>(response);

                            //Update selected order
                            TendersListPage.SelectedOrderToOpenDetails = orderModel;

                            //Update the original order list
                            TendersListPage.Instance.PageData.ReplaceItem(orderModel, t => t.Tender.Id == orderModel.Tender.Id);
                        }
                    }

                    #endregion

                    //Enable click action
                    button.IsEnabled = true;
                }


            }
            catch (Exception ex)
            {
                //Show error message
                DisplayAlert("System Error", ex.Message, "Ok");
            }
        }

        #endregion

        #region Shipments Details

        /// <summary>
        /// Fills the shipment-details tab from the tapped item, then swaps the "select a shipment"
        /// message for the panel. Taps on items that are not ShipmentModel are ignored.
        /// </summary>
        private void ShipmentsList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            ShipmentModel shipment = e.ItemData as ShipmentModel;
            if (shipment != null)
            {
                // Stores the tapped shipment's id and index on the page.
                CurrentShipmentId = shipment.Id;

                CurrentShipmentIndex = shipment.Index;

                //Refresh shipment data
                lblShipmentCode.Text = "Code: " + shipment.Code;

                //Refresh shipment date
                lblShipmentDate.Text = "Date: " + shipment.Date.ToShortDateString() + ": " + shipment.Date.ToShortTimeString();

                //Refresh shipment status
                lblShipmentStatus.Text = "Status: " + shipment.Status.ToString();

                //Refresh shipment remarks
                lblShipmentDetails.Text = "Remarks: " + shipment.Remarks;


                //Hide no shipment selected label
                lblNoShipmentSelected.IsVisible = false;

                //Display the panel
                pnlShipment.IsVisible = true;

                //Show the set recived button if shipment received
                if (shipment.Status == (int)UserPreferences.Instance.ShipmentStatuses.Delivered
                    && CustomerTenderOrderModel.SelectedOrderToOpen.Tender.Status.Id == (int)UserPreferences.Instance.OrderStatuses.Accepted)
                {
                    // The received button appears only when the shipment status equals Delivered
                    // and the order held in CustomerTenderOrderModel.SelectedOrderToOpen has the
                    // Accepted status. Both are compared as ints.
                    btnSetOrderReceived.IsVisible = true;
                }
                else
                {
                    btnSetOrderReceived.IsVisible = false;
                }

            }

        }

        #endregion

        #region Methods

        /// <summary>
        /// Set form task bar language
        /// </summary>
        private void SetLanguageTranslations()
        {
            //Translate form title
            Title = LocalizationResourceManager.Instance["TenderOrderDetails"];

            //Translate tabs texts
            tvTabs.Items[0].Title = LocalizationResourceManager.Instance["Details"];
            // These indices assume the three tabs added by InitializeComponent, in the order
            // details, shipments, shipment details.
            tvTabs.Items[1].Title = LocalizationResourceManager.Instance["Shipments"];
            tvTabs.Items[2].Title = LocalizationResourceManager.Instance["ShipmentDetails"];

            //Tab 1
            lblNoShipment.Text = LocalizationResourceManager.Instance["SupplierNotShippedThisYet"];


            //Tab 2
            lblNoShipmentSelected.Text = LocalizationResourceManager.Instance["PleaseSelectShipmentToSeeIts"];
        }

        /// <summary>
        /// Disply accept cancel button
        /// </summary>
        private void DisplayAcceptCancelButton()
        {
            //Display the button
            btnAcceptCancel.IsVisible = true;

            // Hides the cancel-order button so it never shows together with the approve-cancel
            // button in the shared row.
            btnCanelOrder.IsVisible = false;

        }

        /// <summary>
        /// Hide accept cancel button
        /// </summary>
        private void HideAcceptCancelButton()
        {
            btnAcceptCancel.IsVisible = false;
        }

        /// <summary>
        /// Disply accept cancel button
        /// </summary>
        private void DisplayApproveCancelButton()
        {
            //Display the button
            btnAcceptCancel.IsVisible = true;

            // Does the same as DisplayAcceptCancelButton. OnAppearing uses it for the
            // CancelRequest status.
            btnCanelOrder.IsVisible = false;
        }

        private void DisplayCancelButton()
        {
            //Display the button
            btnCanelOrder.IsVisible = true;

            // Hides the approve-cancel button so only the cancel-order button fills the shared
            // row.
            btnAcceptCancel.IsVisible = false;
        }

        private void HideCancelButton()
        {
            btnCanelOrder.IsVisible = false;
        }

        /// <summary>
        /// Only sets the button visible. The shipment-specific condition is applied in
        /// ShipmentsList_ItemTapped.
        /// </summary>
        private void SetOrderReceivedButton()
        {
            //Display the button
            btnSetOrderReceived.IsVisible = true;
        }

        /// <summary>
        /// Called before the received request is sent.
        /// </summary>
        private void HideOrderReceivedButton()
        {
            btnSetOrderReceived.IsVisible = false;
        }

        #endregion
        #region Override Event

        /// <summary>
        /// Runs on every appearance, alongside OnAppearing. The back button is visible only when
        /// TendersListPage.isNavigateBack is true, and it shows the localized BackArrow text.
        /// </summary>
        private void HandleBackButtonClick()
        {

            this.Appearing += async (sender, e) =>
            {
                Shell.SetBackButtonBehavior(this, new BackButtonBehavior
                {
                    IsVisible = TendersListPage.isNavigateBack,
                    TextOverride = LocalizationResourceManager.Instance["BackArrow"]
                });

            };

            // On every disappearance, the static TenderOrderDetail.hasNotificationOnBack is set
            // back to false.
            this.Disappearing += async (sender, e) =>
            {
                //reset toggle
                TenderOrderDetail.hasNotificationOnBack = false;
            };
        }
 

        #endregion
    }
}
