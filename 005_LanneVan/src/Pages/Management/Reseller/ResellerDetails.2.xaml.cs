/*
 * Shares the current supplier's authorization code and attaches a picture to it, either picked
 * from the gallery or taken with the camera. Both image handlers create a named temp file, copy
 * the chosen photo's stream into it, then point the wechatImage control at that file. Every
 * handler returns early when no current supplier is set.
 */
using System;
using Newtonsoft.Json;
using P42.Utils;

using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;


namespace LanneVan.Pages.Management.Reseller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerDetails : ContentPage
    {
        /// <summary>
        /// Both image handlers overwrite these two fields, so only the latest pick or capture is
        /// kept.
        /// </summary>
        private MediaFile wechatImageFile;
        private TempFile imageTempFile;

        public ResellerDetails()
        {
            InitializeComponent();
        }


        public void btnToolbarMenuClicked(System.Object sender, System.EventArgs e)
        {
        }

        public async void btnInviteToMM_Clicked(object sender, EventArgs e)
        {
            if (DataService.CurrentSupplier == null)
                return;
            // If no auth info is found, authCode is null and the texts below show the label with
            // nothing after it.
            var authCode = DataService.GetAuthInfo(DataService.CurrentSupplier)?.AuthorizationCode;
            var alertMessageConfig = new DialogConfig
            {
                Message = "Please tap share to invite this reseller;\nAuthorizationCode : " + authCode,
                Title = "Invitation",
                PositiveText = "Share"
            };
            var message = await DialogService.ConfirmAsync(alertMessageConfig);
            // Sharing goes ahead only when the dialog returns exactly the PositiveText "Share"; a
            // blank or other answer cancels.
            if ( string.IsNullOrWhiteSpace(message) || !(message == "Share"))
            {
                return;
            }
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = "Authorization Code : " + authCode,
                Title = "Invite to LanneVan"
            });
        }

        public async void btnPickFromGallery_Clicked(object sender, System.EventArgs e)
        {
            if (DataService.CurrentSupplier == null)
                return;
            var supplier = DataService.CurrentSupplier;

            // For example, Name "Acme" and RealId 7 give "Acme_ID7".
            var imageName = supplier.Name + "_ID" + supplier.RealId ?? " ";
            imageTempFile = TempFileManager.Instance.CreateImageFile(imageName, ".png");
            wechatImageFile = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
            // A null result means the picker was dismissed, so the image is left unchanged.
            if (wechatImageFile == null)
            {
                return;
            }

            var stream = wechatImageFile.GetStream();
            
            await TempFileManager.Instance.SaveFileAsync(imageTempFile, stream);
            wechatImage.Source = ImageSource.FromFile(imageTempFile.FullFilePath);
        }

        public async void btnCaptureFromCamera_Clicked(object sender, System.EventArgs e)
        {
            if (DataService.CurrentSupplier == null)
                return;
            var supplier = DataService.CurrentSupplier;

            var imageName = supplier.Name +"_ID"+supplier.RealId ?? " ";
            imageTempFile = TempFileManager.Instance.CreateImageFile(imageName,".png");
            // Initialize must finish before IsCameraAvailable gives a usable answer.
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable)
            {
                return;
            }

            // The camera stores its own .jpg copy, while the page shows the .png temp file filled
            // below.
            wechatImageFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Name = imageName + ".jpg"
            });

            if (wechatImageFile == null)
            {
                return;
            }
            var stream = wechatImageFile.GetStream();
            await TempFileManager.Instance.SaveFileAsync(imageTempFile, stream);

            // The source is set only after the save is awaited, so the file is fully written when
            // the image loads it.
            wechatImage.Source = ImageSource.FromFile(imageTempFile.FullFilePath);
        }
    }
}
