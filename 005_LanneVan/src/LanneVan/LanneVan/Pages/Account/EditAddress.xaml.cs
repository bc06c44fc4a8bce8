/*
 * A Xamarin.Forms page for creating or editing one account address. Its country, province and city
 * combo boxes cascade. OnAppearing loads the countries. Choosing a country loads its provinces,
 * and choosing a province loads its cities. In edit mode, each step preselects the stored item so
 * the next level can follow. Saving collects the fields into a request and sends it through
 * App.RestBridge, then pops the page on success. When the page was opened for order confirmation,
 * it also broadcasts the saved address through MessagingCenter.
 */
using System;
using System.Linq;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAddress : ContentPage
    {
       
        /// <summary>
        /// Loaders for the three cascading combo boxes. Each is created in InitDefault and refilled
        /// by RefreshData after its filter ID is set.
        /// </summary>
        CountryModelView countryView;
        ProvinceModelView provinceView;
        CityModelView cityView;
        /// <summary>
        /// Set only by the edit constructor, so every branch that reads it is guarded by
        /// isEditMode.
        /// </summary>
        AccountAddresModel addressData;
        bool isEditMode;
        /// <summary>
        /// Set only by the first constructor. When true, a successful save also broadcasts the
        /// returned address.
        /// </summary>
        bool isOrderConfirmationPage { get; set; }

        public EditAddress(bool isOrderConfirmationPage = false)
        {
            this.isOrderConfirmationPage = isOrderConfirmationPage;
            InitializeComponent();
            InitDefault();
        }

        /// <summary>
        /// Edit constructor. isOrderConfirmationPage stays false here, so saving an edit never
        /// sends the broadcast.
        /// </summary>
        public EditAddress(AccountAddresModel AddressData)
        {
            InitializeComponent();
            addressData = AddressData;
            Title = MultiLanguage.Translate("Edit Address");
            isEditMode = true;
            InitDefault();
        }

        private void InitDefault()
        {
            countryView = new CountryModelView(false);
            provinceView = new ProvinceModelView(false);
            cityView = new CityModelView(false);
           
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            txtTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtContactName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtAddress1.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtAddress2.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);

            // Countries must be loaded before the stored country can be looked up in
            // countryView.Items below.
            await countryView.RefreshData();
            cmbCountry.DisplayMemberPath = "Name";
            cmbCountry.DataSource = countryView.Items;


            if (isEditMode)
            {
                txtTitle.Text = addressData.Title;
                txtAddress1.Text = addressData.Address;
                txtAddress2.Text = addressData.Address2;
                txtContactName.Text = addressData.ContactName;
                txtContactPhone.Text = addressData.ContactPhone;
                txtPostCode.Text = addressData.PostCode.ToString();
                chkIsDefault.IsChecked = addressData.IsDefault.Value;

                // Single requires exactly one country whose ID matches the stored CountryID.
                var country = countryView.Items.Single(x => x.ID == addressData.CountryID);
                cmbCountry.SelectedItem = country;
            }
        }

        private async void cmbProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedProvince = (ProvinceModel)cmbProvince.SelectedItem;

            // ProvinceID is the filter RefreshData uses, so it has to be assigned before the
            // refresh.
            cityView.ProvinceID = selectedProvince.ID;
            await cityView.RefreshData();
            pnlCity.IsVisible = true;
            cmbCity.DisplayMemberPath = "Name";
            cmbCity.DataSource = cityView.Items;

            if (isEditMode)
            {
                // CityID is nullable. If it is null, or no loaded city matches it, the city box is
                // left unselected.
                if (addressData.CityID.HasValue)
                {
                    var city = cityView.Items.FirstOrDefault(x => x.ID == addressData.CityID);
                    if (city != null)
                        cmbCity.SelectedItem = city;
                }
            }
        }

        private async void cmbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedCountry = (CountryModel)cmbCountry.SelectedItem;
            // The province panel is shown at once, before its list finishes loading.
            pnlProvince.IsVisible = true;
            provinceView.CountryID = selectedCountry.ID;
            await provinceView.RefreshData();
            cmbProvince.DisplayMemberPath = "Name";
            cmbProvince.DataSource = provinceView.Items;

            if (isEditMode)
            {
                // FirstOrDefault leaves the province unselected when the stored ProvinceID is not
                // among the loaded provinces.
                var province = provinceView.Items.FirstOrDefault(x => x.ID == addressData.ProvinceID);
                if (province != null)
                    cmbProvince.SelectedItem = province;
            }

        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Any box with no selection (SelectedIndex -1) sends a null ID.
            int? cityID = null, countryID = null, provinceID = null;
            if (cmbCountry.SelectedIndex > -1)
                countryID = ((CountryModel)cmbCountry.SelectedItem).ID;
            if (cmbCity.SelectedIndex > -1)
                cityID = ((CityModel)cmbCity.SelectedItem).ID;
            if (cmbProvince.SelectedIndex > -1)
                provinceID = ((ProvinceModel)cmbProvince.SelectedItem).ID;

            // The post code must parse as an int. For example, "12345" passes, while "AB1" shows a
            // toast and returns before any request is built.
            if (!int.TryParse(txtPostCode.Text, out int postCode))
            {
                await Toast.Show(MultiLanguage.Translate("Invalid Post Code"), false);
                return;
            }

            
            // The request is built as an add by default. The edit branch below switches it to an
            // update.
            var args = new AddOrEditAccountAddressRequest()
            {
                Address = new AccountAddresModel()
                {
                    Title = txtTitle.Text,
                    Address = txtAddress1.Text,
                    Address2 = txtAddress2.Text,
                    ContactName = txtContactName.Text,
                    ContactPhone = txtContactPhone.Text,
                    IsDefault = chkIsDefault.IsChecked.Value,
                    AccountID = App.LoggedUser.AccountID,
                    PostCode = postCode,
                    CityID = cityID,
                    ProvinceID = provinceID,
                    CountryID = countryID,
                    IsDeleted = false
                },
                IsEdit = false,
                CustomerID = App.LoggedUser.AccountID
            };

            if (isEditMode)
            {
                args.IsEdit = true;
                args.IsDelete = false;
                // Reusing the existing ID is what makes the request target the stored address
                // rather than create a new one.
                args.Address.ID = addressData.ID;
            }

            await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AddOreditAccountAddress(args);

            // The loader is cancelled before either toast, so the outcome message is not hidden
            // behind it.
            await Loader.Cancel();
            if (res.Success && res.ExpectedObject != null)
            {
                if ( isOrderConfirmationPage)
                {
                    // ExpectedObject arrives as a JToken and is converted to the address model
                    // before being broadcast.
                    var newCreatedAddress = ((JToken)res.ExpectedObject).ToObject<AccountAddresModel>();
                    if ( App.Main != null)
                    {
                        // Sent with App.Main as the sender under the "new_address_create" key.
                        // Only subscribers registered on that key and sender type receive it.
                        MessagingCenter.Send<Page, AccountAddresModel>(App.Main, "new_address_create", newCreatedAddress);
                    }
                }

                await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                await Navigation.PopAsync();

            }
            else
            {
                // Reached when the call fails or returns no object. The page stays open so the
                // user can retry.
                await Toast.Show("Internal Error #EA210", false);
            }

        }
    }
}
