using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    public static class Sort
    {
        /// <summary>
        /// Instance of bottom sheet view.
        /// </summary>
        private static SortPage dialogView { get; set; }

        #region Show
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="SortableModel">Sortable model.</param>
        /// <param name="SelectedSort">Selected sort.</param>
        /// <param name="Title">Title.</param>
        /// <param name="CancelButtonText">Cancel button text.</param>
        /// <param name="ApplyButtonText">Apply button text.</param>
        /// <param name="AscendingText">Ascending text.</param>
        /// <param name="DescendingText">Descending text.</param>
        public static async Task<SortItem> Show(Type SortableModel, SortItem SelectedSort, string Title = "", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula", string AscendingText = "Artan", string DescendingText = "Azalan")
        {
            return await show(null, SortableModel, SelectedSort, Title, DisposePopedContent: true, CancelButtonText, ApplyButtonText, AscendingText, DescendingText, UseExternalSortFunction: false);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="SortableFields">Sortable fields.</param>
        /// <param name="SelectedSort">Selected sort.</param>
        /// <param name="Title">Title.</param>
        /// <param name="CancelButtonText">Cancel button text.</param>
        /// <param name="ApplyButtonText">Apply button text.</param>
        /// <param name="AscendingText">Ascending text.</param>
        /// <param name="DescendingText">Descending text.</param>
        public static async Task<SortItem> Show(List<SortItem> SortableFields, SortItem SelectedSort, string Title = "", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula", string AscendingText = "Artan", string DescendingText = "Azalan")
        {
            return await show(SortableFields, null, SelectedSort, Title, DisposePopedContent: true, CancelButtonText, ApplyButtonText, AscendingText, DescendingText, UseExternalSortFunction: true);
        }

        /// <summary>
        /// Shows the sort retain.
        /// </summary>
        /// <param name="SortableModel">Sortable model.</param>
        /// <param name="SelectedSort">Selected sort.</param>
        /// <param name="Title">Title.</param>
        /// <param name="CancelButtonText">Cancel button text.</param>
        /// <param name="ApplyButtonText">Apply button text.</param>
        /// <param name="AscendingText">Ascending text.</param>
        /// <param name="DescendingText">Descending text.</param>
        public static async Task<SortItem> ShowRetain(Type SortableModel, SortItem SelectedSort, string Title = "", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula", string AscendingText = "Artan", string DescendingText = "Azalan")
        {
            return await show(null, SortableModel, SelectedSort, Title, DisposePopedContent: false, CancelButtonText, ApplyButtonText, AscendingText, DescendingText, UseExternalSortFunction: false);
        }

        /// <summary>
        /// Shows the sort retain.
        /// </summary>
        /// <param name="SortableFields">Sortable fields.</param>
        /// <param name="SelectedSort">Selected sort.</param>
        /// <param name="Title">Title.</param>
        /// <param name="CancelButtonText">Cancel button text.</param>
        /// <param name="ApplyButtonText">Apply button text.</param>
        /// <param name="AscendingText">Ascending text.</param>
        /// <param name="DescendingText">Descending text.</param>
        public static async Task<SortItem> ShowRetain(List<SortItem> SortableFields, SortItem SelectedSort, string Title = "", string CancelButtonText = "Vazgeç", string ApplyButtonText = "Uygula", string AscendingText = "Artan", string DescendingText = "Azalan")
        {
            return await show(SortableFields, null, SelectedSort, Title, DisposePopedContent: false, CancelButtonText, ApplyButtonText, AscendingText, DescendingText, UseExternalSortFunction: true);
        }

        private static async Task<SortItem> show(List<SortItem> SortableFields, Type SortableModel, SortItem SelectedSort, string Title, bool DisposePopedContent, string CancelButtonText, string ApplyButtonText, string AscendingText, string DescendingText, bool UseExternalSortFunction)
        {
            try
            {
                if (dialogView != null)
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                if (!UseExternalSortFunction)
                    dialogView = (SortPage)await DialogNavigation.Instance.PushAsync(new SortPage(SortableModel, SelectedSort, Title, CancelButtonText, ApplyButtonText, AscendingText, DescendingText), true);
                else
                    dialogView = (SortPage)await DialogNavigation.Instance.PushAsync(new SortPage(SortableFields, SelectedSort, Title, CancelButtonText, ApplyButtonText, AscendingText, DescendingText), true);

                // run dialog for judge
                var waitTask = Task.Run(async () =>
                {
                    while (!dialogView.IsFinished)
                        await Task.Delay(100);
                });
                if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                {
                    var canceled = dialogView.IsCancelled;
                    await DialogNavigation.Instance.RemovePageAsync(dialogView, true);

                    SortItem result = null;
                    if (dialogView.SelectedSort != null)
                        result = dialogView.SelectedSort;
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

                        SortItem result = null;
                        if (dialogView.SelectedSort != null)
                            result = dialogView.SelectedSort;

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
        #endregion
    }
}
