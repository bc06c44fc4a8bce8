/*
 * Last step of adding a tender: it shows the products, suppliers, name and notes held in the
 * InvestingModel passed in, and creates the tender when the user confirms. The constructor fills
 * two read-only list views and the text fields from the model. On confirm, the click handler
 * copies the edited notes back into that same model and sends it through
 * App.RestBridge.AdminAddTender. On success it opens TenderManagement; on failure it shows an
 * error toast.
 */
using System;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep4 {
        /// <summary>
        /// The constructor reads this model and the create handler writes notes into it and sends
        /// it, so both work on one instance.
        /// </summary>
        InvestingModel tenderData { get; set; }
        AdminTenderProductsModelView tenderSelectedProductsView = new AdminTenderProductsModelView(editable: false);
        AdminSupplierListModelView tenderSelectedSupplierList = new AdminSupplierListModelView(editable: false);
        public AddTenderStep4(InvestingModel TenderData) {

            tenderData = TenderData;

            // This must run before the named controls below are used, because they are created by
            // the XAML load.
            InitializeComponent();

            tenderSelectedProductsView.Items = new System.Collections.ObjectModel.ObservableCollection<InvestingProductModel>();
            tenderSelectedSupplierList.Items = new System.Collections.ObjectModel.ObservableCollection<AccountModel>();

            lstSelectedTenderProducts.BindingContext = tenderSelectedProductsView;
            lstSelectedSuppliers.BindingContext = tenderSelectedSupplierList;

            // Items are copied into the view's own collection, so changes to tenderData.Products
            // made after this point are not shown.
            foreach (var p in tenderData.Products)
            {
                tenderSelectedProductsView.Items.Add(p);
                    }
            foreach (var s in TenderData.Suppliers)
            {
                tenderSelectedSupplierList.Items.Add(s);
            }

            #region sizes

            // The list height is 100 per row, capped at 500. For example, 3 products give 300, 8
            // give 500, and none gives 0.
            int prodCount = tenderSelectedProductsView.Items.Count;
            if (prodCount > 5)
            {
                lstSelectedTenderProducts.HeightRequest = 500;
            }
            else
            {
                lstSelectedTenderProducts.HeightRequest = prodCount * 100;
            }
            lstSelectedTenderProducts.RefreshView();


            int supplierCount = tenderSelectedSupplierList.Items.Count;
            if (supplierCount > 5)
            {
                lstSelectedSuppliers.HeightRequest = 500;
            }
            else
            {
                lstSelectedSuppliers.HeightRequest = supplierCount * 100;
            }
            lstSelectedSuppliers.RefreshView();

            #endregion

            txtName.Text = tenderData.Name;
            // The placeholder is only shown on screen; tenderData.Name stays empty and is sent as
            // it is.
            if(string.IsNullOrEmpty(tenderData.Name))
            {
                txtName.Text = "System will generate a name when saving tender.";
            }

            txtTenderNote.Text = tenderData.Note;
            txtInviteNote.Text = TenderData.InviteNote;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            txtTenderNote.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtInviteNote.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }

        async void btnCreateNowClicked(object sender, EventArgs e)
        {
            var confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to create tender with provided information.\r\nAre you sure? ", "Yes", "Cancel");
            if(confirm == true)
            {
                var loading = await Loader.Show("Loading...");

                // The notes are read from the editors when the button is clicked, so any edits
                // made on this page overwrite the model's values.
                tenderData.Note = txtTenderNote.Text;
                tenderData.InviteNote = txtInviteNote.Text;
                AddTenderRequestArgs args = new AddTenderRequestArgs();
                args.Tender = tenderData;

                RestResponseModel res = await App.RestBridge.AdminAddTender(args);
                // The loader is closed before the result is checked, so it goes away on both
                // success and failure.
                await loading.Cancel();


                if (res.Success)
                {
                    await Toast.Show("New tender created and invitations sent succesfully!", false);
                    await Navigation.PushAsync( new TenderManagement(),false);
                }
                else
                {
                    // On failure the page stays open with the updated model, so the user can try
                    // again.
                    await Toast.Show("Internal Error #ATS95", false);
                }
                 
            }
        }
    }
}
