/*
 * Runs the order confirmation step of checkout. On first appearance it loads the cart, the payment
 * types and the logged-in account's addresses, adds one radio button per enabled payment type,
 * shows the cart totals and picks a delivery address. The place-order button is enabled only when
 * a payment type has been chosen and at least one address is loaded, whichever of those two
 * happens last. New addresses arrive through the "new_address_create" message. Placing an order
 * recomputes the total, sends it through App.RestBridge and, on success, resets the cart,
 * broadcasts cart and home-tab messages, and opens the page for the selected payment type.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Account;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderConfirmation : ContentPage
    {
        CartModelView cartView;
        AccountAddressModelView addressView;
        PaymentTypesModelView paymentTypesView;
        /// <summary>
        /// Delivery address that is shown and sent with the order; it stays null until LoadData
        /// finds an address or one arrives by message.
        /// </summary>
        AccountAddresModel customerAddress;
        bool blnAddressExists;
        PaymentTypesModel SelectedPaymentModel { get; set; }

        public OrderConfirmation()
        {
            InitializeComponent();

            this.cartView = new CartModelView(false);
            this.addressView = new AccountAddressModelView(false);
            this.paymentTypesView = new PaymentTypesModelView(false);

            // Removes any earlier subscription of this page before subscribing, so each page
            // instance has at most one handler for the message.
            MessagingCenter.Unsubscribe<Page, AccountAddresModel>(this, "new_address_create");
            MessagingCenter.Subscribe<Page, AccountAddresModel>(this, "new_address_create",
                                    (send, value) =>
                                    {
                                        reloadAddress(value);
                                    });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // LoadData runs its body only once per page instance, so returning from a pushed page
            // does not add the payment radio buttons a second time.
            await this.LoadData();
        }

        private void reloadAddress(AccountAddresModel address)
        {
            if (address != null)
            {
                // Adding the address to addressView.Items lets the count checks here and in
                // Rb_CheckedChanged see at least one address.
                this.addressView.Items.Add(address);

                this.pnlAddress.IsVisible = true;
                this.pnlNoAddress.IsVisible = false;
                this.btnChangeAddress.IsVisible = true;

                this.customerAddress = address;
                this.bindingNewAddress(this.customerAddress);

                // The button is enabled here only if a payment type was already chosen; otherwise
                // Rb_CheckedChanged enables it later.
                if (orderTypeSelected && this.addressView.Items.Count > 0)
                {
                    this.btnPlaceOrder.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Set only at the end of LoadData, after every awaited step has completed.
        /// </summary>
        bool ItemsLoaded = false;
        private async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                var activity = await Loader.Show(MultiLanguage.Translate(MultiLanguage.Translate("Loading")));

                await this.cartView.Reload();

                await this.paymentTypesView.RefreshData();

                // Only enabled payment types get a button, and each button's Value holds its model
                // so Rb_CheckedChanged can cast it back.
                foreach (PaymentTypesModel item in this.paymentTypesView.Items)
                {
                    if (item.IsEnabled)
                    {
                        RadioButton rb = new RadioButton
                        {
                            Content = MultiLanguage.Translate(item.Name),
                            Value = item
                        };
                        rb.CheckedChanged += Rb_CheckedChanged;
                        this.pnlPaymentItems.Children.Add(rb);
                    }
                }

                // These labels show the cart's own TotalAmount; btnPlaceOrderClicked recalculates
                // the total from the product list when the order is placed.
                txtReviewSubTotal.Text = Statics.ConvertToUserCurrency(cartView.TotalAmount);
                lblTotalPrice.Text = Statics.ConvertToUserCurrency(cartView.TotalAmount);
                txtReviewTotal.Text = Statics.ConvertToUserCurrency(cartView.TotalAmount);

                this.addressView.AccountID = App.LoggedUser.AccountID;
                await this.addressView.RefreshData();

                lstItems.ItemsSource = cartView.Items;

                if (cartView.Items != null)
                {
                    int itemCount = this.cartView.Items.Count();
                    // The list height is sized to fit every row plus 50. For example, an ItemSize
                    // of 100, a top and bottom spacing of 5 each and 3 items give 300 + 15 + 15 +
                    // 50 = 380.
                    lstItems.HeightRequest = (lstItems.ItemSize * itemCount) + (lstItems.ItemSpacing.Bottom * itemCount) + (lstItems.ItemSpacing.Top * itemCount) + 50;
                    lstItems.RefreshView();
                }

                if (this.addressView.Items.Count > 0)
                {
                    // A default address is preferred, and the first one wins if several are marked
                    // default; with none marked, the first address in the list is used.
                    var auxAddress = this.addressView.Items.Where(x => x.IsDefault == true).ToList();

                    if (auxAddress.Count > 0)
                    {
                        this.customerAddress = auxAddress.FirstOrDefault();
                    }
                    else
                    {
                        this.customerAddress = this.addressView.Items[0];
                    }

                    blnAddressExists = true;

                    this.pnlAddress.IsVisible = true;
                    this.pnlNoAddress.IsVisible = false;
                    this.bindingNewAddress(this.customerAddress);
                    this.pnlNoAddress.IsVisible = false;
                    this.btnChangeAddress.IsVisible = true;
                }
                else
                {
                    // With no addresses, only the no-address panel is shown and customerAddress
                    // stays null, so placing an order shows the delivery-address toast.
                    blnAddressExists = false;
                    this.pnlAddress.IsVisible = false;
                    this.pnlNoAddress.IsVisible = true;
                }

                await activity.Cancel();

                ItemsLoaded = true;
            }
        }

        bool orderTypeSelected { get; set; }
        private void Rb_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var rb = (RadioButton)sender;
            // The button's Value holds the PaymentTypesModel set in LoadData, so this cast
            // recovers the chosen payment type.
            SelectedPaymentModel = (PaymentTypesModel)rb.Value;

            orderTypeSelected = true;

            if (this.addressView.Items.Count > 0)
            {
                this.btnPlaceOrder.IsEnabled = true;
            }
        }

        private async void btnCreateNewAddressClick(object sender, EventArgs e)
        {
            // The new address reaches this page only through the "new_address_create"
            // subscription, which passes it to reloadAddress.
            await this.Navigation.PushAsync(new EditAddress(true));
        }

        /// <summary>
        /// This code makes the change button visible only after customerAddress has been assigned,
        /// and its ID preselects the current address in the dialog.
        /// </summary>
        private async void btnChangeAddress_Clicked(object sender, EventArgs e)
        {
            // Set DeliveryAddress
            var dr = await ContentViewDialog.Show(new Common_Address_ChangeCV(this.customerAddress.ID),
                 MultiLanguage.Translate("Button.ChangeAddress"),
                 MultiLanguage.Translate("Button.Cancel"),
                 MultiLanguage.Translate("Button.Apply"),
                 MultiLanguage.Translate("Add New Address"),
                 false,
                 false);

            if (dr.Success)
            {
                // On success the dialog returns the chosen address in ExpectedObject; it replaces
                // the delivery address and refreshes the labels.
                this.customerAddress = (AccountAddresModel)dr.ExpectedObject;
                this.bindingNewAddress(this.customerAddress);
            }
        }

        private void bindingNewAddress(AccountAddresModel AddressData)
        {
            txtAddressTitle.Text = AddressData.Title;
            txtAddressContactName.Text = AddressData.ContactName;
            txtAddressContactPhone.Text = AddressData.ContactPhone;
            txtAddressAddress1.Text = AddressData.Address;
            txtAddressAddress2.Text = AddressData.Address2;
            // PostCode is converted with ToString, unlike the other fields, which are assigned
            // directly.
            txtAddressPostCode.Text = AddressData.PostCode.ToString();
            txtAddressCity.Text = AddressData.City;
            txtAddressCountry.Text = AddressData.Country;
            txtAddressProvince.Text = AddressData.Province;
        }

        private async void btnPlaceOrderClicked(object sender, EventArgs e)
        {

            // With no payment type selected the click does nothing and shows no message.
            if (this.SelectedPaymentModel == null)
            {
                return;
            }

            if (this.customerAddress == null)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.DeliveryAddress"));
                return;
            }

            // Notes and the address ID are written onto the object returned by cartView.Order, and
            // that object is passed to the payment page.
            OrderModel om = this.cartView.Order;

            if (!string.IsNullOrEmpty(this.txtOrderNote.Text))
            {
                om.Notes = this.txtOrderNote.Text;
            }

            om.CustomerAddressID = this.customerAddress.ID;

            decimal TotalPriceAux = 0;
            foreach (CartProductModel item in om.ProductList)
            {
                // A discounted price is used only when IsDiscount is set and DiscountPrice has a
                // value. For example, price 10 with discount 8 and count 3 gives 24, and price 5
                // with no discount and count 2 gives 10, for a total of 34.
                TotalPriceAux += (item.IsDiscount && item.DiscountPrice.HasValue ? item.DiscountPrice.Value : item.Price.Value) * item.CartCount;
            }
            om.TotalAmount = TotalPriceAux;

            PlaceOrderRequestArgs args = new PlaceOrderRequestArgs
            {
                CustomerID = App.LoggedUser.AccountID,
                Order = om
            };

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            var res = await App.RestBridge.PlaceOrder(args);

            await activity.Cancel();

            if (res.Success)
            {
                // After a successful order the local cart count is reset and App.Cart reloaded
                // before the update, clear and reset messages are sent from App.Main.
                App.LoggedUser.CartItemsCount = 0;
                await App.Cart.Reload();
                Xamarin.Forms.MessagingCenter.Send((Xamarin.Forms.Page)App.Main, "cart_update");
                Xamarin.Forms.MessagingCenter.Send((Xamarin.Forms.Page)App.Main, "cart_clear");
                Xamarin.Forms.MessagingCenter.Send((Xamarin.Forms.Page)App.Main, "reset_hometab");
                
                // The payment page is chosen by comparing the selected type's ID with the
                // Paymentypes values; an ID that matches none of them leaves the user on this
                // page.
                switch (this.SelectedPaymentModel.ID)
                {
                    case (int)Paymentypes.CustomerAccount:
                        await this.Navigation.PushAsync(new PaymentAccountBalance(om));
                        break;
                    case (int)Paymentypes.Creditcard:
                        await this.Navigation.PushAsync(new PaymentCreditCard(om));
                        break;
                    case (int)Paymentypes.Wiretransfer:
                        await this.Navigation.PushAsync(new PaymentInlWireTransfer(om));
                        break;
                    case (int)Paymentypes.Localbanktransfer:
                        await this.Navigation.PushAsync(new PaymentLocalBankTransfer(om));
                        break;
                    case (int)Paymentypes.Cashondelivery:
                        await this.Navigation.PushAsync(new PaymentCashOnDelivery(om));
                        break;
                    case (int)Paymentypes.Payonstore:
                        await this.Navigation.PushAsync(new PaymentPayOnStore(om));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A failed request shows a fixed error code, and the order and the cart are left
                // as they were.
                await Toast.Show("Internal Error #OC157");
            }
        }
    }
}
