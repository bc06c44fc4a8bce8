/*
 * Edits an existing employee. The constructor binds the given model to the page and uses its
 * display name as the title. The save handler writes the entry fields back into that model, sends
 * it as an edit request, and on success shows an alert and opens a details page for it. Both the
 * hardware back button and the custom back action ask for confirmation before popping the page.
 */
using System;
using System.Linq;
using Tellenex.Xam.Dialogs;
using LanneVan.Behaviors;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeEdit : MMContentPage
    {
        /// <summary>
        /// Model passed to the constructor; it is also the binding context, and btnSaveClicked
        /// writes the edited values into it.
        /// </summary>
        EmployeeModel EmployeeData;

        public EmployeeEdit(EmployeeModel employeeData)
        {
            InitializeComponent();

            this.EmployeeData = employeeData;
            this.Title = employeeData.GoodName;
            this.BindingContext = employeeData;

            // The confirming back action is installed only if EnableBackButtonOverride is already
            // true when the constructor runs.
            OnBackConfirm();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set in OnAppearing, so the keyboards are reapplied each time the page is shown.
            this.txtEmployeeFirstName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            this.txtEmployeeLastName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            this.txtJobTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        private async void btnSaveClicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            var request = new AddOrEditEmployeeRequest();

            request.EmployeeData = EmployeeData;

            request.EmployeeData.Name = this.txtEmployeeFirstName.Text;
            request.EmployeeData.SurName = this.txtEmployeeLastName.Text;
            // Display name is first and last name joined by a space, e.g. "Ann" and "Lee" give
            // "Ann Lee"; Concat treats a null part as empty, so a blank last name leaves "Ann "
            // with a trailing space.
            request.EmployeeData.GoodName = String.Concat(this.txtEmployeeFirstName.Text,
                                                            " ",
                                                            this.txtEmployeeLastName.Text);
            request.EmployeeData.Email = this.txtEmail.Text;
            request.EmployeeData.JobTitle = this.txtJobTitle.Text;
            request.EmployeeData.PhoneLand = this.txtOfficePhone.Text;
            request.EmployeeData.PhoneMobile = this.txtMobilePhone.Text;
            request.EmployeeData.WeChat = this.txtEmployeeWeChat.Text;
            request.EmployeeData.PhoneWhatsApp = this.txtWhatsApp.Text;
            request.IsDefaultContact = this.chkIsDefault.IsToggled;
            // Marks the request as an edit of an existing employee rather than an add.
            request.IsEdit = true;

            var res = await App.RestBridge.AddOrEditEmployee(request);

            // On failure no message is shown and the page stays open; the loader is still closed
            // below.
            if (res.Success == true)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.EmployeeSavedSuccess"), MultiLanguage.Translate("Button.OK"));
                await Navigation.PushAsync(new EmployeeDetails(request.EmployeeData));
            }

            await activity.Cancel();
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, MultiLanguage.Translate("Dialog.AreYouSyreWantToCancel"), MultiLanguage.Translate("Button.GoBack"), MultiLanguage.Translate("Button.Stay"));
                if (answer)
                {
                    await this.Navigation.PopAsync();
                }
            });

            // Returning true stops the default back navigation; the page is popped only from the
            // dialog callback when the user chooses to go back.
            return true;
        }

        private void OnBackConfirm()
        {
            if (EnableBackButtonOverride)
            {
                // Same confirmation as OnBackButtonPressed, for back navigation routed through
                // CustomBackButtonAction.
                CustomBackButtonAction = async () =>
                    {
                        var answer = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, MultiLanguage.Translate("Dialog.AreYouSyreWantToCancel"), MultiLanguage.Translate("Button.GoBack"), MultiLanguage.Translate("Button.Stay"));
                        if (answer)
                        {
                            await this.Navigation.PopAsync();
                        }
                    };

            }
        }
    }
}
