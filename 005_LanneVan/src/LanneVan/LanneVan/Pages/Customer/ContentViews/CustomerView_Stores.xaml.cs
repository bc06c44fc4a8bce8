/*
 * Shows a list of store locations bound to a StoreListModelView, loading it on first appearance
 * and again on pull-to-refresh, then showing either the list or an empty-state label depending on
 * the item count. Each row's button opens the store's phone dialer, a WhatsApp chat or a map,
 * chosen by the button's command parameter, and failures are reported with a toast.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Customer.ContentViews
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CustomerView_Stores : ContentView
  {
    private StoreListModelView modelView { get; set; }
    /// <summary>
    /// Set only after a load completes, so later OnAppearing calls skip reloading; if RefreshData
    /// throws, it stays false and the next appearance retries.
    /// </summary>
    private bool isLoaded { get; set; }

    public CustomerView_Stores()
    {
      InitializeComponent();

      modelView = new StoreListModelView(false);

      this.BindingContext = modelView;

    }
    public async Task OnAppearing()
    {
      if (!this.isLoaded)
      {
        await modelView.RefreshData();
        await ChangeItemStates();
        this.isLoaded = true;
      }
    }
    private async Task ChangeItemStates()
    {
      // Exactly one of lblEmpty and lstItems is visible after this runs.
      if (modelView.Items.Count > 0)
      {
        this.lblEmpty.IsVisible = false;
        this.lstItems.IsVisible = true;
      }
      else
      {
        this.lblEmpty.IsVisible = true;
        this.lstItems.IsVisible = false;
      }

    }
    private async void PullToRefresh_Refreshing(object sender, EventArgs e)
    {
      await modelView.RefreshData();
      await ChangeItemStates();
    }
    async void btnListOption_Clicked(System.Object sender, System.EventArgs e)
    {
      ToolButton btn = (ToolButton)sender;
      // The row's store supplies the phone number, geocode and name used below.
      StoreLocationModel store = (StoreLocationModel)btn.BindingContext;
      try
      {

        switch (((ImageButton)sender).CommandParameter as string)
        {
          case "phone":
            PhoneDialer.Open(store.StorePhone);
            break;
          case "what":
            await OpenWhatsApp(store.StorePhone);
            break;
          case "gps":
            // StoreGeoCode is split on ';', so "1.5;2.25" gives latitude 1.5 and longitude 2.25,
            // parsed with the invariant culture so '.' is always the decimal separator; a missing
            // part or bad number throws into the catch.
            string[] latLon = store.StoreGeoCode.Split(';');
            var location = new Location(Convert.ToDouble(latLon[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(latLon[1], System.Globalization.CultureInfo.InvariantCulture));
            var options = new MapLaunchOptions { Name = store.StoreName };
            await Xamarin.Essentials.Map.OpenAsync(location, options);
            break;

        }


      }
      catch (Exception ex)
      {
        await Toast.Show("Internal Error #CVS77", false);
      }
    }

    public static async Task OpenWhatsApp(string phoneNumber, string message = null)
    {
      try
      {
        var uri = $"whatsapp://send?phone={phoneNumber}";
        if (!String.IsNullOrWhiteSpace(message))
        {
          // Only added when message has non-blank text, and escaped so "hi there" becomes
          // "hi%20there".
          uri += $"&text={Uri.EscapeDataString(message)}";
        }
        // The bool result is ignored, so the toast appears only when an exception is thrown.
        await Xamarin.Essentials.Launcher.TryOpenAsync(uri);
      }
      catch (Exception ex)
      {
        await Toast.Show(MultiLanguage.Translate("Dialog.WhatappError"), false);
        return;
      }
    }
  }
}
