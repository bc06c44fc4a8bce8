/*
 * Scans a barcode with a ZXing camera view and exposes the outcome through IsFinished, IsCancelled
 * and ScanResult. The constructor sets up the scanner with a limited list of formats, lays an
 * embedded image over it in the scanner container, and hooks up the result handler. OnAppearing
 * starts scanning. A detected code and the cancel button both set IsFinished and pop the page, but
 * only cancel sets IsCancelled and leaves ScanResult empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tellenex.Xam.Dialogs.Internals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Tellenex.Xam.Dialogs.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarcodeScannerPage : ContentPage
    {
        ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        ZXing.Net.Mobile.Forms.ZXingDefaultOverlay overlay;

        public bool IsFinished { get; set; }
        public bool IsCancelled { get; set; }
        public string ScanResult { get; set; }

        public BarcodeScannerPage()
        {
            InitializeComponent();

            ZXing.Mobile.MobileBarcodeScanningOptions mbso = new ZXing.Mobile.MobileBarcodeScanningOptions();
            // Only these five linear formats are decoded, so QR and other 2D codes are ignored.
            mbso.PossibleFormats = new List<ZXing.BarcodeFormat>()
            {
                ZXing.BarcodeFormat.EAN_8,
                ZXing.BarcodeFormat.EAN_13,
                ZXing.BarcodeFormat.CODE_128,
                ZXing.BarcodeFormat.CODE_39,
                ZXing.BarcodeFormat.CODE_93
            };
            mbso.TryHarder = true;

            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
                Options = mbso,
            };

            // The handler moves to the main thread because it sets page state and pops the page.
            // Analysis stops first so later frames don't report again before the pop.
            zxing.OnScanResult += (result) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    zxing.IsAnalyzing = false;
                    ScanResult = result.Text;
                    IsFinished = true;
                    await Navigation.PopAsync();
                });


            scanner.Children.Add(zxing);

            var overlay = new Image
            {
                Source = ImageSource.FromResource("Tellenex.Xam.Dialogs.Resources.Images.scannerbg_barcode.png",
                    typeof(EmbeddedImage).GetTypeInfo().Assembly),
                Aspect = Aspect.AspectFill
            };

            // It is added after the scanner view so the image draws over the camera preview.
            scanner.Children.Add(overlay);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cleared each time the page appears, so an earlier result doesn't carry over.
            ScanResult = "";
            zxing.IsScanning = true;
        }
        async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // Cancel leaves ScanResult empty, so the result is empty whenever IsCancelled is true.
            ScanResult = "";
            zxing.IsScanning = false;
            IsCancelled = true;
            IsFinished = true;
            await Navigation.PopAsync();
        }
    }
}
