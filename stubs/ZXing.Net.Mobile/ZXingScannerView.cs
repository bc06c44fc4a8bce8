// Stand-in for ZXing.Net.Mobile.Forms: ZXingScannerView (scans come from the host through DeliverScan).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        static readonly List<WeakReference<ZXingScannerView>> views = new List<WeakReference<ZXingScannerView>>();

        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; } = true;

        public ZXingScannerView()
        {
            lock (views)
                views.Add(new WeakReference<ZXingScannerView>(this));
        }

        /// <summary>
        /// There is no camera in this stub: a scan happens only when the host calls DeliverScan,
        /// and each live view that is scanning and analyzing gets the text.
        /// </summary>
        public static int DeliverScan(string text)
        {
            List<ZXingScannerView> scanning;
            lock (views)
            {
                views.RemoveAll(w => !w.TryGetTarget(out _));
                scanning = views.Select(w => w.TryGetTarget(out var v) ? v : null)
                    .Where(v => v != null && v.IsScanning && v.IsAnalyzing).ToList();
            }
            foreach (var view in scanning)
            {
                var format = view.Options?.PossibleFormats?.FirstOrDefault() ?? BarcodeFormat.QR_CODE;
                view.OnScanResult?.Invoke(new Result(text, Encoding.UTF8.GetBytes(text), new ResultPoint[0], format));
            }
            return scanning.Count;
        }
    }
}
