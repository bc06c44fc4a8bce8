/*
 * Shows a caller-supplied IContentView inside a ContentViewDialogPage on DialogNavigation, waits
 * for the user to close it and returns a DialogResult. Every public overload fills in defaults and
 * calls show. Show passes DisposePopedContent true and ShowRetain passes false, which decides
 * whether the static dialogView is cleared after closing. show pushes a new page, polls its
 * IsFinished flag every 100 ms, builds the result from the page and then removes it. A call made
 * while dialogView is still held removes that page before pushing the new one.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides contentview dialog.
    /// </summary>
    public static partial class ContentViewDialog
    {
        /// <summary>
        /// Instance of bottom sheet view.
        /// </summary>
        private static ContentViewDialogPage dialogView { get; set; }

        #region General
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static async Task<DialogResult> Show(IContentView Content)
        {
            // The shortest overloads pass empty apply and middle button texts, keep background
            // taps from closing the dialog and show no corner close button.
            return await show(Content, "", "Tamam", "", "", true, false, false);
        }

        public static async Task<DialogResult> Show(IContentView Content, string Title = "")
        {
            return await show(Content, Title, "Tamam", "", "", true, false, false);
        }

        public static async Task<DialogResult> Show(IContentView Content, string Title = "", string CancelButtonText = "Tamam")
        {
            return await show(Content, Title, CancelButtonText, "", "", true, false, false);
        }

        public static async Task<DialogResult> Show(IContentView Content, string Title, string CancelButtonText, string ApplyButtonText = "Kaydet", string MiddleButtonText = "", bool CloseOnBackgroundClick = false, bool ShowCloseButtonOnCorner = false)
        {
            return await show(Content, Title, CancelButtonText, ApplyButtonText, MiddleButtonText, true, CloseOnBackgroundClick, ShowCloseButtonOnCorner);
        }

        public static async Task<DialogResult> ShowRetain(IContentView Content, string Title = "", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Kaydet", string MiddleButtonText = "", bool CloseOnBackgroundClick = false, bool ShowCloseButtonOnCorner = false)
        {
            return await show(Content, Title, CancelButtonText, ApplyButtonText, MiddleButtonText, false, CloseOnBackgroundClick, ShowCloseButtonOnCorner);
        }

        private static async Task<DialogResult> show(IContentView Content, string Title, string CancelButtonText, string ApplyButtonText, string MiddleButtonText, bool DisposePopedContent, bool CloseOnBackgroundClick, bool ShowCloseButtonOnCorner)
        {
            bool canceled = false;
            if (dialogView == null)
                dialogView = (ContentViewDialogPage)await DialogNavigation.Instance.PushAsync(new ContentViewDialogPage(Content, Title, CancelButtonText, ApplyButtonText, MiddleButtonText, CloseOnBackgroundClick, ShowCloseButtonOnCorner), true);
            else
            {
                await DialogNavigation.Instance.RemovePageAsync(dialogView, true);
                dialogView = (ContentViewDialogPage)await DialogNavigation.Instance.PushAsync(new ContentViewDialogPage(Content, Title, CancelButtonText, ApplyButtonText, MiddleButtonText, CloseOnBackgroundClick, ShowCloseButtonOnCorner), true);
            }

            // run dialog for judge
            var waitTask = Task.Run(async () =>
            {
                while (!dialogView.IsFinished)
                    await Task.Delay(100);
            });
            if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
            {
                canceled = !dialogView.IsCancelled;
                DialogResult res = new DialogResult() { Success = canceled, ExpectedObject = dialogView.ExpectedObject };
                await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                //clean dialogview
                if (DisposePopedContent)
                    dialogView = null;

                return res;
            }
            else
            {
                if (dialogView.IsFinished)
                {
                    // canceled ends up as the negation of IsCancelled, so Success is true when the
                    // page finished without being cancelled; for example, IsCancelled false gives
                    // Success true.
                    canceled = !dialogView.IsCancelled;
                    // The result is read from the page before it is removed, and ExpectedObject is
                    // passed through whether or not the dialog was cancelled.
                    DialogResult res = new DialogResult() { Success = canceled, ExpectedObject = dialogView.ExpectedObject };
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                    //clean dialogview
                    if (DisposePopedContent)
                        dialogView = null;

                    return res;
                }
            }

            // null is returned when waiting ended without IsFinished set; this method has no
            // try/catch, so exceptions from pushing or removing the page reach the caller.
            return null;
        }

        /// <summary>
        /// Cancel this instance.
        /// </summary>
        public static async Task Cancel()
        {
        }
        #endregion
    }
}
