/*
 * A step-by-step stock entry screen that walks the user through picking a part type, brand, model,
 * sub model, quality and color on a tab view, then collects scanned QR codes. Each pick records
 * the chosen ID, name and code in page fields, refreshes the breadcrumb, reloads the option list
 * for the next step from App.RestBridge and moves the tab view forward one tab. Scanned codes are
 * checked first against the local list and then against the server, and unused ones are added to
 * the bound barcode collection. The Save button is enabled only while that collection holds at
 * least one item, and the back button steps through tabs before asking to leave the page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using StateButton = Forms9Patch.StateButton;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItems : ContentPage
    {
        /// <summary>
        /// The selected IDs for each step, where null means that step has not been picked. Each
        /// pick handler resets the IDs of the steps after it to null, so a choice made on an
        /// earlier path is not carried into a new one; the color ID is never reset by these
        /// handlers.
        /// </summary>
        int? iSelectedBrandID = null;
        int? iSelectedModelID = null;
        int? iSelectedSubModelID = null;
        int? iSelectedPartTypeID = null;
        int? iSelectedQualityTypeId = null;
        int? iSelectedColorTypeID = null;

        /// <summary>
        /// Names and codes of the current picks. The breadcrumb is built from the names. They are
        /// not cleared when an earlier step changes; the next pick at that step overwrites them.
        /// </summary>
        string strBrand = "";
        string strBrandCode = "";
        string strModel = "";
        string strModelCode = "";
        string strSubModel = "";
        string strSubModelCode = "";
        string strPartType = "";
        string strPartTypeCode = "";
        string strQualityType = "";
        string strQuatliyTypeCode = "";
        string strColor = "";
        string strColorCode = "";

        /// <summary>
        /// The scanned barcodes, which serve as the binding context of the barcode list; its item
        /// count drives the list height, the count label and the Save button.
        /// </summary>
        BarcodesModelView vBarcodes = new BarcodesModelView(false);

        public StockAddItems()
        {
            InitializeComponent();
            // Keeps the Prev button in step with the tab position, whether the tab changed by
            // swipe or by code.
            tvProducts.SelectionChanged += TvProducts_SelectionChanged;
            lstBarCodes.BindingContext = vBarcodes;
            OnBackConfirm();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The four option lists are reloaded one after another, each behind its own loader,
            // every time the page appears. The refresh after them sizes the barcode list and sets
            // the Save button's initial state.
            await loadPartTypes();
            await loadBrands();
            await loadColors();
            await loadQualityTypes();
            refreshBarcodeList();
        }

        private void TvProducts_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            if (tvProducts.SelectedIndex == 0)
            {
                btnPrev.IsEnabled = false;
            }
            else
            {
                btnPrev.IsEnabled = true;
            }
        }

        private async System.Threading.Tasks.Task loadBrands()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetBrands();
            if (_res.Success)
            {
                // The click handlers later cast ItemsSource back to List<BrandModel>, so it must
                // keep that exact type. When the call fails, the grid keeps whatever items it had
                // before.
                grdBrands.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<BrandModel>>();
            }
            await activity.Cancel();
        }

        private async System.Threading.Tasks.Task loadModels(int iSelectedID)
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetModels();
            if (_res.Success)
            {
                // All models are fetched and then filtered on the client by brand. For example, if
                // brand 3 is picked, only models with BrandID 3 are kept, and if none match, the
                // grid is set to an empty list.
                grdModels.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<ModelModel>>().Where(x => x.BrandID == iSelectedID).ToList();
            }
            await activity.Cancel();
        }

        private async System.Threading.Tasks.Task loadSubModels(int iSelectedID)
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetSubModels();
            if (_res.Success)
            {
                // Sub models are filtered on the client by the picked model's ID, in the same way
                // as models are filtered by brand.
                grdSubModels.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<SubModelModel>>().Where(x => x.ModelID == iSelectedID).ToList();
            }
            activity.Cancel();
        }

        private async System.Threading.Tasks.Task loadPartTypes()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetPartTypes();
            if (_res.Success)
            {
                grdPartTypes.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<PartTypeModel>>();
            }
            activity.Cancel();
        }

        private async System.Threading.Tasks.Task loadQualityTypes()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetProductQualities();
            if (_res.Success)
            {
                grdQualityType.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<QualityTypeModel>>();
            }
            activity.Cancel();
        }

        private async System.Threading.Tasks.Task loadColors()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel _res = await App.RestBridge.GetColors();
            if (_res.Success)
            {
                grdColors.ItemsSource = ((JToken)_res.ExpectedObject).ToObject<List<ColorModel>>();
            }
            activity.Cancel();
        }

        public async void btnPartTypeClick(object sender, EventArgs e)
        {
            StateButton mButton = (StateButton)sender;
            // Radio-style selection: only children whose exact type is StateButton are visited,
            // and only the tapped one is left selected.
            foreach (StateButton mItm in grdPartTypes.Children.Where(x => x.GetType() == typeof(StateButton)).ToList())
            {
                if (mItm != mButton)
                    mItm.IsSelected = false;
                else
                    mItm.IsSelected = true;
            }

            // CommandParameter carries the item ID as text. int.Parse throws if it is not numeric,
            // and First throws if no item in the current ItemsSource has that ID.
            int ii = int.Parse(mButton.CommandParameter.ToString());
            PartTypeModel term = ((List<PartTypeModel>)grdPartTypes.ItemsSource).Where(x => x.ID == ii).First();
            strPartType = term.Name;
            strPartTypeCode = term.Code;
            // Passing only the first argument leaves the later ones empty, so the breadcrumb drops
            // any deeper labels from an earlier path.
            updateBreadCrumb(strPartType);
            updateProdName(strPartTypeCode);

            iSelectedPartTypeID = ii;
            iSelectedBrandID = null;
            iSelectedModelID = null;
            iSelectedSubModelID = null;
            iSelectedQualityTypeId = null;

            // Brands are reloaded without any filter before moving on to the next tab.
            await loadBrands();
            goNext();
        }

        public async void btnBrandsClick(object sender, EventArgs e)
        {
            StateButton mButton = (StateButton)sender;
            foreach (StateButton mItm in grdBrands.Children.Where(x => x.GetType() == typeof(StateButton)).ToList())
            {
                if (mItm != mButton)
                    mItm.IsSelected = false;
                else
                    mItm.IsSelected = true;
            }

            int ii = int.Parse(mButton.CommandParameter.ToString());
            BrandModel term = ((List<BrandModel>)grdBrands.ItemsSource).Where(x => x.ID == ii).First();
            strBrand = term.Name;
            strBrandCode = term.Code;
            updateBreadCrumb(strPartType, strBrand);
            updateProdName(strPartTypeCode, strBrandCode);

            iSelectedBrandID = ii;
            iSelectedModelID = null;
            iSelectedSubModelID = null;
            iSelectedQualityTypeId = null;

            // Loads the models for this brand before advancing, so the next tab already shows the
            // filtered list.
            await loadModels(ii);

            goNext();
        }

        public async void btnModelsClick(object sender, EventArgs e)
        {
            StateButton mButton = (StateButton)sender;
            foreach (StateButton mItm in grdModels.Children.Where(x => x.GetType() == typeof(StateButton)).ToList())
            {
                if (mItm != mButton)
                    mItm.IsSelected = false;
                else
                    mItm.IsSelected = true;
            }

            int ii = int.Parse(mButton.CommandParameter.ToString());
            ModelModel term = ((List<ModelModel>)grdModels.ItemsSource).Where(x => x.ID == ii).First();
            strModel = term.Name;
            strModelCode = term.Code;
            updateBreadCrumb(strPartType, strBrand, strModel);
            updateProdName(strPartTypeCode, strBrandCode, strModelCode);

            iSelectedModelID = ii;
            iSelectedSubModelID = null;
            iSelectedQualityTypeId = null;

            // Loads the sub models for this model before advancing.
            await loadSubModels(ii);
            goNext();
        }

        public async void btnSubModelsClick(object sender, EventArgs e)
        {
            StateButton mButton = (StateButton)sender;
            foreach (StateButton mItm in grdSubModels.Children.Where(x => x.GetType() == typeof(StateButton)).ToList())
            {
                if (mItm != mButton)
                    mItm.IsSelected = false;
                else
                    mItm.IsSelected = true;
            }

            int ii = int.Parse(mButton.CommandParameter.ToString());
            SubModelModel term = ((List<SubModelModel>)grdSubModels.ItemsSource).Where(x => x.ID == ii).First();
            strSubModel = term.Name;
            strSubModelCode = term.Code;
            updateBreadCrumb(strPartType, strBrand, strModel, strSubModel);
            updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode);

            iSelectedSubModelID = ii;
            iSelectedQualityTypeId = null;

            // Quality types are reloaded without any filter before moving on.
            await loadQualityTypes();
            goNext();
        }

        public async void btnQualityTypeClick(object sender, EventArgs e)
        {
            StateButton mButton = (StateButton)sender;
            foreach (StateButton mItm in grdQualityType.Children.Where(x => x.GetType() == typeof(StateButton)).ToList())
            {
                if (mItm != mButton)
                    mItm.IsSelected = false;
                else
                    mItm.IsSelected = true;
            }

            int ii = int.Parse(mButton.CommandParameter.ToString());
            // The handler acts only when the quality differs from the current one. Tapping the
            // already chosen quality again re-highlights it but does not reload colors or advance.
            if (!iSelectedQualityTypeId.HasValue || iSelectedQualityTypeId != ii)
            {
                QualityTypeModel term = ((List<QualityTypeModel>)grdQualityType.ItemsSource).Where(x => x.ID == ii).First();
                strQualityType = term.Name;
                strQuatliyTypeCode = term.Code;
                updateBreadCrumb(strPartType, strBrand, strModel, strSubModel, strQualityType);
                updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode);

                iSelectedQualityTypeId = ii;

                await loadColors();
                goNext();
            }
        }

        public async void btnColorClicked(object sender, EventArgs e)
        {
            StateButton btn = (StateButton)sender;
            List<View> Btns = grdColors.Children.Where(x => x.GetType() == typeof(StateButton)).ToList();
            int iSelID = int.Parse(btn.CommandParameter.ToString());
            // Only other buttons that are currently selected are cleared; this handler does not
            // set the tapped button's IsSelected.
            foreach (StateButton Btn in Btns)
            {
                if (Btn != sender && Btn.IsSelected)
                {
                    Btn.IsSelected = false;
                }
            }
            ColorModel term = ((List<ColorModel>)grdColors.ItemsSource).Where(x => x.ID == iSelID).First();
            strColor = term.Name;
            strColorCode = term.Code;
            iSelectedColorTypeID = iSelID;
            updateBreadCrumb(strPartType, strBrand, strModel, strSubModel, strQualityType, strColor);
            updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode, strColorCode);
            // After the color is picked, this advances only if a later tab exists, because goNext
            // stops at the last tab.
            goNext();
        }

        /// <summary>
        /// Each non-empty argument overwrites the text with a longer path, so the result is set by
        /// the last non-empty argument. For example, ("A", "B") gives "A / B". With all arguments
        /// empty, the prompt text stays. An empty earlier argument still leaves its separator, so
        /// ("", "B") gives " / B".
        /// </summary>
        public void updateBreadCrumb(string PartType = "", string Brand = "", string Model = "", string SubModel = "", string Quality = "", string Color = "")
        {
            string SplitChar = " / ";
            lblBreadCrumb.Text = "Select a part type!";
            if (PartType != "")
            {
                lblBreadCrumb.Text = PartType;
            }

            if (Brand != "")
            {
                lblBreadCrumb.Text = PartType + SplitChar + Brand;
            }

            if (Model != "")
            {
                lblBreadCrumb.Text = PartType + SplitChar + Brand + SplitChar + Model;
            }

            if (SubModel != "")
            {
                lblBreadCrumb.Text = PartType + SplitChar + Brand + SplitChar + Model + SplitChar + SubModel;
            }

            if (Quality != "")
            {
                lblBreadCrumb.Text = PartType + SplitChar + Brand + SplitChar + Model + SplitChar + SubModel + SplitChar + Quality;
            }

            if (Color != "")
            {
                lblBreadCrumb.Text = PartType + SplitChar + Brand + SplitChar + Model + SplitChar + SubModel + SplitChar + Quality + SplitChar + Color;
            }
        }

        public void updateProdName(string PartCode = "", string BrandCode = "", string ModelCode = "", string SubModelCode = "", string QualityCode = "", string ColorCode = "")
        {
        }


        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string strQrCode = "";
            // Empty or null input is ignored and no lookup is made.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                strQrCode = txtQrCode.Text;
                await CheckQrCode(strQrCode);
            }
        }

        private async System.Threading.Tasks.Task CheckQrCode(string QRCode)
        {
            // The local list is checked for an exact Barcode string match before any server call,
            // so a duplicate scan never reaches the server.
            if (vBarcodes.Items.Where(x => x.Barcode == QRCode).Count() > 0)
            {
                Toast.Show("This QR Code already added!", false);
            }
            else
            {
                var activity = await Loader.Show("Loading...");
                CheckBarcodeExistsRequestArgs bc = new CheckBarcodeExistsRequestArgs() { Barcode = QRCode };
                RestResponseModel result = await App.RestBridge.CheckIfBarcodeExists(bc);
                if (result.Success)
                {
                    // A successful reply with no object is treated as an invalid code. A returned
                    // code marked IsUsed is rejected as already in stock. Any other returned code
                    // is added. The entry text is cleared only on the invalid paths.
                    if (result.ExpectedObject != null)
                    {
                        // This is a direct cast, unlike the JToken conversions in the loaders, so
                        // ExpectedObject must already be a BarcodesModel here.
                        BarcodesModel mBarcodeModel = (BarcodesModel)result.ExpectedObject;
                        if (!mBarcodeModel.IsUsed)
                        {
                            vBarcodes.Items.Add(mBarcodeModel);
                            refreshBarcodeList();
                        }
                        else
                        {
                            Toast.Show("This QR Code already in stock!", false);
                        }

                    }
                    else
                    {
                        Toast.Show("Invalid QR Code!", false);
                        txtQrCode.Text = "";
                    }
                }
                else
                {
                    Toast.Show("Invalid QR Code!", false);
                    txtQrCode.Text = "";
                }

                activity.Cancel();
            }
        }

        private void refreshBarcodeList()
        {
            int barcodesCount = vBarcodes.Items.Count;
            // Height = count × (ItemSize + bottom spacing + top spacing), so the list grows with
            // its items. For example, 3 items with ItemSize 50 and spacing 5 at top and bottom
            // gives 3 × 60 = 180.
            lstBarCodes.HeightRequest = lstBarCodes.ItemSize * barcodesCount + lstBarCodes.ItemSpacing.Bottom * barcodesCount + lstBarCodes.ItemSpacing.Top * barcodesCount;
            lstBarCodes.RefreshView();
            lblBarcodeCount.Text = "(" + barcodesCount.ToString() + " Items)";

            // Save is enabled only while at least one barcode is in the list.
            if (vBarcodes.Items.Count > 0)
            {
                btnSave.IsEnabled = true;
            }
            else
            {
                btnSave.IsEnabled = false;
            }
        }

        private async void btnItemDelete_Click(object sender, EventArgs e)
        {
            Forms9Patch.Button btnDelete = (Forms9Patch.Button)sender;
            int ii = int.Parse(btnDelete.CommandParameter.ToString());

            // Single needs exactly one item with this ID and throws if there is none or more than
            // one.
            BarcodesModel term = vBarcodes.Items.Where(x => x.ID == ii).Single();
            vBarcodes.Items.Remove(term);
            refreshBarcodeList();
        }

        public async void btnSaveClicked(object sender, EventArgs e)
        {
            // Only a Yes answer builds the product. Any step that was never picked, or was reset
            // by an earlier step, stays null in the model.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want save current configuration?", "Yes", "Cancel"))
            {
                var activity = await Loader.Show("Loading...");
                ProductModel mProduct = new ProductModel()
                {
                    PartTypeID = iSelectedPartTypeID,
                    BrandID = iSelectedBrandID,
                    ModelID = iSelectedModelID,
                    SubModelID = iSelectedSubModelID,
                    QualityID = iSelectedQualityTypeId,
                    ColorID = iSelectedColorTypeID,
                    IsPublished = true,
                    IsDeleted = false
                };

                activity.Cancel();
            }
        }


        public void goNext()
        {
            // The index is clamped to the last tab, so calling this at the end does nothing.
            if (tvProducts.SelectedIndex < tvProducts.Items.Count - 1)
            {
                tvProducts.SelectedIndex++;
            }
        }

        public void goBack()
        {
            // The index stays at or above zero, so calling this on the first tab does nothing.
            if (tvProducts.SelectedIndex > 0)
            {
                tvProducts.SelectedIndex--;
            }
        }

        public async void btnNextClicked(object sender, EventArgs e)
        {
            goNext();
        }

        public async void btnCancelClicked(object sender, EventArgs e)
        {
            // Moving to the first tab first makes the back handler below take its confirmation
            // path instead of just stepping back one tab.
            tvProducts.SelectedIndex = 0;

            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            // The dialog and navigation run later on the main thread, while the method returns at
            // once. When past the first tab it only steps back, because result stays false; on the
            // first tab it pops the page only if the user confirms.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool result = false;
                if (tvProducts.SelectedIndex > 0)
                {
                    goBack();
                }
                else
                {
                    result = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, "Are you sure want to cancel and go back to previous screen?", "Yes, Go Back", "No, Stay");
                }

                if (result)
                {
                    await Navigation.PopAsync(true);
                }
            });

            // Returning true consumes the back press, so the page is left only through the
            // PopAsync call above.
            return true;
        }

        public void btnBackClicked(object sender, EventArgs e)
        {
            // Steps back one tab, or does nothing on the first tab; unlike the hardware back
            // button, it never offers to leave the page.
            goBack();
        }

        void OnBackConfirm()
        {
        }

    }
}
