/*
 * Edits a copy of an employee record and saves it through the REST bridge. The constructor copies
 * the passed model into a private instance that becomes the page's binding context. The save
 * handler writes the entry fields into that instance and sends it as an edit request. On success
 * it broadcasts the instance on "team_update" and pops the page.
 */
using System;

using Xamarin.Forms;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Xamarin.Forms.Xaml;

using LanneVan;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamEdit : ContentPage
    {
        private EmployeeModel EmployeeData { get; set; }

        public TeamEdit(EmployeeModel Employee)
        {
            InitializeComponent();
            
            // Edits land on this separate instance rather than on the object the caller passed in.
            EmployeeData = new EmployeeModel();
            Statics.CopyProperties(Employee, EmployeeData);

            BindingContext = EmployeeData;
            Title = MultiLanguage.Translate("Button.Edit") + " " + EmployeeData.Name;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            txtEmployeeFirstName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtEmployeeLastName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtJobTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        private async void btnSaveClicked(object sender, System.EventArgs e)
        {
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            AddOrEditEmployeeRequest req = new AddOrEditEmployeeRequest();
            // The request holds a reference to EmployeeData, so the assignments below still reach
            // it before sending.
            req.EmployeeData = EmployeeData;
            
            EmployeeData.Name = txtEmployeeFirstName.Text;
            EmployeeData.SurName = txtEmployeeLastName.Text;
            // For example, "Ann" and "Lee" give "Ann Lee"; a null entry text concatenates as
            // empty, giving " Lee".
            EmployeeData.GoodName = txtEmployeeFirstName.Text + " " + txtEmployeeLastName.Text;
            EmployeeData.Email = txtEmail.Text;
            EmployeeData.JobTitle = txtJobTitle.Text;
            EmployeeData.PhoneLand = txtOfficePhone.Text;
            EmployeeData.PhoneMobile = txtMobilePhone.Text;
            EmployeeData.WeChat = txtEmployeeWeChat.Text;
            EmployeeData.PhoneWhatsApp = txtWhatsApp.Text;            

            req.IsDefaultContact = chkIsDefault.IsToggled;
            req.IsEdit = true;
            
            RestResponseModel res = await App.RestBridge.AddOrEditEmployee(req);

            // The loading dialog is closed before either outcome is reported.
            await activity.Cancel();



            if (res.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);

                // Subscribers receive this page as sender and the edited copy as the payload.
                MessagingCenter.Send<Page, EmployeeModel>(this, "team_update", EmployeeData);

                await Navigation.PopAsync();
            }
            else
            {
                // On failure the page stays open with the entered values, so the user can retry.
                await Toast.Show("Internal Error #TE53!", false);
            }
        }
    }
}
