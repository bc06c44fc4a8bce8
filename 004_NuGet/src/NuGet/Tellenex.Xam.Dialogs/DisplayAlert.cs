using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides alert dialog.
    /// </summary>
    public static class DisplayAlert
    {
        /// <summary>
        /// The pop alert dialog.
        /// </summary>
        private static AlertDialogPage popAlertDialog { get; set; }

        /// <summary>
        /// Shows the with OK button.
        /// </summary>
        /// <returns>The with ok.</returns>
        /// <param name="Message">Message.</param>
        public static async Task Show(string Message)
        {
            await Show("", Message, "OK");
        }

        /// <summary>
        /// Shows the with OK button.
        /// </summary>
        /// <returns>The with ok.</returns>
        /// <param name="Title">Title.</param>
        /// <param name="Message">Message.</param>
        public static async Task Show(string Title, string Message)
        {
            await Show(Title, Message, "OK");
        }

        /// <summary>
        /// Shows with OK button with custom text.
        /// </summary>
        /// <returns>The with ok.</returns>
        /// <param name="Title">Title.</param>
        /// <param name="Message">Message.</param>
        /// <param name="CancelButtonText">Cancel button text.</param>
        public static async Task Show(string Title, string Message, string CancelButtonText = "Ok")
        {
            if (popAlertDialog == null)
                popAlertDialog = (AlertDialogPage)await DialogNavigation.Instance.PushAsync(new AlertDialogPage(Title, Message, CancelButtonText), true);
            else
            {
                await DialogNavigation.Instance.RemovePageAsync(popAlertDialog, true);

                popAlertDialog.title = Title;
                popAlertDialog.message = Message;
                popAlertDialog.canceltext = CancelButtonText;
                popAlertDialog.showOk = false;

                popAlertDialog = (AlertDialogPage)await DialogNavigation.Instance.PushAsync(popAlertDialog, true);
            }
        }

        /// <summary>
        /// Shows either OK Cancel buttons after message.
        /// </summary>
        /// <returns>The result.</returns>
        /// <param name="Title">Title.</param>
        /// <param name="Message">Message.</param>
        public static async Task<bool> Show(string Title, string Message, string AcceptButtonText = "Ok", string CancelButton = "Cancel")
        {
            if (popAlertDialog == null)
                popAlertDialog = (AlertDialogPage)await DialogNavigation.Instance.PushAsync(new AlertDialogPage(Title, Message, AcceptButtonText, CancelButton), true);
            else
            {
                await DialogNavigation.Instance.RemovePageAsync(popAlertDialog, true);

                popAlertDialog.title = Title;
                popAlertDialog.message = Message;
                popAlertDialog.canceltext = CancelButton;
                popAlertDialog.oktext = AcceptButtonText;
                popAlertDialog.showOk = true;
                popAlertDialog.Ret = 0;

                popAlertDialog = (AlertDialogPage)await DialogNavigation.Instance.PushAsync(popAlertDialog, true);
            }

            var waitTask = Task.Run(async () =>
            {
                while (popAlertDialog.Ret < 1)
                    await Task.Delay(25);
            });
            if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                return false;
            else
            {
                if (popAlertDialog.Ret == 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel this instance.
        /// </summary>
        public static async Task Cancel()
        {
            if (popAlertDialog != null)
                await popAlertDialog.Cancel();
        }
    }
}
