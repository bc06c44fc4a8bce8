/*
 * Adds a new vehicle model under a brand, or edits an existing one, inside an admin dialog. The
 * constructor used picks the mode: the brand-ID constructor leaves it in add mode, while the item
 * constructor copies the given model, records where the original sits in
 * Statics.VariablesList.Var_Models and binds the form to the copy. OnAppearing fills the brand
 * picker and preselects a brand, which DoSave later reads when building the request. DoSave sends
 * the request through App.RestBridge and then replaces or appends the entry in the shared model
 * list, and its result tells the host whether to close.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Syncfusion.DataSource.Extensions;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Views;
using System.Linq;
using LanneVan.CustomControls;
using Tellenex.Xam.Controls;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_ModelVariantEdit : ContentView, IContentView
    {
        /// <summary>
        /// True only when built from an existing item; selects the update branch in DoSave.
        /// </summary>
        bool blnIsEditMode;
        int selectedBrandID;
        BrandsModelView brandsViewModel = new BrandsModelView(true);
        /// <summary>
        /// Working copy in edit mode; stays null in add mode, which is how OnAppearing tells the
        /// modes apart.
        /// </summary>
        readonly ModelModel _ItemData;
        int updateIndex { get; set; }
        public AdminView_ModelVariantEdit(int selectedBrandID = 0)
        {
            this.selectedBrandID = selectedBrandID;
            InitializeComponent();
        }

        /// <summary>
        /// The second argument is stored as the brand ID, but in edit mode OnAppearing preselects
        /// from the copy's BrandID instead.
        /// </summary>
        public AdminView_ModelVariantEdit(ModelModel ItemData, int SelectedTabindex = 0)
        {
            selectedBrandID = SelectedTabindex;
            _ItemData = new ModelModel();
            // The form binds to this copy, and DoSave writes it into the shared list only after
            // the server reports success.
            Statics.CopyProperties(ItemData, _ItemData);
            // Looks up the caller's original instance rather than the copy, since only the
            // original is in the list.
            updateIndex = Statics.VariablesList.Var_Models.IndexOf(ItemData);

            InitializeComponent();
            BindingContext = _ItemData;
            blnIsEditMode = true;
        }

        public async Task OnAppearing()
        {
            txtModelName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            DialogPage loader = (DialogPage)await Loader.Show(MultiLanguage.Translate("Loading"));
            await loader.Cancel();
            cmbBrands.DataSource = brandsViewModel.Items;
            if (_ItemData != null)
            {
                // Single throws if no brand, or more than one, has this ID.
                cmbBrands.SelectedItem = brandsViewModel.Items.Single(x => x.ID == _ItemData.BrandID);
            
            }
            else if(selectedBrandID > 0) //add item for selected tabindex = id
            {
                // A brand ID of 0 means the picker starts with no selection.
                cmbBrands.SelectedItem = brandsViewModel.Items.Single(x => x.ID == selectedBrandID);
            }
        }
        /// <summary>
        /// Set only after a successful edit; the add path leaves it unchanged.
        /// </summary>
        public object ExpectedData { get; set; }

        public async Task<bool> DoSave()
        {
            // Returning false keeps the dialog open so the user can complete the required fields.
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return false;
            }

            AddOrEditModelRequest itemData = new AddOrEditModelRequest();
            if (!blnIsEditMode)
            {
                itemData.ModelData = new ModelModel
                {
                    BrandID = ((BrandModel)cmbBrands.SelectedItem).ID, //get selected brand id
                    Brand = ((BrandModel)cmbBrands.SelectedItem).Name,//get selected brand name
                    Name = txtModelName.Text,
                    Code = txtCode.Text,
                    IsPublished = chkIsPublished.IsChecked.Value,
                    IsDeleted = false,
                    ModelIcon = "LanneVan.Resources.Images.Variants.Model.m-icon",
                };
                itemData.IsEdit = false;
            }
            else
            {
                // Edits the working copy in place, so the list entry and ExpectedData end up
                // referencing the same object.
                itemData.ModelData = _ItemData;
                itemData.ModelData.BrandID = ((BrandModel)cmbBrands.SelectedItem).ID; //get selected brand id
                itemData.ModelData.Brand = ((BrandModel)cmbBrands.SelectedItem).Name;//get selected brand name
                itemData.ModelData.Name = txtModelName.Text; ;
                itemData.ModelData.Code = txtCode.Text;
                itemData.ModelData.IsPublished = chkIsPublished.IsChecked.Value;
                itemData.IsEdit = true;
            }//save changes

            RestResponseModel returnObject = await (App.RestBridge.AddOrEditModel(itemData));
            if (returnObject.Success && returnObject.ExpectedObject != null)
            {
                if (blnIsEditMode)
                {
                    // Replaces the original instance at the position captured in the edit
                    // constructor.
                    Statics.VariablesList.Var_Models[updateIndex] = itemData.ModelData; //update item in list
                    ExpectedData = _ItemData;
                    
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    return true;
                }
                else
                {
                    // Uses the server's returned model rather than the local request data, so
                    // fields filled in by the server reach the list.
                    var expectedData = (JToken)returnObject.ExpectedObject;
                    ModelModel newModel = expectedData.ToObject<ModelModel>(); ;
                    Statics.VariablesList.Var_Models.Add(newModel);
                    // Yes means add another: name and code are cleared, brand and published state
                    // are kept, and false keeps the dialog open.
                    if (await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.AddedSuccess"),
                        MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No")))
                    {
                        txtModelName.Text = "";//clear entry of model
                        txtCode.Text = "";//clear model code
                        return false;
                    }
                    else
                    {
                        return true; //close screen
                    }
                }
            }
            else
            {
                // On failure, false keeps the dialog open with the user's input intact.
                await Toast.Show("Internal Error #AVMVE146", false);
                return false;
            }
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave() ;
        }

        /// <summary>
        /// Closes without saving.
        /// </summary>
        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        /// <summary>
        /// Closes without saving.
        /// </summary>
        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        public event OnDialogCloseDelegate OnDialogCloseRequest;
    }
}
