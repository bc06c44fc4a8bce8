/*
 * Runs a barcode scan page pushed on a caller-supplied INavigation and returns the page's
 * ScanResult string once its IsFinished flag turns true. Scan and ScanRetain share show and differ
 * only in whether the static scannerView is dropped afterwards. A retained page is pushed again as
 * the same instance rather than rebuilt. Unlike the dialogs that use DialogNavigation, this page
 * goes on the caller's navigation stack, and this code never pops it.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs
{
    public static class BarcodeScanner
    {
        private static BarcodeScannerPage scannerView { get; set; }

        public static async Task<string> Scan(INavigation Nav, string Title = "Barcode Scan")
        {
            return await show(Title, Nav, DisposePopedContent: true);
        }

        public static async Task<string> ScanRetain(INavigation Nav, string Title = "Barcode Scan")
        {
            return await show(Title, Nav, DisposePopedContent: false);
        }

        private static async Task<string> show(string Title = "", INavigation Nav = null, bool DisposePopedContent = true)
        {
            try
            {
                if (scannerView == null)
                {
                    scannerView = new BarcodeScannerPage();
                    await Nav.PushAsync(scannerView);
                }
                else
                    await Nav.PushAsync(scannerView);


                // run dialog for judge
                var waitTask = Task.Run(async () =>
                {
                    while (!scannerView.IsFinished)
                        await Task.Delay(100);
                });
                if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                {
                    var canceled = scannerView.IsCancelled;
                    var returned = scannerView.ScanResult;

                    //clean scannerview
                    if (DisposePopedContent)
                        scannerView = null;

                    return returned;
                }
                else
                {
                    if (scannerView.IsFinished)
                    {
                        var canceled = scannerView.IsCancelled;
                        // IsCancelled is read but only ScanResult is returned, so a cancelled scan
                        // yields whatever ScanResult holds, possibly null.
                        var returned = scannerView.ScanResult;

                        //clean scannerview
                        if (DisposePopedContent)
                            scannerView = null;

                        return returned;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                // Any exception lands here, including the NullReferenceException from a null Nav;
                // an alert saying a NavigationPage is required is shown and null is returned.
                await DisplayAlert.Show("Barcode Scanner requires NavigationPage !");
                return null;
            }
        }

        public static async Task Cancel()
        {
        }
    }
}
