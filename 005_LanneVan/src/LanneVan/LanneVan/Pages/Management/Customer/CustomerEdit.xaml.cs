/*
 * Lets the user create a new customer or edit an existing one, then sends the customer to the
 * server. The parameterless constructor opens the page in create mode. The constructor that takes
 * a model opens it in edit mode, binds the form to that model and keeps a reference to it. On
 * save, the form fields are copied into a model and sent through App.RestBridge while a loader is
 * shown. The page then reports the result.
 */
using System;
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerEdit : ContentPage
    {
        /// <summary>
        /// Null in create mode. In edit mode it is the caller's own instance, so values saved into
        /// it are visible to whoever holds it.
        /// </summary>
        CustomerModel CustomerData;
        public bool IsEdit { get; set; }
        public CustomerEdit()
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("New Customer");
        }
        public CustomerEdit(CustomerModel CustomerData)
        {
            InitializeComponent();
            BindingContext = CustomerData;
            this.CustomerData = CustomerData;
            // Appends the customer's name to any title already set by the XAML.
            Title += CustomerData.GoodName;
            IsEdit = true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            txtSupplierName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtSupplierTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtSupplierAddress.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }
        async void btnSaveClicked(object sender, EventArgs e)
        {
            AddOrEditCustomerRequest customerEditReqs = new AddOrEditCustomerRequest();
            // Edit mode overwrites the existing model's fields in place. Create mode builds a new
            // model from the same five fields.
            if (IsEdit == true)
            {
                customerEditReqs.IsEdit = true;
                CustomerData.Name = txtSupplierName.Text;
                CustomerData.Title = txtSupplierTitle.Text;
                CustomerData.Address = txtSupplierAddress.Text;
                CustomerData.PhoneLand = txtSupplierPhone.Text;
                CustomerData.Email = txtSupplierMail.Text;
                customerEditReqs.CustomerData = CustomerData;
            }
            else
            {
                CustomerModel cus = new CustomerModel
                {
                    Name = txtSupplierName.Text,
                    Title = txtSupplierTitle.Text,
                    Address = txtSupplierAddress.Text,
                    PhoneLand = txtSupplierPhone.Text,
                    Email = txtSupplierMail.Text
                };
                customerEditReqs.CustomerData = cus;
            }
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AddOrEditCustomer(customerEditReqs);
            // The loader is closed before the result is checked, so it is dismissed on both
            // success and failure.
            await activity.Cancel();
            if (res.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.CustomerUpdated"), MultiLanguage.Translate("Button.OK"));
                // Opens the details page with the same model that was just sent.
                await Navigation.PushAsync(new CustomerDetails(customerEditReqs.CustomerData));
            }
            else
            {
                await Toast.Show("Internal Error #SC67", false);
            }
        }
    }
}
