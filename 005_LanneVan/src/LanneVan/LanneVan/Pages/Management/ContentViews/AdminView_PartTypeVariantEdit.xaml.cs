/*
 * Creates or edits a part type inside an admin dialog. The constructor without an item starts
 * create mode. The constructor that takes a PartTypeModel copies it into a private working copy,
 * records its position in the shared Statics.VariablesList.Var_Parttypes list and binds the form
 * to the copy. OnAppearing loads the categories and, in edit mode, the multi-language variant
 * data. A MessagingCenter subscription keeps MLData in step with changes from the multi-language
 * panel. DoSave, reached through OnAcceptButton, sends an AddOrEditPartType request, updates the
 * shared list on success and returns the flag the dialog host receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_PartTypeVariantEdit : ContentView, IContentView
    {
        AdminCategoryListModelView catView = new AdminCategoryListModelView(true);
        List<CategoriesModel> catList = new List<CategoriesModel>();

        public event OnDialogCloseDelegate OnDialogCloseRequest;
        private string Path { get; set; }

        private PartTypeModel _ItemData { get; set; }
        bool blnIsEditMode;
        private MultiLanguageVariantDataModel MLData { get; set; }

        public int selectedCatId { get; set; }
        public object ExpectedData { get; set; }

        /// <summary>
        /// The position of the edited item in the shared list, used by DoSave to replace that entry
        /// after a successful update.
        /// </summary>
        private int updateIndex { get; set; }

        public AdminView_PartTypeVariantEdit(int selectedCategoryID = 0)
        {
            selectedCatId = selectedCategoryID;
            InitializeComponent();

            // Unsubscribing first means this instance holds one handler for "variant_textchange",
            // even if a subscription already exists.
            MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
            {
                MLData = values;
            });
        }

        public AdminView_PartTypeVariantEdit(PartTypeModel ItemData, int selectedCategoryID = 0)
        {
            // IndexOf runs on the caller's instance because the copy made next is a new object
            // that is not in the list.
            updateIndex = Statics.VariablesList.Var_Parttypes.IndexOf(ItemData);
            _ItemData = new PartTypeModel();
            Statics.CopyProperties(ItemData, _ItemData);
            selectedCatId = selectedCategoryID;
            InitializeComponent();

            BindingContext = _ItemData;
            // This replaces the selectedCategoryID argument with the item's own category, so
            // CategoryID must have a value here.
            selectedCatId = _ItemData.CategoryID.Value;
            blnIsEditMode = true;
            MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
            {
                MLData = values;
            });
        }

        public async Task OnAppearing()
        {
            txtPartTypeName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            await LoadData();
            if (Device.RuntimePlatform == "iOS")
            {
                tvPart.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        private async Task LoadData()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            await catView.RefreshData();
            cmbCat.DataSource = catView.Items;

            if (_ItemData != null)
            {
                // Single throws unless the item's category appears exactly once among the loaded
                // categories.
                cmbCat.SelectedItem = catView.Items.Single(x => x.ID == _ItemData.CategoryID);

                GetMultiLangVariantDataRequest MLRequest = new GetMultiLangVariantDataRequest();
                MLRequest.PartID = _ItemData.ID;

                RestResponseModel ML_Response = await App.RestBridge.GetMLVariantData(MLRequest);

                if (ML_Response.Success && ML_Response.ExpectedObject != null)
                {
                    // The response object is a JToken, so it is converted to the model and bound
                    // to the multi-language cell.
                    MLData = ((JToken)ML_Response.ExpectedObject).ToObject<MultiLanguageVariantDataModel>();
                    MLCustomCell.BindingContext = MLData;
                }
                else
                {
                    await Toast.Show("Internal Error #AVPTVE85", false);
                }

                // This keeps the name as loaded, so the save request carries both the old name
                // (OldPath) and the current one (MLData.Path).
                Path = txtPartTypeName.Text;
            }
            else
            {
                // Create mode starts with empty multi-language data that the messaging handler can
                // later replace.
                MLData = new MultiLanguageVariantDataModel();
            }

            await activity.Cancel();
        }

        public async Task<bool> DoSave()
        {
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return false;
            }

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            AddOrEditPartType itemData = new AddOrEditPartType();
            // MLData can still be null in edit mode if loading failed and no text-change message
            // arrived, so an empty model is used instead.
            itemData.MLData = MLData ?? new MultiLanguageVariantDataModel();
            itemData.OldPath = Path;
            itemData.MLData.Path = txtPartTypeName.Text;

            if (!blnIsEditMode)
            {
                itemData.PartTypeData = new PartTypeModel()
                {
                    Name = txtPartTypeName.Text,
                    Code = txtCode.Text,
                    CategoryID = ((CategoriesModel)cmbCat.SelectedItem).ID,
                    Category = ((CategoriesModel)cmbCat.SelectedItem).Name,
                    IsDeleted = false,
                    IsPublished = (bool)chkIsPublished.IsChecked,
                    IsShownHomePage = (bool)chkIsFeatured.IsChecked,
                    PartTypeIcon = "LanneVan.Resources.Images.Variants.PartType.p-icon"
                };
                itemData.IsEdit = false;
            }
            else
            {
                // Edit mode changes the working copy, not the list entry, so the shared list
                // changes only after the server reports success.
                itemData.PartTypeData = _ItemData;
                itemData.PartTypeData.Name = txtPartTypeName.Text;
                itemData.PartTypeData.Code = txtCode.Text;
                itemData.PartTypeData.Category = ((CategoriesModel)cmbCat.SelectedItem).Name;
                itemData.PartTypeData.CategoryID = ((CategoriesModel)cmbCat.SelectedItem).ID;
                itemData.PartTypeData.IsPublished = (bool)chkIsPublished.IsChecked;
                itemData.PartTypeData.IsShownHomePage = (bool)chkIsFeatured.IsChecked;
                itemData.IsEdit = true;
            }

            RestResponseModel res = await App.RestBridge.AddOrEditPartType(itemData);

            await activity.Cancel();

            if (res.Success && res.ExpectedObject != null)
            {
                if (blnIsEditMode)
                {
                    // The updated copy replaces the original at its recorded index.
                    Statics.VariablesList.Var_Parttypes[updateIndex] = itemData.PartTypeData;
                    ExpectedData = _ItemData;
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    return true;
                }
                else
                {
                    // Create mode adds the row returned in the response to the shared list, not
                    // the object that was sent.
                    PartTypeModel newrow = ((JToken)res.ExpectedObject).ToObject<PartTypeModel>();
                    Statics.VariablesList.Var_Parttypes.Add(newrow);

                    // "Yes" clears the name and code, tells the multi-language panel to clear
                    // through "variant_textclear", and returns false. The category and the two
                    // check boxes keep their values for the next entry. "No" returns true.
                    if (await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.AddedSuccess"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No")))
                    {
                        txtPartTypeName.Text = "";
                        txtCode.Text = "";
                        MessagingCenter.Send<Page>(App.Main, "variant_textclear");

                        return false;
                    }
                    else{
                        return true;
                    }
                }
            }
            else
            {
                // This path runs whenever Success is false or no object came back, and it returns
                // false.
                await Toast.Show("Internal Error #AVPTVE168", false);
                return false;
            }
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        /// <summary>
        /// The middle and cancel buttons return true without saving anything.
        /// </summary>
        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        void btnMultiLanguage_Clicked(object sender, System.EventArgs e)
        {
            // Switches tvPart to its second tab, the multi-language panel, and shows the current
            // name there as its heading.
            tvPart.SelectedIndex = 1;
            lblItemName.Text = txtPartTypeName.Text;
        }

        void btnBack_Clicked(object sender, System.EventArgs e)
        {
            // Returns tvPart to its first tab.
            tvPart.SelectedIndex = 0;
        }
    }
}
