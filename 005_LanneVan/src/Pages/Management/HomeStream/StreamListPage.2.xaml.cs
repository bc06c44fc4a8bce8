/*
 * Shows a list of streams and sends user actions on to other pages. Each time the page appears, it
 * marks itself as the app's main page and re-registers two MessagingCenter handlers. It then
 * refreshes the shared view model or, if none exists yet, loads it. Tapping an item or its details
 * button opens a detail page for that stream. The preview message opens a preview popup only when
 * the app is fully activated; otherwise it runs the setup steps.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using LanneVan.ViewModels;
using P42.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;
using LanneVan.Controllers;
using LanneVan.Models;
using LanneVan.Categories;
using LanneVan.Pages.Communication.Streaming;
using Tellenex.Xam.Dialogs;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using LanneVan.ViewModels.Common;

namespace LanneVan.Pages.Management.HomeStream {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class StreamListPage : ContentPage {
        /// <summary>
        /// Stays null until the awaited Instance in InitializeBinding completes, and the tap
        /// handler and refresh rely on it.
        /// </summary>
        StreamListVModel model;
		public StreamListPage () {
            InitializeComponent ();
        }

        /// <summary>
        ///     При появлении на экране.
        /// </summary>
        protected override void OnAppearing () {
            base.OnAppearing ();
            try {
                AppData.MainPage = this;
                AppData.FlyoutOn = true;
                // Unsubscribing both messages first keeps repeated appearances from stacking
                // duplicate handlers for the same message.
                MessagingCenter.Unsubscribe<object>(this, "SendClickPreviewSreamPage");
                MessagingCenter.Unsubscribe<object>(this, "SendActiveP42Menu");
                MessagingCenter.Subscribe<object>(this, "SendClickPreviewSreamPage", (arg) => {
                    OpenButtonPreviewPage();
                });
                MessagingCenter.Subscribe<object>(this, "SendActiveP42Menu", (arg) => {
                    ActiveBackButtonP42Menu();
                });
                // On first appearance the binding context is unset, so loading starts; the load is
                // awaited, so model may still be null when checked below.
                if (BindingContext == null) InitializeBinding();
                // обновить список
                if(model != null) model.RefreshData();
				if((model == null)) InitializeBinding();

            } catch (Exception ex) {
                // Errors are logged, sent to analytics with the exception message under the key
                // StreamList, and reported to crash tracking instead of being rethrown.
                Logger.Error(ex, "При появлении на экране.");
                Analytics.TrackEvent("При появлении на экране.", new System.Collections.Generic.Dictionary<string, string>() { { "StreamList", ex.Message } });
                Crashes.TrackError(ex);
            }
        }
        private async void InitializeBinding () {
            // The same instance goes to the field and the binding context, so the XAML bindings
            // and this code-behind share one model.
            BindingContext = model = await StreamListVModel.Instance;
        }
        private void ListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // If ItemData is not a StreamData, item is null and is still passed to both calls.
                var item = e.ItemData as StreamData;
                model.UpdateStreamView(item);
                _ = Navigation.PushAsync(new DetailStreamPage(item));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "ListView_ItemTapped");
                Crashes.TrackError(ex);
            }
        }
        void OpenButtonPreviewPage()
        {
            if (!AppData.IsFullyActivate) StartSetup();
            else
            {
                PopupClass popup = new PopupClass { IsViedoSize = false };
                popup.StreamPreviewPage();
            }
        }

        /// <summary>
        /// Sets app-wide flags for the setup path and calls both Mandat downloads one after the
        /// other.
        /// </summary>
        private async void StartSetup () {
            AppData.IsMarketing = true;
            AppData.IsMultiLevel = false;
            Mandat.Download();
            Mandat.DownloadComment();

            if (Device.RuntimePlatform == Device.iOS) {
                AppData.IsPageSchema = false;
            } else {
                AppData.IsPageSchema = false;
            }
            AppData.IsStreamPrewiew = false;
        }
        void ActiveBackButtonP42Menu()
        {
            Navigation.PushAsync(new ChatSMSPage());
        }
        private void DetailsButton_OnClicked (object sender, EventArgs e) {
            // The stream comes from the tapped button's binding context, so the button must sit in
            // an item whose context is a StreamData.
            Navigation.PushAsync(new DetailStreamPage((sender as ITellenexButton).BindingContext as StreamData));
        }
    }
}
