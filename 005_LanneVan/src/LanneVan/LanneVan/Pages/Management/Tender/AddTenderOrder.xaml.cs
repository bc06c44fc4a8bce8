/*
 * Builds, in code, a page that turns a tender's offer into an order. It shows the tender details,
 * asks for a delivery warehouse and an optional note, lists the offer's products and offers a save
 * button. The constructor builds the layout first, then fills Products from the tender's offer
 * items. On save the inputs are checked and a Models.Order is built with one transaction and one
 * item per product. The order is left in AppState together with two flags before the modal page
 * closes. The warehouse combo's IsValid value controls both the Required label and whether the
 * save button is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tellenex.Xam.Core;
using LanneVan.Behaviors;
using LanneVan.Classes;
using LanneVan.Classes.Classes;
using LanneVan.CustomControls;
using LanneVan.Models.DisplayModels.Catalogue;
using Plugin.LocalNotifications;
using Plugin.LocalNotifications.Abstractions;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderOrder : ContentPage
    {
        #region Controls

        private Tellenex.Xam.Controls.Label txtOfferCode;

        private Tellenex.Xam.Controls.Label txtSupplierName;

        /// <summary>
        /// Its IsValid value, set through ExtendedSfComboBoxValidationBehavior, is read by the
        /// Required label trigger, the save button trigger and the first save check.
        /// </summary>
        private ExtendedSfComboBox cmbWarehouse;

        private Tellenex.Xam.Controls.ExtendedEditor txtOrderNote;

        private SfListView lstOfferProducts;

        private Tellenex.Xam.Controls.Label txtTotal;

        private Forms9Patch.StateButton btnSave;

        #endregion



        #region Properties

        /// <summary>
        /// Filled from the tender's offer items in the constructor; it is the only source for the
        /// save checks, the total and the order lines.
        /// </summary>
        public ObservableCollection<DisplayProduct> Products { get; set; }

        public List<DisplayWarehouse> Warehouses { get; set; }

        #endregion



        #region Constructors

        public AddTenderOrder()
        {
            this.InitializeComponent();


            // Products must exist before GroupingSourceCollection adds to it; swapping these two
            // steps would throw a null reference.
            this.Products = new ObservableCollection<DisplayProduct>();

            this.GroupingSourceCollection();
        }

        #endregion



        #region Layout

        /// <summary>
        /// Lays out four framed sections (tender, delivery, items, total) inside a scroll view,
        /// with the save button in a fixed 60-unit row below it. The tender labels bind Name and
        /// InvestingCode from the page's BindingContext. The save button starts disabled, and a
        /// trigger enables it only while the combo's IsValid is true.
        /// </summary>
        void InitializeComponent()
        {
            this.Title = "New Tender Order";

            #region Tender
            var lblTenderTitle = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 20,
                Text = "Tender "
            };
            Grid.SetRow(lblTenderTitle, 0);

            var lblTenderName = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 20
            };
            Grid.SetRow(lblTenderName, 1);
            lblTenderName.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");

            var lblInvestingCode = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(lblInvestingCode, 1);
            lblInvestingCode.SetBinding(Xamarin.Forms.Label.TextProperty, "InvestingCode");

            var lblOffer = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 20,
                Text = "Offer"
            };
            Grid.SetRow(lblOffer, 2);

            this.txtOfferCode = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 20,
                Text = ""
            };
            Grid.SetRow(this.txtOfferCode, 3);

            this.txtSupplierName = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End,
                Text = ""
            };
            Grid.SetRow(this.txtSupplierName, 3);

            var tenderGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    lblTenderTitle,
                    lblTenderName,
                    lblInvestingCode,
                    lblOffer,
                    this.txtOfferCode,
                    this.txtSupplierName
                }
            };

            var tenderFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = tenderGrid
            };
            Grid.SetRow(tenderFrame, 0);
            #endregion

            #region Delivery
            var lblDeliveryTitle = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 20,
                Text = "Delivery Information"
            };
            Grid.SetRow(lblDeliveryTitle, 0);

            var lblWarehouseHint = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Please select which warehouse you want get delivered this order:"
            };

            this.cmbWarehouse = new ExtendedSfComboBox
            {
                DisplayMemberPath = "Name",
                Watermark = "Delivery Warehouse"
            };
            this.cmbWarehouse.Behaviors.Add(new ExtendedSfComboBoxValidationBehavior());

            var lblWarehouseRequired = new Xamarin.Forms.Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label)),
                IsVisible = false,
                Text = "Required",
                TextColor = Color.Red
            };
            lblWarehouseRequired.Triggers.Add(new DataTrigger(typeof(Xamarin.Forms.Label))
            {
                Binding = new Binding("IsValid", source: this.cmbWarehouse),
                Value = "False",
                Setters =
                {
                    new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
                }
            });

            var warehouseLayout = new StackLayout
            {
                Children =
                {
                    lblWarehouseHint,
                    this.cmbWarehouse,
                    lblWarehouseRequired
                }
            };
            Grid.SetRow(warehouseLayout, 1);

            var lblOrderNote = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Order Note:"
            };

            this.txtOrderNote = new Tellenex.Xam.Controls.ExtendedEditor
            {
                BorderErrorColor = Color.Red,
                CornerRadius = 10,
                HeightRequest = 100,
                Placeholder = "Please provide if you have a note to supplier about this order. IE packing instructions or delivery date etc."
            };

            var noteLayout = new StackLayout
            {
                Children =
                {
                    lblOrderNote,
                    this.txtOrderNote
                }
            };
            Grid.SetRow(noteLayout, 2);

            var deliveryGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    lblDeliveryTitle,
                    warehouseLayout,
                    noteLayout
                }
            };

            var deliveryFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = deliveryGrid
            };
            Grid.SetRow(deliveryFrame, 1);
            #endregion

            #region Items
            var lblItemsTitle = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 20,
                Text = "Ordering Items"
            };
            Grid.SetRow(lblItemsTitle, 0);

            this.lstOfferProducts = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                HeightRequest = 300,
                ItemSize = 80,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.Fill,
                ItemTemplate = new DataTemplate(this.CreateOfferProductItem),
                SelectedItemTemplate = new DataTemplate(this.CreateSelectedOfferProductItem)
            };
            Grid.SetRow(this.lstOfferProducts, 1);

            var itemsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    lblItemsTitle,
                    this.lstOfferProducts
                }
            };

            var itemsFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = itemsGrid
            };
            Grid.SetRow(itemsFrame, 2);
            #endregion

            #region Total
            var lblTotal = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 20,
                Text = "Total"
            };
            Grid.SetRow(lblTotal, 0);

            this.txtTotal = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End,
                Text = "US $XXX",
                TextColor = Color.FromHex("#D32F2F")
            };
            Grid.SetRow(this.txtTotal, 0);

            var totalGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    lblTotal,
                    this.txtTotal
                }
            };

            var totalFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = totalGrid
            };
            Grid.SetRow(totalFrame, 3);
            #endregion

            var contentGrid = new Grid
            {
                Padding = 5,
                RowSpacing = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    tenderFrame,
                    deliveryFrame,
                    itemsFrame,
                    totalFrame
                }
            };

            var scroll = new ScrollView
            {
                Content = contentGrid
            };
            Grid.SetRow(scroll, 0);

            #region Save Button
            this.btnSave = new Forms9Patch.StateButton
            {
                Margin = 5,
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Create Tender Order",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.Fill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", this.GetType().Assembly),
                        TintColor = Color.FromHex("#43A047")
                    }
                },
                DisabledState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Create Tender Order",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.Fill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", this.GetType().Assembly),
                        TintColor = Color.FromHex("#607D8B")
                    }
                }
            };
            this.btnSave.Clicked += this.btnSave_Clicked;

            var enableTrigger = new MultiTrigger(typeof(Forms9Patch.StateButton))
            {
                Conditions =
                {
                    new BindingCondition
                    {
                        Binding = new Binding("IsValid", source: this.cmbWarehouse),
                        Value = "true"
                    }
                },
                Setters =
                {
                    new Setter { Property = VisualElement.IsEnabledProperty, Value = true }
                }
            };
            this.btnSave.Triggers.Add(enableTrigger);
            Grid.SetRow(this.btnSave, 1);
            #endregion

            var root = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 60 }
                },
                Children =
                {
                    scroll,
                    this.btnSave
                }
            };

            this.Content = root;
        }

        #endregion



        #region Commands

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Disabling the button first means a second tap cannot fire while the checks run, so
            // every early return and the catch re-enable it and call Indicate(false).
            this.btnSave.IsEnabled = false;
            this.Indicate();

            try
            {
                #region Validate Warehouse
                if ((!this.cmbWarehouse.IsValid))
                {
                    await this.DisplayAlert("Oops", "Please select the warehouse for delivery.", "OK");
                    this.btnSave.IsEnabled = true;
                    this.Indicate(false);
                    return;
                }
                #endregion
                #region validate products

                if (this.Products.Count == 0)
                {
                    await this.DisplayAlert("Oops", "You should add at least one product in the order.", "OK");
                    this.btnSave.IsEnabled = true;
                    this.Indicate(false);
                    return;
                }


                // Rejects the save if any single product has a quantity of zero or less; for
                // example, quantities 3 and 0 stop it.
                if (this.Products.Where(p => p.Quanity <= 0).Count() > 0)
                {
                    await this.DisplayAlert("Oops", "You cannot order zero or negative quanity of a product.", "OK");
                    this.btnSave.IsEnabled = true;
                    this.Indicate(false);
                    return;
                }
                #endregion
                #region Validate total
                // The total is the sum of each product's GrandTotal, for example 40 + 60 = 100;
                // only an exact zero is rejected here.
                var total = this.Products.Sum(p => p.GrandTotal);
                if (total == 0)
                {
                    await this.DisplayAlert("Oops", "The order total cannot be zero.", "OK");
                    this.btnSave.IsEnabled = true;
                    this.Indicate(false);
                    return;
                }
                #endregion

                #region Stage 1
                #region Save order to actual order object in shared memory
                var order = new Models.Order();

                #region Order
                // The header uses fixed id values for type, statuses and logistics warehouse;
                // gross, net and grand totals all equal the computed total, with no discount at
                // order level.
                order.OrderTypeId = 2;
                order.OfferId = this.Tender.Id;
                order.Description = this.txtOrderNote.Text;
                order.OrderStatusId = 11;
                order.DeliveryWarehouseId = this.cmbWarehouse.SelectedItem.Id;
                order.LogisticalWarehouseId = 1;
                order.RetailerId = this.User.RetailerId.Value;
                order.SupplierId = this.Tender.SupplierId;
                order.DeliveryStatusId = 2;
                order.ConsumptionStatusId = 1;
                order.GrandTotal = total;
                order.NetTotal = total;
                order.DiscountTotal = 0;
                order.GrossTotal = total;
                order.TransactionTypeId = 1;
                order.PaymentStatusId = 1;
                // One transaction debits the retailer and credits the supplier for the full total,
                // due 30 days from now.
                order.Transactions.Add(new Models.Transaction
                {
                    DebitPartyId = order.RetailerId,
                    CreditPartyId = order.SupplierId,
                    FulfillerPartyId = order.SupplierId,
                    Description = "NA",
                    GrossAmount = total,
                    DiscountAmount = 0,
                    NetAmount = total,
                    CashAmount = 0,
                    TransactionTypeId = 1,
                    TransactionDateTime = DateTime.Now,
                    DueDateTime = DateTime.Now.AddDays(30)
                });

                #endregion

                #region Items
                var orderItems = new List<Models.OrderItem>();

                foreach (var item in this.Products)
                {
                    // DiscountAmount is SubTotal times Discount percent, so a subtotal of 200 at
                    // 10 gives 20. NetAmount is SubTotal and GrossAmount is the product's
                    // GrandTotal, and every item gets LineNumber 0.
                    var sample = new Models.OrderItem
                    {
                        Product = item.Product,
                        ProductId = item.Product.Id,
                        SKU = item.Product.SKU,
                        Quanity = item.Quanity,
                        UnivOrderStatusId = 11,
                        LineNumber = 0,
                        OfferId = this.Tender.Id,
                        PackingMultiplier = item.PackingMultiplier,
                        PurchaseUnitTypeId = item.PurchaseUnitTypeId,
                        UnitPrice = item.UnitPriceAfterDiscount(),
                        NetAmount = item.SubTotal(),
                        DiscountPercentage = item.Discount,
                        DiscountAmount = (item.SubTotal() * item.Discount / 100),
                        GrossAmount = item.GrandTotal,
                        WarehouseId = this.cmbWarehouse.SelectedItem.Id,
                        BrandId = item.Product.BrandId,
                        CategoryId = item.Product.CategoryId,
                        DistributorId = this.Tender.SupplierId,
                    };

                    orderItems.Add(sample);
                }

                order.OrderItems = orderItems;

                // The order is not sent here; it is stored in AppState and flagged for code that
                // runs after this modal page is popped.
                AppState.TendorOrder = order;
                #endregion
                #endregion
                #region Create Tender Valid flag from code beind
                AppState.TendorValid = true;
                #endregion
                AppState.ShowTenderProcessSplash = true;
                #endregion
                await this.Navigation.PopModalAsync();

            }
            catch (Exception E)
            {
                // Shows the full exception text, then restores the button so the user can retry.
                await this.DisplayAlert("خطأ", E.ToString(), "تم");
                this.btnSave.IsEnabled = true;
                this.Indicate(false);
            }

        }

        #endregion


        #region Methods
        void GroupingSourceCollection()
        {
            // A placeholder warehouse with Id 0 is inserted at index 0 of the shared
            // AppState.Warehouses list each time this page is constructed.
            DisplayWarehouse Fws = new DisplayWarehouse
            {
                Id = 0,
                Name = "-",
                Address = "-",
                Mobile = "-"
            };
            AppState.Warehouses.Insert(0, Fws);

            // Each offer item is converted into a DisplayProduct used by the list and by the save
            // checks.
            foreach (var item in this.Tender.OfferItems)
            {
                this.Products.Add(item.ExportAsDesplayProdcut());
            }
        }


        #endregion
    }
}
