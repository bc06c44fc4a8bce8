/*
 * Presents a list of FilterItem choices in a FilterPage on DialogNavigation and returns the one
 * the user applies. Show and ShowRetain both call show and differ only in whether the static
 * dialogView is cleared afterwards. show pushes a new page built from the list, selected ID,
 * title, none option and button texts. It then polls IsFinished every 100 ms, removes the page and
 * returns its SelectedFilter.
 */
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs
{
    public static class Filter
    {
        /// <summary>
        /// Instance of bottom sheet view.
        /// </summary>
        private static FilterPage dialogView { get; set; }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static async Task<FilterItem> Show(List<FilterItem> Actions, int SelectedID = 0, string Title = "", bool IncludeNone = true, string NoneText = "None", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula")
        {
            return await show(Actions, SelectedID, Title, DisposePopedContent: true, IncludeNone, NoneText, CancelButtonText, ApplyButtonText);
        }

        public static async Task<FilterItem> ShowRetain(List<FilterItem> Actions, int SelectedID = 0, string Title = "", bool IncludeNone = true, string NoneText = "None", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula")
        {
            // Keeps dialogView set after closing, so the next Show or ShowRetain removes the held
            // page before pushing its own.
            return await show(Actions, SelectedID, Title, DisposePopedContent: false, IncludeNone, NoneText, CancelButtonText, ApplyButtonText);
        }

        private static async Task<FilterItem> show(List<FilterItem> Filters, int SelectedID = 0, string Title = "", bool DisposePopedContent = true, bool IncludeNone = true, string NoneText = "None", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula")
        {
            try
            {
                if (dialogView == null)
                    dialogView = (FilterPage)await DialogNavigation.Instance.PushAsync(new FilterPage(Filters, SelectedID, Title, IncludeNone, NoneText, CancelButtonText, ApplyButtonText), true);
                else
                {
                    // A held page, from ShowRetain or from a call still open, is removed first,
                    // and a fresh FilterPage is always built; the old instance is never pushed
                    // again.
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);
                    dialogView = (FilterPage)await DialogNavigation.Instance.PushAsync(new FilterPage(Filters, SelectedID, Title, IncludeNone, NoneText, CancelButtonText, ApplyButtonText), true);
                }

                // run dialog for judge
                var waitTask = Task.Run(async () =>
                {
                    while (!dialogView.IsFinished)
                        await Task.Delay(100);
                });
                // Task.Delay(-1) never completes, so this await lasts until the polling task sees
                // IsFinished.
                if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                {
                    var canceled = dialogView.IsCancelled;
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                    FilterItem result = null;
                    if (dialogView.SelectedFilter != null)
                        result = dialogView.SelectedFilter;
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

                        FilterItem result = null;
                        // SelectedFilter is returned whether or not IsCancelled was set. null
                        // comes back both when the page had no selection and, through the catch
                        // below, when any step throws.
                        if (dialogView.SelectedFilter != null)
                            result = dialogView.SelectedFilter;

                        //clean dialogview
                        if (DisposePopedContent)
                            dialogView = null;

                        return result;
                    }
                }

                return null;
            }
            catch (Exception)
            {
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
