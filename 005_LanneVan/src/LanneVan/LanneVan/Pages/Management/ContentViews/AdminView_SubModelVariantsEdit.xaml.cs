/*
 * Dialog content for adding or editing a sub-model under a chosen brand and model. OnAppearing
 * loads brands and models through App.RestBridge, fills the brand combo and preselects brand and
 * model from the edited item or from a passed model ID. Changing the brand refills the model combo
 * with that brand's models. DoSave, reached through OnAcceptButton, validates the form, sends an
 * add-or-edit request and updates the shared Statics.VariablesList.Var_Submodels list on success.
 */
using System;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using System.Threading.Tasks;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_SubModelVariantsEdit : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        public object ExpectedData { get; set; }

        /// <summary>
        /// Copy of the sub-model being edited; it stays null in add mode, and OnAppearing uses that
        /// to decide how to preselect the combos.
        /// </summary>
        SubModelModel _ItemData;
        /// <summary>
        /// Model to preselect in add mode, where 0 means no preselection; OnAppearing reads it only
        /// when _ItemData is null.
        /// </summary>
        int SelectedModelID;

        bool blnIsEditMode;
        /// <summary>
        /// Position of the original item in Var_Submodels, taken from the original reference before
        /// it is copied, so a successful edit can replace that entry.
        /// </summary>
        int updateIndex { get; set; }
        List<BrandModel> lstBrands = new List<BrandModel>();
        List<ModelModel> lstModels = new List<ModelModel>();

        /// <summary>
        /// Add-mode constructor: no BindingContext is set, so the form fields start empty.
        /// </summary>
        public AdminView_SubModelVariantsEdit(int SelectedModelID = 0)
        {
            InitializeComponent();
            this.SelectedModelID = SelectedModelID;
            cmbBrands.Watermark = MultiLanguage.Translate("Form.SelectBrand");
            cmbBrands.SelectionChanged += CmbBrands_SelectedIndexChanged;
        }

        /// <summary>
        /// Edit-mode constructor: the form binds to a property copy, so the entry in the shared
        /// list changes only when DoSave succeeds.
        /// </summary>
        public AdminView_SubModelVariantsEdit(SubModelModel ItemData, int SelectedTabindex = 0)
        {
            SelectedModelID = SelectedTabindex;

            blnIsEditMode = true;
            _ItemData = new SubModelModel();
            Statics.CopyProperties(ItemData, _ItemData);

            updateIndex = Statics.VariablesList.Var_Submodels.IndexOf(ItemData);

            InitializeComponent();

            BindingContext = _ItemData;
            cmbBrands.SelectionChanged += CmbBrands_SelectedIndexChanged;
        }

        public async Task OnAppearing()
        {
            txtSubModelName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            // Must finish before the combos are filled, because the data sources and preselection
            // below read lstBrands and lstModels.
            await LoadStuff();

            cmbBrands.DataSource = lstBrands;

            if (_ItemData != null)
            {
                // Finds the brand through the edited model's BrandID; First throws if that model
                // or brand is not in the loaded lists.
                cmbBrands.SelectedItem = lstBrands.Where(x => x.ID == lstModels.Where(y => y.ID == _ItemData.ModelID).First().BrandID).First();
 
                var Selected = (BrandModel)cmbBrands.SelectedItem;
                cmbModels.DataSource = lstModels.Where(x => x.BrandID == Selected.ID).ToList();

                    // The model is set after the brand because the brand SelectionChanged handler
                    // clears the model selection and replaces its data source.
                    cmbModels.SelectedItem = lstModels.Where(y => y.ID == _ItemData.ModelID).First();
            }
            else if (SelectedModelID > 0)
            {
                // Single throws unless exactly one loaded model and one brand match.
                var _selectModel = lstModels.Single(y => y.ID == SelectedModelID);
                var _SelectBrand = lstBrands.Single(x => x.ID == _selectModel.BrandID);

                cmbBrands.SelectedItem = _SelectBrand;
                cmbModels.DataSource = lstModels.Where(x => x.BrandID == _SelectBrand.ID).ToList();
                cmbModels.SelectedItem = lstModels.Where(y => y.ID == SelectedModelID).First();
            }
        }

        async Task LoadStuff()
        {
            // One loading dialog covers both requests and is closed once the second response
            // arrives, before it is parsed.
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            RestResponseModel res = await App.RestBridge.GetBrands();
            // A failed or empty response leaves the list as it was, which is the empty initial
            // list on first load.
            if (res != null && res.Success && res.ExpectedObject != null)
            {
                lstBrands = ((JToken)res.ExpectedObject).ToObject<List<BrandModel>>();
            }

            RestResponseModel res2 = await App.RestBridge.GetModels();
            await activity.Cancel();
            if (res2 != null && res2.Success && res2.ExpectedObject != null)
            {
                lstModels = ((JToken)res2.ExpectedObject).ToObject<List<ModelModel>>();
            }
        }

        /// <summary>
        /// Clears the model choice and marks it invalid, then lists only models whose BrandID
        /// matches the new brand; picking brand 3 shows just the models with BrandID 3.
        /// </summary>
        void CmbBrands_SelectedIndexChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            cmbModels.SelectedItem = null;
            cmbModels.IsValid = false;

            var Selected = (BrandModel)e.Value;
            cmbModels.DataSource = lstModels.Where(x => x.BrandID == Selected.ID).ToList();
            cmbModels.Watermark = MultiLanguage.Translate("Form.SelectModel");

            cmbModels.IsEnabled = true;
        }

        public async Task<bool> DoSave()
        {
            // Validation runs before any loader or request, so an incomplete form sends nothing.
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return false;
            }

            // Display Loading
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Add mode builds a new SubModelModel with IsDeleted false and a fixed icon resource
            // name; edit mode writes the form values into _ItemData in place.
            Models.Request.AddOrEditSubModelRequest itemData = new Models.Request.AddOrEditSubModelRequest();
            if (!blnIsEditMode)
            {
                // Add 
                itemData.SubModelData = new SubModelModel
                {
                    ModelID = ((ModelModel)cmbModels.SelectedItem).ID,
                    Model = ((ModelModel)cmbModels.SelectedItem).Name,
                    Brand = ((BrandModel)cmbBrands.SelectedItem).Name,
                    Name = txtSubModelName.Text,
                    Code = txtCode.Text,
                    IsPublished = chkIsPublished.IsChecked.Value,
                    IsDeleted = false,
                    SubModelIcon = "LanneVan.Resources.Images.Variants.SubModel.s-icon"
                };

                itemData.IsEdit = false;
            }
            else
            {
                // Edit
                itemData.SubModelData = _ItemData;

                itemData.SubModelData.ModelID = ((ModelModel)cmbModels.SelectedItem).ID;
                itemData.SubModelData.Model = ((ModelModel)cmbModels.SelectedItem).Name;
                itemData.SubModelData.Brand = ((BrandModel)cmbBrands.SelectedItem).Name;
                itemData.SubModelData.Name = txtSubModelName.Text;
                itemData.SubModelData.Code = txtCode.Text;
                itemData.SubModelData.IsPublished = chkIsPublished.IsChecked.Value;
                itemData.IsEdit = true;
            }

            // Process Response
            RestResponseModel res = await App.RestBridge.AddOrEditSubModel(itemData);

            // Close Loading Dialog.
            await activity.Cancel();

            // Only a successful response with a non-null ExpectedObject updates local state; any
            // other outcome ends at the error toast and returns false.
            if (res.Success)
            {
                if (res.ExpectedObject != null)
                {
                    if (blnIsEditMode)
                    {
                        // Update data
                        Statics.VariablesList.Var_Submodels[updateIndex] = itemData.SubModelData;
                        ExpectedData = _ItemData;
                        await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                        return true;
                    }
                    else
                    {
                        // Add new SubModel.

                        SubModelModel newBrand = ((JToken)res.ExpectedObject).ToObject<SubModelModel>();

                        Statics.VariablesList.Var_Submodels.Add(newBrand);

                        bool blnAddAnother = await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), 
                            MultiLanguage.Translate("Dialog.AddedSuccess"), 
                            MultiLanguage.Translate("Button.Yes"), 
                            MultiLanguage.Translate("Button.No"));

                        // Choosing Yes clears only the name and code and returns false, leaving
                        // brand and model selected for the next entry.
                        if (blnAddAnother)
                        {
                            txtSubModelName.Text = "";
                            txtCode.Text = "";
                            return false;
                        }

                        return true;
                    }
                }
            }

            await Toast.Show("Internal Error #AVSMVE191", false);
            return false;
        }

        public async Task<bool> OnAcceptButton()
        {
            // Accept does all its work in DoSave and returns its result.
            return await DoSave();
        }

        public async Task<bool> OnMiddleButton()
        {
            // Middle and Cancel return true without saving anything.
            return true;
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

    }
}
