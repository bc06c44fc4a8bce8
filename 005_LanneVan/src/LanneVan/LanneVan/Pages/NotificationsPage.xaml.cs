/*
 * Shows the logged-in user's notifications in a list and reloads them from a view model each time
 * the page appears, with a loading dialog shown meanwhile. Selecting a row opens a detail dialog.
 * When that dialog closes, an unread notification is marked read on the server, its local item and
 * the user's unread count are updated, and "notification_update" is broadcast. If the dialog
 * result reports success, the notification is also deleted on the server and removed from the
 * list. refreshItems switches between the list and an empty-state label whenever the item count
 * may have changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Controls.Interfaces;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// This view model is also the page's binding context, and every list change goes through
        /// its Items collection.
        /// </summary>
        NotificationsModelView notificationsView = new NotificationsModelView(false);
        public NotificationsPage()
        {
            this.InitializeComponent();

            lstNotifications.SelectionChanged += LstNotifications_SelectionChanged;

            this.BindingContext = notificationsView;

        }
        /// <summary>
        /// Runs on every appearance, so the list is fetched again each time the page is shown,
        /// using the logged user's company ID.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var dialog = await Loader.Show(MultiLanguage.Translate("Loading"));
            
            notificationsView.AccountID = App.LoggedUser.CompanyID;
            await notificationsView.RefreshData();
             
            await dialog.Cancel();

            refreshItems();
        }
        private async void LstNotifications_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            IList<Object> added = e.AddedItems;
            // Finds the first newly added item's position in the list's data source and reads it
            // back as a notification.
            var indx = this.lstNotifications.DataSource.Items.IndexOf(added[0]);
            var item = (this.lstNotifications.DataSource.Items as IList<Object>)[indx] as NotificationsModel;
            await showNotificationDetail(item);
            this.lstNotifications.SelectedItem = -1;
        }

        /// <summary>
        /// Holds the notification shown in the detail dialog, which the delete step then uses.
        /// </summary>
        NotificationsModel lastNot { get; set; }

        private async Task showNotificationDetail(NotificationsModel Notification)
        {

            lastNot = Notification;
            var blnres = await ContentViewDialog.Show(new Common_NewsDetailsCV(lastNot), "", MultiLanguage.Translate("Button.Close"), MultiLanguage.Translate("Button.Delete"), "", false, false);

            // Marking as read happens before the delete check, so an unread notification that gets
            // deleted is still counted as read first.
            if (!Notification.IsRead)
            {
                await App.RestBridge.SetNotificationRead(new SetNotificationRequestArgs() { NotificationID = Notification.ID });
                // The index lookup depends on Notification being the same instance that Items
                // holds.
                this.notificationsView.Items[notificationsView.Items.IndexOf(Notification)].IsRead = true;
                App.LoggedUser.NotificationsCount--;
                MessagingCenter.Send<Page>(this, "notification_update");
            }

            if (blnres.Success)
            {
                await App.RestBridge.SetNotificationDelete(new SetNotificationRequestArgs() { NotificationID = lastNot.ID });
                notificationsView.Items.RemoveAt(notificationsView.Items.IndexOf(lastNot));
                // Called after removal so that deleting the last notification shows the empty
                // label.
                refreshItems();
                await Toast.Show(MultiLanguage.Translate("Item Deleted"), false);
            }
        }

        void refreshItems()
        {
            if (notificationsView.Items.Count > 0)
            {
                lblNoNotifications.IsVisible = false;
                lstNotifications.IsVisible = true;
            }
            else
            {
                lblNoNotifications.IsVisible = true;
                lstNotifications.IsVisible = false;
            }
        }

        private async void btnDelete_Clicked(object sender, EventArgs e)
        {

        }
    }
}
