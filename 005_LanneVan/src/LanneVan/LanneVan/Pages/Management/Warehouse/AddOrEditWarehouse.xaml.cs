/*
 * Creates or edits a warehouse. The parameterless constructor sets up a blank form, while the
 * other binds an existing model and switches to edit mode. Saving builds a request from the two
 * text fields and the logged-in user's company ID, and sends it through the app's REST bridge. On
 * success it shows an alert, broadcasts "update_whACC" and pops the page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models.Request;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Warehouse
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrEditWarehouse : ContentPage
    {
        /// <summary>
        /// Only the editing constructor sets this; it decides whether saving sends the existing ID.
        /// </summary>
        bool IsEdit = false;
        public Models.WarehouseModel ItemData { get; set; }

        public AddOrEditWarehouse()
        {
            InitializeComponent();
            Title = "New Warehouse";
        }
        public AddOrEditWarehouse(Models.WarehouseModel itemData)
        {
            InitializeComponent();

            ItemData = itemData;

            BindingContext = itemData;

            Title = "Edit Warehouse: " + itemData.Name;
            IsEdit = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            txtWarehouseName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtWarehouseAddress.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        public async void btnSave_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            AddOrEditWarehouseRequestArgs request = new AddOrEditWarehouseRequestArgs
            {
                Name = txtWarehouseName.Text,
                Address = txtWarehouseAddress.Text,
                AccountID = App.LoggedUser.CompanyID,
            };

            if (IsEdit)
            {
                request.IsEdit = true;
                // ItemData is assigned only in the editing constructor, so it is non-null whenever
                // this branch runs.
                request.ID = ItemData.ID;
            }

            var response = await App.RestBridge.AddOrEditWarehouse(request);

            // On failure no message is shown and the page stays open; the loader is cancelled
            // either way.
            if (response.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Success", "Complete", "OK");
                // Notifies subscribers to that key, with this page as sender, before the page is
                // popped.
                MessagingCenter.Send<Page>(this, "update_whACC");
                await Navigation.PopAsync();
            }
            await activity.Cancel();
        }
    }
}
