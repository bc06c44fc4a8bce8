/*
 * Drives each dialog type from the dialog library through a test Driver and checks what the
 * dialog's task returns for the user's choice. Each dialog call is started with
 * driver.Ui.InvokeAsync, and its task is kept pending while the test waits for the dialog's text
 * and taps its buttons. Only then does the test read the result through Await. Tests in the
 * assembly never run in parallel, because the dialog classes and Plugin.Media.CrossMedia are
 * reached statically and so share their state across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LanneVan.Host;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanneVan.Tests
{
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own Driver. That
        /// Driver hosts a new Application whose NavigationPage starts on a page titled "Home", and
        /// the scanner tests check that title to see that their pages were popped.
        /// </summary>
        readonly Driver driver = new Driver(() => new Application { MainPage = new NavigationPage(new ContentPage { Title = "Home" }) });

        public void Dispose() => driver.Dispose();

        /// <summary>
        /// Blocks up to Driver.Timeout for a pending dialog. If the dialog never returns, the
        /// failure message carries driver.Show(), the current screen text, so the stuck dialog can
        /// be seen. Result is read only after Wait succeeded.
        /// </summary>
        T Await<T>(Task<T> task)
        {
            Assert.True(task.Wait(Driver.Timeout), "the dialog did not return:\n" + driver.Show());
            return task.Result;
        }

        [Fact]
        public void ConfirmReturnsTrueForAcceptAndFalseForCancel()
        {
            // The same alert is shown twice, so both the accept and the cancel result are checked.
            // The second call starts only after the first has returned.
            var first = driver.Ui.InvokeAsync(() => DisplayAlert.Show("Delete", "Delete this item?", "Yes", "No"));
            Assert.True(driver.WaitForText("Delete this item?"));
            driver.Tap("Yes");
            Assert.True(Await(first));

            var second = driver.Ui.InvokeAsync(() => DisplayAlert.Show("Delete", "Delete this item?", "Yes", "No"));
            Assert.True(driver.WaitForText("Delete this item?"));
            driver.Tap("No");
            Assert.False(Await(second));
            // Tapping "No" must also take the alert off the screen, not just complete the task.
            Assert.DoesNotContain("Delete this item?", driver.Show());
        }

        [Fact]
        public void LoaderShowsItsTextUntilCancelled()
        {
            driver.Ui.InvokeAsync(() => Loader.Show("Saving...")).Wait(Driver.Timeout);
            Assert.True(driver.WaitForText("Saving..."));
            // Cancel yields a plain Task, so the lambda returns true only to give InvokeAsync a
            // Task<bool>, the form used here.
            driver.Ui.InvokeAsync(async () => { await Loader.Cancel(); return true; }).Wait(Driver.Timeout);
            Assert.True(driver.WaitFor(() => !driver.Show().Contains("Saving...")));
        }

        [Fact]
        public void ToastShowsThenGoes()
        {
            driver.Ui.InvokeAsync(async () => { await Toast.Show("Saved"); return true; }).Wait(Driver.Timeout);
            Assert.Contains("Saved", driver.Show());
            // The toast leaves by itself after a delay, so this check gets a longer 10-second wait
            // than the default.
            Assert.True(driver.WaitFor(() => !driver.Show().Contains("Saved"), TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void ActionReturnsTheChosenItem()
        {
            var actions = new List<ActionItem> { new ActionItem { ID = 1, Text = "Edit" }, new ActionItem { ID = 2, Text = "Remove" } };
            var chosen = driver.Ui.InvokeAsync(() => Tellenex.Xam.Dialogs.Action.Show(actions, Title: "Product"));
            Assert.True(driver.WaitForText("Remove"));
            driver.Tap("Remove");
            Assert.Equal(2, Await(chosen).ID);
        }

        [Fact]
        public void SortReturnsTheChosenFieldAndDirection()
        {
            var fields = new List<SortItem> { new SortItem("Name", "Name", true), new SortItem("Price", "Price", false) };
            // fields[0] is passed as the current selection, and the remaining strings are the
            // title and the button labels that are tapped below.
            var sort = driver.Ui.InvokeAsync(() => Sort.Show(fields, fields[0], "Sort", "Cancel", "Apply", "Ascending", "Descending"));
            Assert.True(driver.WaitForText("Price"));
            driver.Tap("Price");
            driver.Tap("Descending");
            driver.Tap("Apply");
            var result = Await(sort);
            Assert.Equal("Price", result.FieldName);
            Assert.True(result.IsDescending);
        }

        [Fact]
        public void FilterReturnsTheChosenFilterAndNullWhenCancelled()
        {
            var filters = new List<FilterItem> { new FilterItem { ID = 7, Text = "Shipped" }, new FilterItem { ID = 8, Text = "Cancelled" } };
            var applied = driver.Ui.InvokeAsync(() => Filter.Show(filters, CancelButtonText: "Close", ApplyButtonText: "Apply"));
            Assert.True(driver.WaitForText("Shipped"));
            driver.Tap("Shipped");
            driver.Tap("Apply");
            Assert.Equal(7, Await(applied).ID);

            var cancelled = driver.Ui.InvokeAsync(() => Filter.Show(filters, CancelButtonText: "Close", ApplyButtonText: "Apply"));
            Assert.True(driver.WaitForText("Shipped"));
            driver.Tap("Close");
            // Closing the filter through its cancel button makes the task return null, not an
            // item.
            Assert.Null(Await(cancelled));
        }

        /// <summary>
        /// A minimal IContentView for ContentViewDialog. OnAcceptButton refuses while the Entry is
        /// empty. Otherwise it stores the text in ExpectedData, and the dialog hands that back as
        /// ExpectedObject.
        /// </summary>
        class NoteView : ContentView, IContentView
        {
            public readonly Entry Note = new Entry();
            public bool Saved;
            public NoteView() { Content = Note; }
            public object ExpectedData { get; set; }
            public event OnDialogCloseDelegate OnDialogCloseRequest;
            public Task OnAppearing() => Task.CompletedTask;
            public Task<bool> DoSave() => Task.FromResult(true);
            public Task<bool> OnAcceptButton()
            {
                if (string.IsNullOrEmpty(Note.Text))
                    return Task.FromResult(false);
                ExpectedData = Note.Text;
                return Task.FromResult(Saved = true);
            }
            public Task<bool> OnMiddleButton() => Task.FromResult(true);
            public Task<bool> OnCancelButton() => Task.FromResult(true);
        }

        [Fact]
        public void ContentViewDialogReturnsTheViewsResultOnlyWhenItAccepts()
        {
            var view = new NoteView();
            var result = driver.Ui.InvokeAsync(() => ContentViewDialog.Show(view, "Note", "Cancel", "Save"));
            Assert.True(driver.WaitForText("Note"));
            driver.Tap("Save");
            // The first Save hits an empty note, so OnAcceptButton returned false and the dialog
            // must still be open.
            Assert.False(result.IsCompleted);
            // The Entry is changed through driver.Ui so the edit happens on the Driver's UI side
            // before Save is tapped again.
            driver.Ui.Invoke(() => view.Note.Text = "call back");
            driver.Tap("Save");
            var dialog = Await(result);
            Assert.True(dialog.Success);
            Assert.Equal("call back", dialog.ExpectedObject);
        }

        [Fact]
        public void CameraAndGalleryReturnTheDeliveredPhoto()
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var camera = driver.Ui.InvokeAsync(() => CameraPicker.Show());
            // The photo can be delivered only once the picker has registered its request, so the
            // test waits for PendingRequest to name the source.
            Assert.True(driver.WaitFor(() => Plugin.Media.CrossMedia.PendingRequest == "camera"));
            Assert.True(driver.Photo(file));
            Assert.Equal(new byte[] { 1, 2, 3 }, Await(camera));

            var gallery = driver.Ui.InvokeAsync(() => GalleryPicker.Show());
            Assert.True(driver.WaitFor(() => Plugin.Media.CrossMedia.PendingRequest == "gallery"));
            // Delivering null stands for a cancelled pick, and the picker then returns null.
            Assert.True(driver.Photo(null));
            Assert.Null(Await(gallery));
        }

        [Fact]
        public void QrScanReturnsTheScannedTextAndCancelReturnsEmpty()
        {
            var nav = driver.TopPage.Navigation;
            var scan = driver.Ui.InvokeAsync(() => QRScanner.Scan(nav));
            Assert.True(driver.WaitFor(() => driver.TopPage is Tellenex.Xam.Dialogs.Pages.QRScannerPage));
            // After the scan the scanner page must be popped, which leaves "Home" on top again.
            Assert.Equal(1, driver.Scan("PACK-0001"));
            Assert.Equal("PACK-0001", Await(scan));
            Assert.Equal("Home", driver.TopPage.Title);

            var barcode = driver.Ui.InvokeAsync(() => BarcodeScanner.Scan(nav));
            Assert.True(driver.WaitFor(() => driver.TopPage is Tellenex.Xam.Dialogs.Pages.BarcodeScannerPage));
            driver.Tap("btnCancel");
            // A cancelled barcode scan returns an empty string, not null.
            Assert.Equal("", Await(barcode));
            Assert.Equal("Home", driver.TopPage.Title);
        }

        [Fact]
        public void ScanWithoutNavigationPageWarns()
        {
            // A bare ContentPage has no NavigationPage. The scanner shows a warning instead, and
            // it returns null after OK.
            var scan = driver.Ui.InvokeAsync(() => QRScanner.Scan(new ContentPage().Navigation));
            Assert.True(driver.WaitForText("Qr Scanner requires NavigationPage !"));
            driver.Tap("OK");
            Assert.Null(Await(scan));
        }
    }
}
