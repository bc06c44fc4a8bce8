/*
 * A Xamarin.Forms page that shows one tender shipment's details from a server, lists its items and
 * lets the user remove the tender. The constructor adds a Remove button and builds the row
 * template for the order list. LoadContentAsync posts the shipment code taken from
 * CommonData.SelectedTenderOrderDetailItem, then fills the labels, counters and Items from the
 * JSON reply. OnRemoveButtonClick asks for confirmation, posts a removal request for the same
 * shipment code and, when the server reports a non-"0" status, sends "UpdateMasterDetail" through
 * MessagingCenter and leaves the page. Both requests read CommonData, so it must be set before
 * either runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using LanneVan.Core;
using LanneVan.Core.Common;

using Newtonsoft.Json;

using Syncfusion.Data.Extensions;

using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
  public partial class TenderOrderDetails : ContentPage
  {
    /// <summary>
    /// Item rows built by LoadContentAsync; each call adds to the rows already there and does not
    /// clear them.
    /// </summary>
    ObservableRangeCollection<ItemDetail> Items;

    /// <summary>
    /// Counters parsed from the shipment reply in LoadContentAsync; they stay zero until a load
    /// succeeds.
    /// </summary>
    int PendingResouceValue;
    int AmmocountValue;
    int ShipmentQuantityValue;
    int ItemDetailQuantity;

    public TenderOrderDetails()
    {
      InitializeComponent();

      Items = new ObservableRangeCollection<ItemDetail>();

      // The Remove button is built in code and appended to ButtonStackLayout, after whatever that
      // layout already holds.
      var RemoveButton = new Button
      {
        BackgroundColor = Color.Red,
        BorderRadius = 5,
        TextColor = Color.White,
        Text = "Remove",
        FontSize = 16,
        HeightRequest = 40,
        HorizontalOptions = LayoutOptions.End,
      };
      RemoveButton.Clicked += OnRemoveButtonClick;
      ButtonStackLayout.Children.Add(RemoveButton);

      // Each list row is a rounded blue frame around a grid whose cells are bound to the item's
      // ShipmentCode, Status and ShipmentDate properties.
      OrderDetailListView.ItemTemplate = new DataTemplate(() =>
      {
        #region UI Elements
        var Margin = new Frame
        {
          Padding = 2,
          BackgroundColor = Color.FromHex("#03A9F4"),
          CornerRadius = 5.0f,
          HasShadow = false
        };

        var mainGrid = new Grid
        {
          ColumnSpacing = 5,
          ColumnDefinitions = {
            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition {Width = new GridLength(90) }
          },
          RowDefinitions = {
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star)  },
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
          }
        };

        var labelShipmentCode = new Label
        {
          FontSize = 20,
          FontAttributes = FontAttributes.Bold,
          TextColor = Color.FromHex("#FAFAFA"),
          LineBreakMode = LineBreakMode.WordWrap,
          VerticalTextAlignment = TextAlignment.Center
        };
        labelShipmentCode.SetBinding(Label.TextProperty, "ShipmentCode");
        mainGrid.Children.Add(labelShipmentCode, 0, 0);
        Grid.SetColumnSpan(labelShipmentCode, 2);

        // The status label shares row 0 and both columns with the shipment code, but it is
        // right-aligned and does not wrap, so it sits on the right edge of the code's line.
        var statusLabel = new Label
        {
          FontSize = 16,
          TextColor = Color.FromHex("#D32F2F"),
          HorizontalTextAlignment = TextAlignment.End,
          LineBreakMode = LineBreakMode.NoWrap,
          VerticalTextAlignment = TextAlignment.Center
        };
        statusLabel.SetBinding(Label.TextProperty, "Status");
        mainGrid.Children.Add(statusLabel, 0, 0);
        Grid.SetColumnSpan(statusLabel, 2);

        var dateLabel = new Label
        {
          FontSize = 18,
          TextColor = Color.FromHex("#FAFAFA"),
          HorizontalTextAlignment = TextAlignment.Start,
          LineBreakMode = LineBreakMode.NoWrap,
          VerticalTextAlignment = TextAlignment.Start
        };
        dateLabel.SetBinding(Label.TextProperty, "ShipmentDate");
        mainGrid.Children.Add(dateLabel, 0, 1);
        Grid.SetColumnSpan(dateLabel, 2);
        #endregion

        Margin.Content = mainGrid;
        return Margin;
      });
    }

    /// <summary>
    /// Fills the page from the server's shipment details; nothing is shown unless the reply has a
    /// success status code.
    /// </summary>
    async public Task LoadContentAsync()
    {
      var total = 0;
      var TenderOrderItem = (TenderOrderDetailItem)BindingContext;

      // Notes are shown read-only.
      NotesEditor.IsEnabled = false;

      var httpClient = new HttpClient();
      var content = new FormUrlEncodedContent(new[]
      {
        new KeyValuePair<string, string>("txtShipmentNo", CommonData.SelectedTenderOrderDetailItem.ShipmentCode),
        new KeyValuePair<string, string>("sAction", "getShipmentTIDetails")
      });

      var result = await httpClient.PostAsync("https://shipments.example/files/SHIPMENT_DETAIL_2.asp", content);
      var outgoingResult = new OutgoingResult();
      if (result.IsSuccessStatusCode)
      {
        // The body is read by blocking on .Result inside this async method; int.Parse below throws
        // on null or non-numeric quantity strings.
        outgoingResult = JsonConvert.DeserializeObject<OutgoingResult>(result.Content.ReadAsStringAsync().Result);

        statusLabel.Text = outgoingResult.Status;

        // Reorders characters 6–7, 4–5 and 2–3 with slashes, so an eight-character "abcdefgh"
        // becomes "gh/ef/cd". A non-empty value shorter than eight characters makes Substring
        // throw.
        var ShipmentDate = outgoingResult.ShiDate.Length > 0
          ? string.Format(
            "{0}/{1}/{2}",
            outgoingResult.ShiDate.Substring(6, 2),
            outgoingResult.ShiDate.Substring(4, 2),
            outgoingResult.ShiDate.Substring(2, 2)
            )
          : string.Empty;
        shipmentDateLabel.Text = ShipmentDate;
        shipmentTimeLabel.Text = outgoingResult.ShiTime;
        loadingType.Text = outgoingResult.Loadtype;
        NotesEditor.Text = outgoingResult.Notes;
        senderEstimatedTimeLabel.Text = outgoingResult.SeNotifyEst;
        senderAddress1Label.Text = outgoingResult.SeAddress1;
        senderAddress2Label.Text = outgoingResult.SeAddress2;
        senderContactLabel.Text = outgoingResult.ShiCont;
        senderPhoneLabel.Text = outgoingResult.ShiTel;

        PendingResouceValue = int.Parse(outgoingResult.strQty_Avi);
        AmmocountValue = int.Parse(outgoingResult.ZAmmocount);
        ShipmentQuantityValue = int.Parse(outgoingResult.strQty_Act);

        pendingResourceLabel.Text = outgoingResult.strQty_Avi;
        var AmmocountLAbelText = "-";

        // Maps "0" to "No ammo load" and "1" to "Ammo load"; any other value, including null,
        // leaves "-".
        switch (outgoingResult.ZAmmocount)
        {
          case string a when a.Equals("0"):
            AmmocountLAbelText = "No ammo load";
            break;

          case string a when a.Equals("1"):
            AmmocountLAbelText = "Ammo load";
            break;
        }

        ammoCountLabel.Text = AmmocountLAbelText;

        var senderFixOrEstLabelText = "-";
        // "F" shows as "Fix" and "E" as "Est"; any other value leaves "-". The receiver switch
        // below follows the same rule.
        switch (outgoingResult.SeFixorEst)
        {
          case string a when a.Equals("F"):
            senderFixOrEstLabelText = "Fix";
            break;

          case string a when a.Equals("E"):
            senderFixOrEstLabelText = "Est";
            break;
        }

        senderFixOrEstLabel.Text = senderFixOrEstLabelText;

        var receiverFixOrEstLabelText = "-";
        switch (outgoingResult.CoFixorEst)
        {
          case string a when a.Equals("F"):
            receiverFixOrEstLabelText = "Fix";
            break;

          case string a when a.Equals("E"):
            receiverFixOrEstLabelText = "Est";
            break;
        }

        receiverFixOrEstLabel.Text = receiverFixOrEstLabelText;

        receiverEstimatedTimeLabel.Text = outgoingResult.CoNotifyEst;
        receiverContractNamLabel.Text = outgoingResult.ShiCont;
        receiverAddress1Label.Text = outgoingResult.CoAddress1;
        receiverAddress2Label.Text = outgoingResult.CoAddress2;
        receiverPhonelabel.Text = outgoingResult.CoTel;


        // Shows the temporary quantity against the available quantity; for example, TempQty 3 and
        // strQty_Avi "10" give "Update 3/10".
        UpdateButton.Text = string.Format("Update {0}/{1}", outgoingResult.TempQty, PendingResouceValue);
        var Quantity = outgoingResult.TempQty.ToString();

        foreach (var Item in outgoingResult.IT_Table)
        {
          total = total + Item.ShippedQty;

          // Ammo count and artillery name are copied onto each row only when the shipment's
          // ZAmmocount parsed to 0; otherwise both are blanked.
          if (AmmocountValue == 0)
          {
            Items.Add(new ItemDetail
            {
              ProductDescription = Item.ProductDesc,
              ProductQty = Item.ShippedQty,
              AmmoCount = Item.Ammocount,
              ArtilleryName = Item.ArtName,
            });
          }
          else
          {
            Items.Add(new ItemDetail
            {
              ProductDescription = Item.ProductDesc,
              ProductQty = Item.ShippedQty,
              AmmoCount = "",
              ArtilleryName = "",
            });
          }
        }

      }
    }

    /// <summary>
    /// The action sheet offers "Cancel" and "Yes", with "Cancel Order Detail" as its cancel button.
    /// Any choice other than "Yes" does nothing.
    /// </summary>
    async void OnRemoveButtonClick(object sender, EventArgs e)
    {
      var options = new string[] { "Cancel", "Yes" };
      var Option = await DisplayActionSheet("Are you sure you want to remove this tender?", "Cancel Order Detail", null, options);

      switch (Option)
      {
        case var a when a == "Cancel":
          break;

        case var a when a == "Yes":
          // The indicator is shown for the request and hidden afterwards, whether or not the
          // server call succeeded.
          LoadingIndicator.IsVisible = true;
          var httpClient = new HttpClient();
          var content = new FormUrlEncodedContent(new[]
          {
            new KeyValuePair<string, string>("strShipNo", CommonData.SelectedTenderOrderDetailItem.ShipmentCode),
            new KeyValuePair<string, string>("strMobile_User_ID", CommonData.MobileUserID),
            new KeyValuePair<string, string>("strLU_Seq_No", Guid.NewGuid().ToString()),
            new KeyValuePair<string, string>("strBatch_Seq_No", Guid.NewGuid().ToString()),
            new KeyValuePair<string, string>("sAction", "RemoveFromMMM")
          });

          var result = await httpClient.PostAsync("https://shipments.example/files/UPD_RESOURCE_3.asp", content);

          var outgoingResult = new OutgoingResult();
          if (result.IsSuccessStatusCode)
          {

            outgoingResult = JsonConvert.DeserializeObject<OutgoingResult>(result.Content.ReadAsStringAsync().Result);

            // Only a non-null ExeStatus other than "0" counts as removed. A null value does not
            // match the typed pattern, so the page stays open.
            switch (outgoingResult.ExeStatus)
            {
              case string status when !status.Equals("0"):
                // The message is sent before the pop, so subscribers can refresh the master list
                // while this page is still on the stack.
                MessagingCenter.Send(this, "UpdateMasterDetail");
                await Navigation.PopAsync();
                break;
            }
          }
          LoadingIndicator.IsVisible = false;
          break;
      }
    }
  }
}
