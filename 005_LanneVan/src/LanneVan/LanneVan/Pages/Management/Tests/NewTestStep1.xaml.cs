/*
 * First step of a product test. The user enters a stock number, the page asks the REST bridge for
 * the matching sample, and step two opens with the returned stock item.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tests
{
    public partial class NewTestStep1 : ContentPage
    {
        public NewTestStep1()
        {
            InitializeComponent();
        }

        async void btnContinue_Clicked(object sender, EventArgs e)
        {
            // Empty or non-numeric input stops here. For example, "123" parses and "12a" does not.
            if (!int.TryParse(txtStockID.Text, out int stockID))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Enter the stock number"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            var res = await App.RestBridge.GetProductForTest(new GetTestProductRequestArgs { StockID = stockID });
            // A failed call and a successful call with no object both show the same not-found
            // message.
            if (res.Success && res.ExpectedObject != null)
                await Navigation.PushAsync(new NewTestStep2((StockModel)res.ExpectedObject), true);
            else
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("No sample item with this number"), MultiLanguage.Translate("Button.OK"));
        }
    }
}
