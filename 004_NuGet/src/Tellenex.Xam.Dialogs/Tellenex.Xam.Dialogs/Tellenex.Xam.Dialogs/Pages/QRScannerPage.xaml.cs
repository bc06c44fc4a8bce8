/*
 * Full-screen page that scans QR codes only and pops itself off the navigation stack when done.
 * The constructor builds the camera scanner view and adds it to the scanner layout, then adds an
 * embedded background image after it. OnAppearing starts scanning. A scan result or the cancel
 * button sets ScanResult and IsFinished before popping, and cancel also sets IsCancelled. A caller
 * can read these properties after the page closes.
 */
using Tellenex.Xam.Dialogs.Internals;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Tellenex.Xam.Dialogs.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRScannerPage : ContentPage
    {
        ZXingScannerView zxing;
        ZXingDefaultOverlay overlay;

        public QRScannerPage()
        {
            InitializeComponent();

            var options = new MobileBarcodeScanningOptions()
            {
                PossibleFormats = new List<ZXing.BarcodeFormat>
                {
                    ZXing.BarcodeFormat.QR_CODE
                },
                TryHarder = true,
            };

            zxing = new ZXingScannerView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
                Options = options,
            };

            // The handler hands its work to the main thread before touching the view and
            // navigation. It turns analysis off first so that no later scan can replace ScanResult
            // before the page pops.
            zxing.OnScanResult += (result) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    zxing.IsAnalyzing = false;
                    ScanResult = result.Text;
                    IsFinished = true;
                    await Navigation.PopAsync();
                });
            };

            scanner.Children.Add(zxing);
            Image qrBg = new Image()
            {
                Source = ImageSource.FromResource("Tellenex.Xam.Dialogs.Resources.Images.scannerbg_qr.png", typeof(EmbeddedImage).GetTypeInfo().Assembly),
                Aspect = Aspect.AspectFill,
            };
            scanner.Children.Add(qrBg);
        }

        public bool IsFinished { get; set; }
        public bool IsCancelled { get; set; }
        public string ScanResult { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Reset on each appearance so that a result from an earlier visit is not left behind.
            ScanResult = "";
            zxing.IsScanning = true;
        }

        async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            ScanResult = "";
            zxing.IsScanning = false;
            IsCancelled = true;
            IsFinished = true;
            await Navigation.PopAsync();
        }
    }
}
