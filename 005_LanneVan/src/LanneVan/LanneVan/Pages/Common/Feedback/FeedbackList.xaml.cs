using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackList
    {
        private FeedbackModelView feedbackView;

        public FeedbackList()
        {
            InitializeComponent();

            this.lstTickets.SelectionChanged += LstTickets_SelectionChanged;
        }

        /// <summary>
        /// Builds a new view model on every appearance, so the list reloads the logged account's
        /// feedback each time the page is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            //// Create and Show the Loader 
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            //// Initialize the Feedback List
            this.feedbackView = new FeedbackModelView(false);
            // Requires App.LoggedUser to be set. IsAdmin false limits the view to the non-admin
            // listing.
            this.feedbackView.AccountID = App.LoggedUser.AccountID;
            this.feedbackView.IsAdmin = false;

            //// Reload feedback list
            await this.feedbackView.RefreshData();

            this.lstTickets.ItemsSource = this.feedbackView.Items;

            this.RefreshEmptyStates();

            //// Dismiss the Loader Window 
            await activity.Cancel();

            //// Clear all local pages but this from navigation stack
            //// Must call here and not on OnDisappearing because pushing a page triggers OnDisappearing
            NavStack.Clear(this, true);
        }

        /// <summary>
        /// Refreshes the view empty states depending on the items
        /// </summary>
        private void RefreshEmptyStates()
        {
            // An empty list hides the list and shows the no-tickets label. RefreshView redraws in
            // both cases.
            if (this.feedbackView.Items.Count > 0)
            {
                this.lblNoTickets.IsVisible = false;
                this.lstTickets.IsVisible = true;
            }
            else
            {
                this.lblNoTickets.IsVisible = true;
                this.lstTickets.IsVisible = false;
            }

            this.lstTickets.RefreshView();
        }

        /// <summary>
        /// Handles the ticket selection
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemSelectionChangedEventArgs"/> instance containing the event data.</param>
        private async void LstTickets_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var items = e.AddedItems;
            // Deselection events carry no added items and are ignored.
            if (items.Count == 0)
            {
                return;
            }
            // Looks up the first added item's position in DataSource.Items, which must be an
            // IList<object>, and opens that entry.
            var selectedIndex = ((IList<object>)this.lstTickets.DataSource.Items).IndexOf(items[0]);

            ////Get current selected item to detail view
            var feedback = (FeedbackModel)((IList<object>)this.lstTickets.DataSource.Items)[selectedIndex];

            ////Navigate to FeedbackDetails page
            await this.Navigation.PushAsync(new FeedbackDetails(feedback));
        }

        /// <summary>
        /// Raises the click on add.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public async void btnAddClicked(object sender, EventArgs e)
        {
            // Creating feedback requires login.
            if (await Utils.LoginIfGuest())
            {
                await this.Navigation.PushAsync(new NewFeedback());
            }
        }
    }
}
