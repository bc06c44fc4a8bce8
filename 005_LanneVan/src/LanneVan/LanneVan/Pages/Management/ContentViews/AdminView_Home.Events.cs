/*
 * Opens the stream page when a list item is added to the selection and ignores changes that only
 * deselect.
 */
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_Home
    {
        private async void LstStream_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
                await openStreamPage();
        }
    }
}
