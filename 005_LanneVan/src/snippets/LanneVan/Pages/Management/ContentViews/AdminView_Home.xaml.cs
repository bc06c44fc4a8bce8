/*
 * Handles row taps in the admin home list by casting the first newly selected entry to an admin
 * log model and then clearing the list's selection.
 */
using LanneVan.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_Home : ContentView
    {
        private async void lstStream_ItemSelected(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var selItems = e.AddedItems;
            var index = lstStream.DataSource.Items.IndexOf(selItems[0]);
            var notif = (AdminLogsModel)lstStream.DataSource.Items[index];

            // Clearing the selection means tapping the same row again counts as a new selection.
            lstStream.SelectedItems.Clear();
        }
    }
}
