/*
 * Shows an editable profile page for the logged-in user and saves it to the server. The
 * constructor fills a separate AccountModel from App.LoggedUser.Account and binds the page to it.
 * Saving reads the entry fields into an update request and sends it through App.RestBridge behind
 * a loading dialog. Only when the server reports success are the values written back to the shared
 * account; the main page is then notified and the page closes.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfile : ContentPage
    {
        AccountModel ItemData { get; set; }

        public EditProfile()
        {
            InitializeComponent();
            ItemData = new AccountModel();
            // Copying into a new instance keeps App.LoggedUser.Account unchanged until the save
            // succeeds.
            Statics.CopyProperties(App.LoggedUser.Account, ItemData);
            BindingContext = ItemData;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Keyboards are set again on every appearance, so names and job titles start with a
            // capital.
            txtEmployeeFirstName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtEmployeeLastName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtJobTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        public async void btnSave_Clicked(object s, EventArgs e)
        {
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            AccountUpdateRequestArgs args = new AccountUpdateRequestArgs();
            // The user ID comes from the copied model, not from any entry field.
            args.UserID = ItemData.ID;
            args.FirstName = txtEmployeeFirstName.Text;
            args.LastName = txtEmployeeLastName.Text;
            args.JobTitle = txtJobTitle.Text;
            args.PhoneLand = txtOfficePhone.Text;
            args.PhoneMobile = txtMobilePhone.Text;
            args.WeChat = txtEmployeeWeChat.Text;
            args.PhoneWhatsApp = txtWhatsApp.Text;

            var res = await App.RestBridge.AccountUpdate(args);
            // The loader is closed before the result is checked, so it closes on both success and
            // failure.
            await activity.Cancel();

            if (res.Success)
            {
                App.LoggedUser.Account.Name = args.FirstName;
                App.LoggedUser.Account.SurName = args.LastName;
                App.LoggedUser.Account.JobTitle = args.JobTitle;
                App.LoggedUser.Account.PhoneLand = args.PhoneLand;
                App.LoggedUser.Account.PhoneMobile = args.PhoneMobile;
                App.LoggedUser.Account.PhoneWhatsApp = args.PhoneWhatsApp;
                App.LoggedUser.Account.WeChat = args.WeChat;

                // For example, "Ana" and "Lee" give "Ana Lee".
                App.LoggedUser.NameSurname = args.FirstName + " " + args.LastName;

                await Toast.Show(MultiLanguage.Translate("Dialog.ProfileUpdated"), false);

                // The rename message is sent only when a main page exists, with that page as the
                // sender.
                if (App.Main != null)
                {
                    MessagingCenter.Send<Page>(App.Main, "goodname_update");
                }
                await Navigation.PopAsync();
            }
            else
            {
                // On failure the page stays open and the logged-in account is left unchanged.
                await Toast.Show("Internal Error #EP60", false);
            }
        }
    }   
}
