// Stand-in for ZXing.Net.Mobile: MobileBarcodeScanningOptions.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    /// <summary>
    /// Holds only a list of barcode formats and an optional try-harder flag, far fewer settings
    /// than the ZXing.Net.Mobile class.
    /// </summary>
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
        public bool? TryHarder { get; set; }
    }
}
