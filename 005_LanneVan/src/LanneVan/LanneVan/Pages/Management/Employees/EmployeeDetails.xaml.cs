/*
 * Shows one employee's details and two photos, a WeChat photo and a business card, in a tab view,
 * and lets the user replace either photo. Each time the page appears it fetches fresh details by
 * the ID of the model it was given, then swaps in the returned model as binding context and
 * renders any photo bytes. The toolbar button's action depends on the selected tab: tab 0 opens
 * the edit page, tabs 1 and 2 reveal pick and capture buttons. Picked or captured bytes go through
 * one upload method whose flag selects which photo is stored and which buttons are hidden again.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeDetails : ContentPage
    {
        /// <summary>
        /// Starts as the model passed in and is replaced by the server copy after loading; its ID
        /// keys both the detail fetch and photo uploads.
        /// </summary>
        EmployeeModel EmployeeData { get; set; }
        public EmployeeDetails(EmployeeModel EmployeeData)
        {
            InitializeComponent();
            this.EmployeeData = EmployeeData;
            BindingContext = EmployeeData;
            Title = EmployeeData.GoodName;
        }

        /// <summary>
        /// Runs on every appearance, so coming back from EmployeeEdit reloads the details from the
        /// server.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await loadDetails();
        }

        private async Task loadDetails()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.GetEmployeeDetails(new GetEmployeeDetailsRequestArgs()
            {
                EmployeeID = this.EmployeeData.ID
            });
            // The loader is dismissed before the result is checked, so it closes on both success
            // and failure.
            await activity.Cancel();
            if (res.Success)
            {
                // The cast relies on the response carrying an EmployeeModel.
                EmployeeModel data = (EmployeeModel)res.ExpectedObject;
                this.EmployeeData = data;
                BindingContext = EmployeeData;
                Title = EmployeeData.GoodName;

                // When the bytes are null the image stays as it was and the "no photo" label is
                // left alone.
                if (EmployeeData.BusinessCard != null)
                    UpdateBusinessCardPhoto(EmployeeData.BusinessCard);
                if (EmployeeData.WeChatPhoto != null)
                    UpdateWechatPhoto(EmployeeData.WeChatPhoto);

            }
            else
                                await Toast.Show(@"Internal Error #ED54");
        }
        public async void btnEditClicked(object sender, EventArgs e)
        {
            // Tab 0 navigates to the editor; tabs 1 and 2 only reveal their upload buttons; any
            // other index does nothing.
            switch (tvEmployeeDetails.SelectedIndex)
            {
                case 0:
                    await Navigation.PushAsync(new EmployeeEdit(EmployeeData));
                    break;
                case 1:
                    btnToolbarItem.Text = MultiLanguage.Translate("Button.EditImage");
                    btnPickImage1.IsVisible = true;
                    btnCaptureImage1.IsVisible = true;
                    break;
                case 2:
                    btnToolbarItem.Text = MultiLanguage.Translate("Button.EditImage");
                    btnPickImage2.IsVisible = true;
                    btnCaptureImage2.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Keeps the toolbar label matching the tab, so the label always hints at what
        /// btnEditClicked will do.
        /// </summary>
        private void tvEmployeeDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            switch (tvEmployeeDetails.SelectedIndex)
            {
                case 0:
                    btnToolbarItem.Text = MultiLanguage.Translate(@"Edit Details");
                    break;
                case 1:
                    btnToolbarItem.Text = MultiLanguage.Translate(@"Button.EditImage");
                    break;
                case 2:
                    btnToolbarItem.Text = MultiLanguage.Translate(@"Button.EditImage");
                    break;
            }
        }

        private void UpdateWechatPhoto(Byte[] ImageData)
        {
            // The factory creates a new MemoryStream over the same array each time the image asks
            // for a stream.
            wechatImage.Source = ImageSource.FromStream(() => new MemoryStream(ImageData));
            wechatImage.IsVisible = true;
            lblNoWeChatPhoto.IsVisible = false;
        }

        private void UpdateBusinessCardPhoto(Byte[] ImageData)
        {
            businessCardImage.Source = ImageSource.FromStream(() => new MemoryStream(ImageData));
            businessCardImage.IsVisible = true;
            lblNoBusinessCardPhoto.IsVisible = false;
        }

        /// <summary>
        /// A null result means nothing was chosen, so no upload happens; true targets the WeChat
        /// photo.
        /// </summary>
        private async void btnPickFromGallery_Clicked(object sender, EventArgs e)
        {
            byte[] image = await GalleryPicker.Show();
            if (image == null) return;
            await SaveImageTAccount(image, true);
        }

        private async void btnCaptureFromCamera_Clicked(object sender, EventArgs e)
        {
            byte[] image = await CameraPicker.Show();
            if (image == null) return;
            await SaveImageTAccount(image, true);
        }

        /// <summary>
        /// The "2" handlers pass false, which stores the bytes as the business card.
        /// </summary>
        private async void btnPickFromGallery2_Clicked(object sender, EventArgs e)
        {
            byte[] image = await GalleryPicker.Show();
            if (image == null) return;
            await SaveImageTAccount(image, false);
        }

        private async void btnCaptureFromCamera2_Clicked(object sender, EventArgs e)
        {
            byte[] image = await CameraPicker.Show();
            if (image == null) return;
            await SaveImageTAccount(image, false);
        }

        private async Task SaveImageTAccount(byte[] ImageData, bool IsWeChat)
        {
            // IsBusiness is always the opposite of IsWeChat, so exactly one is set: passing false
            // yields IsWeChat false, IsBusiness true.
            var args = new AddPhotoToAccountRequestArgs()
            {
                AccountID = EmployeeData.ID,
                ImageData = ImageData,
                IsWeChat = IsWeChat,
                IsBusiness = !IsWeChat
            };
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AddPhotoAccount(args);
            await activity.Cancel();
            if (res.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Form.ImageUpdated"));
                // On success the screen is updated from the uploaded bytes without a refetch, and
                // that tab's buttons are hidden; on failure they stay visible so the user can
                // retry.
                if (IsWeChat)
                {
                    UpdateWechatPhoto(ImageData);
                    btnPickImage1.IsVisible = false;
                    btnCaptureImage1.IsVisible = false;
                }
                else
                {
                    UpdateBusinessCardPhoto(ImageData);
                    btnPickImage2.IsVisible = false;
                    btnCaptureImage2.IsVisible = false;
                }
            }
            else
                                await Toast.Show(@"Internal Error #ED182");
        }
    }
}
