/*
 * Describes one sort option by display text, field name and direction, with an ID that is either
 * given explicitly or drawn from a process-wide counter.
 */
namespace Tellenex.Xam.Dialogs
{
    internal static class SortItemInternal
    {
        internal static int SortItemID { get; set; }
    }

    public partial class SortItem
    {
        public string Text { get; set; }
        public string LocalizedText { get; set; }
        public string FieldName { get; set; }
        public bool IsDescending { get; set; }
        public bool IsDefault { get; set; }
        public bool? IsContext { get; set; }
        /// <summary>
        /// Name and Property are read-only aliases of Text and FieldName.
        /// </summary>
        public string Name => Text;
        public string Property => FieldName;
        public int ID { get; set; }

        public SortItem() { }

        public SortItem(string Text, string FieldName, bool IsDefault, bool IsDescending = false)
        {
            this.Text = Text;
            this.LocalizedText = Text;
            this.FieldName = FieldName;
            this.IsDescending = IsDescending;
            this.IsDefault = IsDefault;

            // The counter is incremented before assignment, so the first item built this way gets
            // ID 1, the next 2, and so on across the whole process.
            SortItemInternal.SortItemID++;
            this.ID = SortItemInternal.SortItemID;
        }

        /// <summary>
        /// This constructor leaves the counter untouched, so an explicit ID can equal one the
        /// counter issues later; the parameterless constructor leaves ID at 0.
        /// </summary>
        public SortItem(int ID, string Text, string LocalizedText, string FieldName, bool IsDefault, bool IsDescending = false)
        {
            this.ID = ID;
            this.Text = Text;
            this.LocalizedText = LocalizedText;
            this.FieldName = FieldName;
            this.IsDescending = IsDescending;
            this.IsDefault = IsDefault;
        }
    }
}
