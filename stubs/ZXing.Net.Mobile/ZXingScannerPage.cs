// Stand-in for ZXing.Net.Mobile.Forms: ZXingScannerPage and ZXingDefaultOverlay.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        readonly ZXingScannerView zxing;

        public event ZXingScannerView.ScanResultDelegate OnScanResult;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
            zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
                Options = options ?? new MobileBarcodeScanningOptions()
            };
            zxing.OnScanResult += result => OnScanResult?.Invoke(result);
            var grid = new Grid();
            grid.Children.Add(zxing);
            grid.Children.Add(new ZXingDefaultOverlay());
            Content = grid;
        }

        public bool IsScanning
        {
            get { return zxing.IsScanning; }
            set { zxing.IsScanning = value; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxing.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
    }

    /// <summary>
    /// An empty grid in this stub, whereas the library's default overlay shows top and bottom text
    /// and a flash button.
    /// </summary>
    public class ZXingDefaultOverlay : Grid
    {
    }
}
