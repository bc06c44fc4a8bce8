/*
 * Lets the user submit a new feedback entry. When the page appears, it fills the type combo box
 * from a feedback-type view model and sets keyboards that capitalize sentences. On save, it asks
 * for confirmation, then builds an add-or-edit request from the logged-in account, the selected
 * type, the title and the message. It sends the request through App.RestBridge and closes the page
 * if the request succeeds.
 */
using System;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewFeedback : ContentPage
    {
        /// <summary>
        /// Created once per page instance with false; its Items are reassigned as the combo box
        /// source every time the page appears.
        /// </summary>
        FeedbackTypeModelView fView = new FeedbackTypeModelView(false);
        public NewFeedback()
        {
            InitializeComponent();
           
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            cmbType.DataSource = fView.Items;
            txtTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtMessage.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);



        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.NewFeedBack"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                // With no type selected, the handler returns after confirmation without showing
                // the loader or sending anything.
                if (!(cmbType.SelectedItem is FeedbackTypesModel selectedType))
                    return;
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                var args = new AddOrEditFeedbackRequestArgs();
                args.CreatorID = App.LoggedUser.Account.ID;
                args.CreatorName = App.LoggedUser.Account.Name;

                args.Feedback = new FeedbackModel { Title = txtTitle.Text, TypeID = selectedType.ID };
                args.FeedbackMessage = new FeedbackMessagesModel { Message = txtMessage.Text };
                // The stored message ends with a new line holding the runtime platform name, a
                // space and the app version string.
                args.FeedbackMessage.Message += Environment.NewLine + Device.RuntimePlatform + " " + App.APPVERSION_STRING.ToString();
                var r = await App.RestBridge.AddorEditFeedback(args);
                if (r.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Dialog.ItemsAdded"), false);
                    await Navigation.PopAsync();
                }
                // Runs whether or not Success is true, so a failed request leaves the page open
                // with its inputs intact.
                await activity.Cancel();
            }
        }
    }
}
