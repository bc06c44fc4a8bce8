namespace LanneVan.Pages.Account
{
    using System;
    using Tellenex.Xam.Dialogs;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccount : global::Xamarin.Forms.ContentPage
    {
        
        public MyAccount()
        {
            this.InitializeComponent();
            if ((Settings.ActiveTheme == "LightTheme"))
            {
                this.swDarkMode.IsToggled = false;
            }
            else
            {
                this.swDarkMode.IsToggled = true;
            }
            this.swDarkMode.Toggled += this.swDarkMode_Toggled;
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if ((App.LoggedUser != null))
            {
                this.BindingContext = App.LoggedUser.Account;
                this.imgAvatar.ImageSource = new UriImageSource
                {
                    Uri = Helpers.Gravatar.GetImageUrl(App.LoggedUser.Email, 128),
                    CachingEnabled = true,
                };
                this.lblNameSurname.Text = App.LoggedUser.NameSurname;
                if ((string.IsNullOrEmpty(App.LoggedUser.CompanyName) == false))
                {
                    this.lblSupplierName.Text = App.LoggedUser.CompanyName;
                }
                else
                {
                    this.lblSupplierName.IsVisible = false;
                }
                if ((App.LoggedUser.Currency != null))
                {
                    this.lblCurr.BindingContext = App.LoggedUser.Currency;
                }
                if ((App.LoggedUser.Language != null))
                {
                    this.lblLang.BindingContext = App.LoggedUser.Language;
                    this.imgLang.BindingContext = App.LoggedUser.Language;
                }
            }
            NavStack.Clear(this, true);
        }
        
        private void btnListOption_Clicked(object sender, System.EventArgs e)
        {
        }
        
        private async void btnEditPassword_Clicked(object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new EditPassword());
        }
        
        private void swDarkMode_Toggled(object sender, ToggledEventArgs e)
        {
            if (this.swDarkMode.IsToggled)
            {
                Utils.SetTheme(Theme.Dark, true);
                Settings.ActiveTheme = "DarkTheme";
            }
            else
            {
                Utils.SetTheme(Theme.Light, true);
                Settings.ActiveTheme = "LightTheme";
            }
        }
        
        private async void btnEditProfile_Clicked(object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new EditProfile());
        }
        
        private async void btnEditAddress_Clicked(object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new MyAddress());
        }
        
        private async void btnEditCurrency_Clicked(object sender, System.EventArgs e)
        {
            DialogResult result = await ContentViewDialog.Show(new ContentViews.Common_Currency_SettingsCV(), MultiLanguage.Translate("Set Currency"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), "", false, false);
            if ((result.ExpectedObject != null))
            {
                Models.CurrencyModel currencyModel = ((Models.CurrencyModel)(result.ExpectedObject));
                this.lblCurr.BindingContext = currencyModel;
            }
        }
        
        private async void btnLang_Clicked(object sender, System.EventArgs e)
        {
            DialogResult result = await ContentViewDialog.Show(new ContentViews.Common_Language_SettingsCV(), MultiLanguage.Translate("Set Language"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), "", false, false);
            if ((result.ExpectedObject != null))
            {
                Models.LanguagesModel languagesModel = ((Models.LanguagesModel)(result.ExpectedObject));
                this.lblLang.BindingContext = languagesModel;
                this.imgLang.BindingContext = languagesModel;
                await this.Navigation.PushAsync(new MMHomeV2_Into(false));
            }
        }
    }
}
