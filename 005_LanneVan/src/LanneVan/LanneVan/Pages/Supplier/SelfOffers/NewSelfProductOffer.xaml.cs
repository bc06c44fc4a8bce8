/*
 * Lets a supplier build a product offer and send it: pick a part type, enter brand, name, price
 * and description, and attach photos from the camera or gallery. The prodImages collection holds
 * the attached photos. It controls whether the image list or the "no photo" label is shown and
 * whether the send button is enabled, and RefreshThings reapplies this after every add or remove
 * and when the page appears. Sending asks for confirmation, requires a selected type, and posts
 * the offer through App.RestBridge with a copy of the image list. On success it sends
 * "nspo_Update" through MessagingCenter and closes the page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier.SelfOffers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSelfProductOffer : ContentPage
    {
        #region Properties
            #region Observables
                    #region Observables
        /// <summary>
        /// Photos attached so far; lstImages is bound to this object and its Items are copied into
        /// the request when sending.
        /// </summary>
        public SupplierSelfOffeedProductImagesView prodImages = new SupplierSelfOffeedProductImagesView();
        public PartTypesModelView partyTypes = new PartTypesModelView(includecustom:false);
        #endregion
                #endregion
        #endregion

        #region Constructor(s)
        public NewSelfProductOffer()
        {
            InitializeComponent();

            lstImages.BindingContext = prodImages;
            cmbType.DisplayMemberPath = nameof(PartTypeModel.Name);
            cmbType.DataSource = partyTypes.Items;
             // The part types load in the background and are not awaited, so the constructor
             // returns before cmbType's items arrive; the combo box is bound to the same Items
             // collection first.
             Task.Run(async () => await partyTypes.RefreshData());

            // Pressing return moves focus from brand to name, then from name to price.
            txtBrand.ReturnCommand = new Xamarin.Forms.Command(() =>
            {
                txtName.Focus();
            });

            txtName.ReturnCommand = new Xamarin.Forms.Command(() =>
            {
                txtProductPrice.Focus();
            });
        }
        #endregion

        #region Life Cicle
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Applies the image-dependent state on every appearance, so with no photos the send
            // button starts disabled.
            RefreshThings();
        }
        #endregion

        #region Other Events
        private async void btnPhoto_Clicked(object sender, EventArgs e)
        {

            byte[] bf = await CameraPicker.Show();

            // A null result means no photo was taken or picked, and nothing is added.
            if (bf != null)
            {
                prodImages.Items.Add(new SupplierSOPImagesModel
                {
                    ImageBytes = bf
                });
                RefreshThings();
            }
        }

        private async void btnGallery_Clicked(object sender, EventArgs e)
        {

            byte[] bf = await GalleryPicker.Show();

            if (bf != null)
            {
                prodImages.Items.Add(new SupplierSOPImagesModel
                {
                    ImageBytes = bf
                });
                RefreshThings();
            }
        }

        private void StateButton_Clicked(object sender, EventArgs e)
        {
            // Each remove button's BindingContext is the image item it belongs to, so its index
            // finds the entry to delete.
            var pressedImg = (sender as Forms9Patch.Button).BindingContext as SupplierSOPImagesModel;
            var nIndex = prodImages.Items.IndexOf(pressedImg);
            prodImages.Items.RemoveAt(nIndex);

            RefreshThings();
        }

        private void RefreshThings()
        {
            // For example, adding the first photo makes Count 1, which shows the list, hides the
            // label and enables sending; removing it again reverts all three.
            if (prodImages.Items.Count > 0)
            {
                lstImages.IsVisible = true;
                lblNoPhoto.IsVisible = false;
                btnSendOffer.IsEnabled = true;
            }
            else
            {
                lstImages.IsVisible = false;
                lblNoPhoto.IsVisible = true;
                btnSendOffer.IsEnabled = false;
            }
            lstImages.RefreshView();
        }

        private async void BtnSendOffer_Clicked(object sender, EventArgs e)
        {
            var ok = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm",
                $"You are about send a product offer to LanneVan\r\nAre you sure? ",
                "Yes", "Cancel");

            if (ok)
            {
                // The type is checked only after the user confirms; the pattern both rejects a
                // missing selection and binds selectedType.
                if (!(cmbType.SelectedItem is PartTypeModel selectedType))
                {
                    await Toast.Show("Select a product type");
                    return;
                }

                var activity = await Loader.Show("Loading...");

                // ImageList is a new list built from the current items, so later changes to
                // prodImages do not alter this request's list.
                var theThingToPost = new NewSupplierSPORequestArgs()
                {
                    Brand = txtBrand.Text,
                    Description = txtDescription.Text,
                    CanProvideMany = chkCanMany.IsChecked.Value,
                    Name = txtName.Text,
                    Price = (decimal)txtProductPrice.Value,
                    ProductTypeID=selectedType.ID,
                    SupplierAccountID=App.LoggedUser.CompanyID,
                    ImageList=new List<SupplierSOPImagesModel>(prodImages.Items)
                };

                var res = await App.RestBridge.AddSupplierSelfProductOffer(theThingToPost);

                // The loader is closed before the result is checked, so it goes away on both
                // success and failure.
                await activity.Cancel();
                if (res.Success)
                {
                    //send msg to other  pages
                    MessagingCenter.Send(this as Page, "nspo_Update");

                    await Toast.Show("Offer send succesfully!");

                    await Navigation.PopAsync();
                }
                else
                {
                    // Failure shows a fixed error code without detail from the response, and the
                    // page stays open.
                    await Toast.Show("Internal Error #NSPO137");
                }
            }
        }
        #endregion

    }
}
