/*
 * Shows the account fields of the logged-in user, or of a given user, in a form. It sends them to
 * the server as an account update and reports the outcome in a dialog. The parameterless
 * constructor also sets up a back-button prompt before leaving the page.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountForcedUpdate : MMContentPage
	{
        UserModel UserData;

        /// <summary>
        /// Chains to the other constructor with App.LoggedUser first, so the back prompt is only
        /// set up when the page is built this way.
        /// </summary>
        public AccountForcedUpdate() : this(App.LoggedUser)
		{
            OnBackConfirm();
        }

		public AccountForcedUpdate (UserModel userData)
		{
            UserData = userData;
			InitializeComponent ();
            // The form binds to the account, so userData must not be null here.
            BindingContext = UserData.Account;
        }

        private async void btnUpdateClick(object sender, EventArgs e)
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            //Prepare request
            var requestArgs = new AccountUpdateRequestArgs();
            requestArgs.UserID = UserData.AccountID;
            requestArgs.FirstName = txtEmployeeFirstName.Text;
            requestArgs.LastName = txtEmployeeLastName.Text;
            requestArgs.JobTitle = txtJobTitle.Text;
            requestArgs.PhoneLand = txtOfficePhone.Text;
            requestArgs.PhoneMobile = txtMobilePhone.Text;
            requestArgs.WeChat = txtEmployeeWeChat.Text;
            requestArgs.PhoneWhatsApp = txtWhatsApp.Text;
            // Sent as true on every update from this page.
            requestArgs.IsRemoveReadonly = true;

            var result = await App.RestBridge.AccountUpdate(requestArgs);

            if (result.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.InformationUpdateSuccess"), MultiLanguage.Translate("Button.OK"));
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Form.ErrorWarning"), MultiLanguage.Translate("Button.OK"));
            }
            // The loader stays up until the result dialog has been closed, because each dialog is
            // awaited first.
            activity.Cancel();
        }

        protected void OnBackConfirm()
        {
            // When the override is off, no custom back action is assigned here.
            if (EnableBackButtonOverride == true)
            {
                CustomBackButtonAction = async () =>
                {
                    var answer = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Form.UpdateExitWarning"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No"));

                    // Leaves the page only on Yes; No keeps the user on the form.
                    if (answer == true)
                    {
                        await Navigation.PopAsync();
                    }
                };
            }

        }
    }
}
