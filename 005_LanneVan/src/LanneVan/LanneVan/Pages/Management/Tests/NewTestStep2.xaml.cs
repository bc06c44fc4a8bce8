/*
 * Records a new pass or fail test result for one stock item. The constructor keeps the item in a
 * static property and binds the page to it. Each button handler builds an
 * AddOrEditProductTestRequestArgs from the comment editor and nine checkboxes and sends it through
 * App.RestBridge.AddOrEditProductTest. It then reports the outcome in an alert and, on success,
 * pushes a TestManagement page. The two handlers differ only in the status ID they send and in
 * where the record's tester ID comes from.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using Syncfusion.XForms.ImageEditor;

namespace LanneVan.Pages.Management.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTestStep2 : ContentPage
    {
        bool isContinue;

        /// <summary>
        /// Static, so every instance of this page shares it, and constructing another page replaces
        /// the item whose ID the handlers send.
        /// </summary>
        static StockModel ItemData { get; set; }
        static InvestingSampleProductTestModel TestData { get; set; }

        public NewTestStep2(StockModel itemData)
        {
            ItemData = itemData;
            // Because ItemData was just assigned, the page binds to the item passed in rather than
            // to one left by an earlier page.
            this.BindingContext = ItemData;

            this.InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        async void btnTestPassedClicked(object sender, EventArgs e)
        {
            // set params
            var isEdit = false;

            // The loader stays up through the request and the alert, and is cancelled only after
            // the user dismisses the alert and any navigation completes.
            var loader = await Loader.Show("Loading...");

            // Each checkbox state is sent as bool.ToString text, so a checked chk1 gives Value1
            // "True" and an unchecked one "False". Value10 is always "0", and status 3 marks a
            // pass.
            AddOrEditProductTestRequestArgs args = new AddOrEditProductTestRequestArgs
            {
                IsEdit = isEdit,
                TesterID = App.AccountID,
                TestData = new InvestingSampleProductTestModel
                {
                    Comments = txtEditor.Text,
                    TesterID = App.AccountID,
                    TestDate = DateTime.Now,
                    TestStatusID = 3, //3 for pass
                    StockID = ItemData.ID,
                    Value1 = chk1.IsChecked.Value.ToString(),
                    Value2 = chk2.IsChecked.Value.ToString(),
                    Value3 = chk3.IsChecked.Value.ToString(),
                    Value4 = chk4.IsChecked.Value.ToString(),
                    Value5 = chk5.IsChecked.Value.ToString(),
                    Value6 = chk6.IsChecked.Value.ToString(),
                    Value7 = chk7.IsChecked.Value.ToString(),
                    Value8 = chk8.IsChecked.Value.ToString(),
                    Value9 = chk9.IsChecked.Value.ToString(),
                    Value10 = "0"
                }
            };

            // Only result.Success is checked. On failure a generic alert is shown and the user
            // stays on this page with their inputs intact, so they can retry.
            var result = await App.RestBridge.AddOrEditProductTest(args);

            if (result.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Success", "Operation Succeed", "OK");
                // TestManagement is pushed as a new page rather than popped back to, so this page
                // remains below it on the navigation stack.
                await Navigation.PushAsync(new TestManagement(), true);
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Error", "Operation Failed", "OK");
            }

            loader.Cancel();
        }

        async void btnTestFailedClicked(object sender, EventArgs e)
        {
            // set params
            var isEdit = false;

            var loader = await Loader.Show("Loading...");

            // This is the same request as the pass handler, except that it sends status 4 and
            // reads the record's tester ID from App.LoggedUser.AccountID, while the outer args
            // still use App.AccountID.
            AddOrEditProductTestRequestArgs args = new AddOrEditProductTestRequestArgs
            {
                IsEdit = isEdit,
                TesterID = App.AccountID,
                TestData = new InvestingSampleProductTestModel
                {
                    Comments = txtEditor.Text,
                    TesterID = App.LoggedUser.AccountID,
                    TestDate = DateTime.Now,
                    TestStatusID = 4, //4 for fail
                    StockID = ItemData.ID,
                    Value1 = chk1.IsChecked.Value.ToString(),
                    Value2 = chk2.IsChecked.Value.ToString(),
                    Value3 = chk3.IsChecked.Value.ToString(),
                    Value4 = chk4.IsChecked.Value.ToString(),
                    Value5 = chk5.IsChecked.Value.ToString(),
                    Value6 = chk6.IsChecked.Value.ToString(),
                    Value7 = chk7.IsChecked.Value.ToString(),
                    Value8 = chk8.IsChecked.Value.ToString(),
                    Value9 = chk9.IsChecked.Value.ToString(),
                    Value10 = "0"
                }
            };

            var result = await App.RestBridge.AddOrEditProductTest(args);

            if (result.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Success", "Operation Succeed", "OK");
                await Navigation.PushAsync(new TestManagement(), true);
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Error", "Operation Failed", "OK");
            }

            // Runs on both outcomes, after the alert has been dismissed.
            loader.Cancel();
        }
    }
}
