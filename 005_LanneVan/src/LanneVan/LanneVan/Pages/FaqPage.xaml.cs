/*
 * Xamarin.Forms page that fetches FAQ entries through App.RestBridge each time it appears and
 * binds them to a Syncfusion list. It switches between the list and a no-FAQs label depending on
 * whether any entries are loaded. Selecting a row opens a dialog showing that entry's details.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.ContentViews;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqPage : ContentPage
    {
        /// <summary>
        /// Starts empty so RefreshEmptyStates can read Count before any fetch succeeds.
        /// </summary>
        private List<FaqModel> faqList = new List<FaqModel>();

        public FaqPage()
        {
            InitializeComponent();

            lstFaqs.SelectionChanged += LstFaqList_SelectionChanged;
        }

        /// <summary>
        /// Runs on every appearance, so returning to the page fetches the FAQs again.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadFaqs();
        }

        public async System.Threading.Tasks.Task LoadFaqs()
        {
            // The loader stays up until the empty-state refresh finishes, whether or not the fetch
            // succeeded.
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            var result = await App.RestBridge.GetFaqs();
            if (result.Success)
            {
                // On a failed fetch this is skipped, so faqList keeps whatever was loaded before.
                faqList = (List<FaqModel>)result.ExpectedObject;

                lstFaqs.ItemsSource = faqList;

                lstFaqs.RefreshView();
            }
            RefreshEmptyStates();
            await activity.Cancel();
        }

        async void LstFaqList_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var selecteasdItem = e.AddedItems;
            // Finds the first added item's position in the list's data source so that entry can be
            // passed to the detail view.
            var index = ((IList<object>)this.lstFaqs.DataSource.Items).IndexOf(selecteasdItem[0]);
            await ContentViewDialog.Show(new Common_FaqDetailsCV((FaqModel)((IList<object>)this.lstFaqs.DataSource.Items)[index]), "", MultiLanguage.Translate("Button.Close"), "", "", false, false);
            // Runs only after the dialog's Show task completes.
            this.lstFaqs.SelectedItem = -1;
        }

        void RefreshEmptyStates()
        {
            // Exactly one of the label and the list is visible at a time.
            if (faqList.Count > 0)
            {
                this.lblNoFaqs.IsVisible = false;
                this.lstFaqs.IsVisible = true;
            }
            else
            {
                this.lblNoFaqs.IsVisible = true;
                this.lstFaqs.IsVisible = false;
            }

            this.lstFaqs.RefreshView();
        }

        public void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
        }
    }
}
