/*
 * Extension helpers for showing the sort dialog and for running tasks without awaiting them. The
 * obsolete wrapper passes a non-null choice first to selectedChanged and then to action.
 * SafeFireAndForget awaits the task and routes any exception to the given handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;

namespace LanneVan
{
    public static class SortExtensions
    {
        [Obsolete("Use Sort.ShowRetain")]
        public static async Task ShowSortPopUp(this List<SortItem> sortList, SortItem selected, Action<object> action, Action<SortItem> selectedChanged)
        {
            SortItem result = await Sort.ShowRetain(sortList, selected);
            if (result == null)
                return;
            selectedChanged(result);
            action(result);
        }

        /// <summary>
        /// Being async void, this cannot be awaited. Only exceptions thrown by the task reach the
        /// handler.
        /// </summary>
        public static async void SafeFireAndForget(this Task task, Action<Exception> exception)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                exception(e);
            }
        }
    }
}
