/*
 * Collects a new employee's details for the given supplier account and sends them to the server
 * through App.RestBridge. The WeChat field can be filled by scanning: Scanner pushes a ZXing
 * scanner page, and its result handler pops that page and writes the decoded text into the field.
 * On save, every field is copied into an AddOrEditEmployeeRequest under the supplier's ID. On
 * success the page broadcasts "admin_supplier_update", shows a toast and navigates back.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using System.Windows.Input;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeNew : ContentPage
    {
        /// <summary>
        /// Supplier whose ID becomes the new employee's ParentID; set by the constructor and read
        /// on save.
        /// </summary>
        public AccountModel SupplierData;

        public EmployeeNew(AccountModel supplierData)
        {
            InitializeComponent();
            SupplierData = supplierData;
        }

        /// <summary>
        /// Runs each time the page appears, including on return from the scanner page, so the
        /// sentence-capitalising keyboards are assigned again every time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            txtEmployeeFirstName.Keyboard = Xamarin.Forms.Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtEmployeeLastName.Keyboard = Xamarin.Forms.Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtJobTitle.Keyboard = Xamarin.Forms.Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        #region Camera
        void btnScanWeChatClicked(System.Object sender, System.EventArgs e)
        {
            Scanner();
        }

        public async void Scanner()
        {
            ZXingScannerPage ScannerPage = new ZXingScannerPage();


            ScannerPage.Title = MultiLanguage.Translate("Scan WeChat Code");
            // Scanning is switched off first so later frames raise no further results; the pop and
            // the text update are then posted to the main thread.
            ScannerPage.OnScanResult += (result) =>
            {
                // Stop analysis until we navigate away so we don't keep reading barcodes
                ScannerPage.IsScanning = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    txtEmployeeWeChat.Text = result.Text;
                });
            };

            // Navigate to our scanner page
            await Navigation.PushAsync(ScannerPage);
        }
        #endregion
        #region Buttons
        private async void btnSaveClicked(object sender, System.EventArgs e)
        {
            AddOrEditEmployeeRequest objAdd = new AddOrEditEmployeeRequest();
            // GoodName joins the two names with one space, so "Ann" and "Lee" give "Ann Lee".
            objAdd.EmployeeData = new EmployeeModel()
            {
                ParentID = SupplierData.ID,
                Name = txtEmployeeFirstName.Text,
                SurName = txtEmployeeLastName.Text,
                GoodName = txtEmployeeFirstName.Text + " " + txtEmployeeLastName.Text,
                Email = txtEmail.Text,
                JobTitle = txtJobTitle.Text,
                PhoneLand = txtOfficePhone.Text,
                PhoneMobile = txtMobilePhone.Text,
                WeChat = txtEmployeeWeChat.Text,
                PhoneWhatsApp = txtWhatsApp.Text,
            };
            objAdd.IsDefaultContact = chkIsDefault.IsToggled;

            var response = await App.RestBridge.AddOrEditEmployee(objAdd);
            // Only a successful response notifies subscribers, shows the toast and leaves the
            // page; otherwise the page stays open with its entries intact.
            if (response.Success)
            {
                MessagingCenter.Send<Page>(this, "admin_supplier_update");
                await Toast.Show(MultiLanguage.Translate("Dialog.EmployeeCreated"), false);
                await Navigation.PopAsync();
            }
        }
        #endregion
    }


}
