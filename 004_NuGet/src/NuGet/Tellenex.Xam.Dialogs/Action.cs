/*
 * Presents a list of ActionItem choices in an ItemActionPage on DialogNavigation and returns the
 * one the user picks. Show and ShowRetain both call show; they differ only in whether the static
 * dialogView is cleared after the page closes. show pushes a new page, polls its IsFinished flag
 * every 100 ms on a pool thread, removes the page and returns its SelectedAction. Every call
 * shares the one static dialogView, so a call made while a page is still held removes that page
 * before pushing its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.Internals;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides bottom sheet dialog.
    /// </summary>
    public static class Action
    {
        /// <summary>
        /// Instance of bottom sheet view.
        /// </summary>
        private static ItemActionPage dialogView { get; set; }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static async Task<ActionItem> Show(List<ActionItem> Actions, int SelectedID = 0, string Title = "", string CloseButtonText = "Cancel", bool ShowEditActionsButton = false, ImageSource EditActionsButtonIconSource = null)
        {
            return await show(Actions, SelectedID, Title, CloseButtonText, DisposePopedContent: true, ShowEditActionsButton, EditActionsButtonIconSource);
        }

        /// <summary>
        /// Same as Show but keeps dialogView set after closing, so the next call removes that held
        /// page through RemovePageAsync before pushing a new one.
        /// </summary>
        public static async Task<ActionItem> ShowRetain(List<ActionItem> Actions, int SelectedID = 0, string Title = "", string CloseButtonText = "Cancel", bool ShowEditActionsButton = false, ImageSource EditActionsButtonIconSource = null)
        {
            return await show(Actions, SelectedID, Title, CloseButtonText, DisposePopedContent: false, ShowEditActionsButton, EditActionsButtonIconSource);
        }

        private static async Task<ActionItem> show(List<ActionItem> Actions, int SelectedID, string TitleText, string CloseButtonText, bool DisposePopedContent, bool ShowEditActionsButton, ImageSource EditActionsButtonIconSource)
        {
            try
            {
                // Both branches end with a newly built ItemActionPage; the else branch only adds
                // removal of the previously held page.
                if (dialogView == null)
                    dialogView = (ItemActionPage)await DialogNavigation.Instance.PushAsync(new ItemActionPage(Actions, SelectedID, TitleText, CloseButtonText, ShowEditActionsButton, EditActionsButtonIconSource), true);
                else
                {
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);
                    dialogView = (ItemActionPage)await DialogNavigation.Instance.PushAsync(new ItemActionPage(Actions, SelectedID, TitleText, CloseButtonText, ShowEditActionsButton, EditActionsButtonIconSource), true);
                }

                // run dialog for judge
                var waitTask = Task.Run(async () =>
                {
                    while (!dialogView.IsFinished)
                        await Task.Delay(100);
                });
                // Task.Delay(-1) never completes on its own, so this await lasts until the polling
                // task sees IsFinished.
                if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                {
                    var canceled = dialogView.IsCancelled;
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                    ActionItem result = null;
                    if (dialogView.SelectedAction != null)
                        result = dialogView.SelectedAction;
                    //clean dialogview
                    if (DisposePopedContent)
                        dialogView = null;

                    return result;
                }
                else
                {
                    if (dialogView.IsFinished)
                    {
                        var canceled = dialogView.IsCancelled;
                        await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                        // SelectedAction is returned whether or not IsCancelled was set, so a
                        // cancelled page that kept a selection still yields that item.
                        ActionItem result = null;
                        if (dialogView.SelectedAction != null)
                            result = dialogView.SelectedAction;

                        //clean dialogview
                        if (DisposePopedContent)
                            dialogView = null;

                        return result;
                    }
                }

                return null;
            }
            catch
            {
                // Any exception from pushing, waiting or removing is swallowed and reported as
                // null, the same value as no selection.
                return null;
            }
        }

        /// <summary>
        /// Cancel this instance.
        /// </summary>
        public static async Task Cancel()
        {
        }
    }
}
