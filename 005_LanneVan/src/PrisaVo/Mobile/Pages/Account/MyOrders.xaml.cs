/*
 * Shows the user's orders from a view model, reloading them with the last chosen dates each time
 * the page appears. The shared _dates list links appearing and searching: the calendar popup
 * replaces it, then reloads. Choosing a listed order opens its detail page modally, keyed by the
 * order's unique id.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Contracts;
using Tellenex.Xam.Core.Extensions;
using LanneVan.Models;
using LanneVan.Shared.Controls;
using LanneVan.Shared.Helpers;
using LanneVan.Shared.Settings;
using Newtonsoft.Json;
using P42.Utils;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
        /// <summary>
        /// One view model instance lives as long as the page, so loaded data and bindings persist
        /// between appearances.
        /// </summary>
        MyOrdersViewModel _vm = new MyOrdersViewModel();

        bool _appearing = false;

        public MyOrders()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // Stays true only while the appearing refresh runs and is cleared on both success and
            // failure.
            _appearing = true;
            base.OnAppearing();

            try
            {
                _appearing = true;
                BindingContext = _vm;
                // Any exception from the refresh is caught below, leaving the previously shown
                // orders in place.
                await _vm.RefreshPayperships(_dates);

                _appearing = false;
            }
            catch (Exception) { _appearing = false; }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void Orders_SelectionChanged(object sender, Syncfusion.SfListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // A null or empty AddedItems, as when a selection is removed, opens nothing.
            if (sender is SfListView lv && (e.AddedItems?.Count ?? 0) > 0)
            {
                if (e.AddedItems[0] is Payperships_Result o)
                {
                    var param = new[]
                    {
                        new[] { "UniqueId", o.UniqueID.ToString() }
                    };

                    var parameters = Tellenex.Xam.Core.Extensions.ConstructorParameters.Construct(param);
                    var page = App.PageProviderContainer.GetPage<SupportRequests.OrderDetails>(parameters);
                    // The id reaches the detail page both as a constructor parameter and by direct
                    // assignment.
                    page.OrderDetailsViewModel._unique = o.UniqueID.ToString();

                    await Navigation.PushModalAsync(page, false);
                }
            }
        }

        /// <summary>
        /// Starts empty, so the first appearance refreshes with no date selection.
        /// </summary>
        IList<DateTime> _dates = new List<DateTime>();

        private async void SearchOrders(object sender, EventArgs e)
        {
            var popup = new LanneVan.Dialog.PopupSearchCalendar();
            popup.HandleSelections += async (s, ev) => {

                // The popup's dates replace the earlier selection rather than adding to it.
                _dates = popup.SelectedDates;

                await _vm.RefreshPayperships(_dates);

                if (popup != null)
                    await App.Current.MainPage.Navigation.PopPopupAsync();
            };

            await App.Current.MainPage.Navigation.PushPopupAsync(popup);
        }
    }
}
