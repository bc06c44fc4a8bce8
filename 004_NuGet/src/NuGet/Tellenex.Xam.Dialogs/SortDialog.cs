/*
 * Adds alternate property names over SortItem's existing members. Also adds a page extension that
 * shows the sort dialog and wraps its result, treating a null selection as cancelled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs
{
    public enum SortOrder { Ascending, Descending }

    public partial class SortItem
    {
        public string ColumnName { get => FieldName; set => FieldName = value; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// Setting Label writes both Text and LocalizedText, while reading it returns Text only.
        /// </summary>
        public string Label { get => Text; set => Text = LocalizedText = value; }
        public SortOrder SortDirection { get => IsDescending ? SortOrder.Descending : SortOrder.Ascending; set => IsDescending = value == SortOrder.Descending; }
    }

    public class SortData
    {
        public bool Cancelled { get; set; }
        public SortItem Data { get; set; }
    }

    public static class SortDialogExtensions
    {
        public static async Task<SortData> DisplaySortDialog(this Page page, string title, string accept, string cancel, List<SortItem> items)
        {
            var selected = await Sort.Show(items, null, title, cancel, accept);
            // Cancelled comes from a null result, so an applied dialog with no field chosen also
            // reports Cancelled.
            return new SortData { Cancelled = selected == null, Data = selected };
        }
    }
}
