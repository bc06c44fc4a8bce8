/*
 * Shows a loading page on DialogNavigation without waiting for it to close and returns the page to
 * the caller. One LoadingDialogPage is kept in loaderView and reused: a repeat call removes it,
 * updates LoadingText and pushes the same instance again. Cancel forwards to that page's own
 * Cancel.
 */
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides loader dialog.
    /// </summary>
    public static class Loader
    {
        /// <summary>
        /// Loader popup page instance.
        /// </summary>
        private static LoadingDialogPage loaderView { get; set; }

        /// <summary>
        /// Show the specified LoadingText.
        /// </summary>
        /// <param name="LoadingText">Loading text.</param>
        public static async Task<LoadingDialogPage> Show(string LoadingText = "İşleniyor...")
        {
            if (loaderView == null)
                loaderView = (LoadingDialogPage)await DialogNavigation.Instance.PushAsync(new LoadingDialogPage(LoadingText), true);
            else
            {
                await DialogNavigation.Instance.RemovePageAsync(loaderView, true);
                loaderView.LoadingText = LoadingText;
                loaderView = (LoadingDialogPage)await DialogNavigation.Instance.PushAsync(loaderView, true);
            }

            return loaderView;
        }

        /// <summary>
        /// Cancel this instance.
        /// </summary>
        public static async Task Cancel()
        {
            // Before the first Show this does nothing; loaderView is never cleared, so later calls
            // reuse the same page.
            if (loaderView != null)
                await loaderView.Cancel();
        }
    }
}
