/*
 * A content view that either creates a new quality type or edits an existing one, and it plugs
 * into a dialog host through IContentView. The constructor used picks the mode: without an item
 * the form starts blank; with an item the view works on a copy and remembers where the original
 * sits in the shared quality list. OnAppearing fetches the item's multilingual texts, and a
 * MessagingCenter subscription keeps MLData current as those texts change. DoSave validates the
 * form, sends an add or edit request, and updates the shared list when the request succeeds.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_ProductQualityVariantsEdit : ContentView, IContentView
    {
        #region Private Variables

        /// <summary>
        /// True only when built with an item, and it selects the update branch rather than the add
        /// branch in DoSave.
        /// </summary>
        bool blnIsEditMode;
        /// <summary>
        /// Working copy of the edited item, null in add mode; OnAppearing uses that null to decide
        /// whether to fetch multilingual data.
        /// </summary>
        QualityTypeModel _ItemData;
        int selectedTabIndex;
        /// <summary>
        /// Name shown when the view appeared in edit mode, sent as OldPath next to the new name in
        /// MLData.Path.
        /// </summary>
        private string Path { get; set; }
        private MultiLanguageVariantDataModel MLData { get; set; }
        /// <summary>
        /// Slot of the original item in Var_Qualities, overwritten by the saved copy in DoSave.
        /// </summary>
        private int updateIndex { get; set; }

        #endregion Private Variables

        #region Interface

        public event OnDialogCloseDelegate OnDialogCloseRequest;

        #endregion Interface

        #region Constructor

        public AdminView_ProductQualityVariantsEdit(
            int SelectedTabIndex = 0
            )
        {
            selectedTabIndex = SelectedTabIndex;
            InitializeComponent();
            // Removing any earlier handler for this instance before subscribing leaves exactly one
            // handler for "variant_textchange".
            MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>
                (this, "variant_textchange", (sender, values) =>
                {
                    MLData = values;
                }
            );
        }

        public AdminView_ProductQualityVariantsEdit(
            QualityTypeModel ItemData,
            int SelectedTabIndex = 0)
        {
            // Edits go to a copy, so leaving the dialog without saving leaves the list entry as it
            // was; the copy replaces it only after a successful save.
            updateIndex = Statics.VariablesList.Var_Qualities.IndexOf(ItemData);
            _ItemData = new QualityTypeModel();
            Statics.CopyProperties(ItemData, _ItemData);
            selectedTabIndex = SelectedTabIndex;
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings read the copy's values.
            BindingContext = _ItemData;
            blnIsEditMode = true;
            MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>
                (this, "variant_textchange", (sender, values) =>
                {
                    MLData = values;
                }
            );
        }

        #endregion Constructor

        #region Interface Methods and Properties

        public object ExpectedData { get; set; }

        public async Task<bool> DoSave()
        {
            if (!PageValidator.IsValid)
            {
                // Invalid input returns false without contacting the server.
                await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return false;
            }
            else
            {
                LoadingDialogPage activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));
                AddOrEditQualityType itemData = new AddOrEditQualityType();
                // Falls back to an empty model when no multilingual data has arrived yet, then
                // stamps it with the current name.
                itemData.MLData = MLData ?? new MultiLanguageVariantDataModel();
                itemData.OldPath = Path;
                itemData.MLData.Path = txtQualityName.Text;

                if (blnIsEditMode == false)
                {
                    // New items always get the fixed quality icon resource.
                    itemData.QualityTypeData = new QualityTypeModel()
                    {
                        Name = txtQualityName.Text,
                        Code = txtCode.Text,
                        IsPublished = chkIsPublished.IsChecked.Value,
                        QualityIcon = "LanneVan.Resources.Images.Variants.Quality.q-icon"
                    };
                    itemData.IsEdit = false;
                }
                else
                {
                    // Edit mode mutates the copy itself, so ExpectedData later refers to this same
                    // object with the new values.
                    itemData.QualityTypeData = _ItemData;
                    itemData.QualityTypeData.Name = txtQualityName.Text;
                    itemData.QualityTypeData.Code = txtCode.Text;
                    itemData.QualityTypeData.IsPublished = chkIsPublished.IsChecked.Value;
                    itemData.IsEdit = true;
                }

                RestResponseModel res = await App.RestBridge.AddOrEditQualityType(itemData);
                // The loader is closed before the result is examined, so it also closes on
                // failure.
                await activity.Cancel();

                if (res.Success && res.ExpectedObject != null)
                {
                    if (blnIsEditMode == true)
                    {
                        Statics.VariablesList.Var_Qualities[updateIndex] = itemData.QualityTypeData;
                        ExpectedData = _ItemData;
                        await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                        return true;
                    }
                    else
                    {
                        // The list receives the server's returned item, not the locally built
                        // model, so any fields the server fills in are kept.
                        QualityTypeModel addeditem = ((JToken)res.ExpectedObject).ToObject<QualityTypeModel>();
                        Statics.VariablesList.Var_Qualities.Add(addeditem);
                        // Answering Yes clears the name and code, broadcasts "variant_textclear",
                        // and returns false; answering No returns true.
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Success"),
                            MultiLanguage.Translate("Dialog.AddedSuccess"),
                            MultiLanguage.Translate("Button.Yes"),
                            MultiLanguage.Translate("Button.No")))
                        {
                            txtQualityName.Text = "";
                            txtCode.Text = "";
                            MessagingCenter.Send<Page>(App.Main, "variant_textclear");
                            return false;
                        }
                        else
                            return true;
                    }
                }
                else
                {
                    // Reached both when the call fails and when it succeeds but returns no object.
                    await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #AVPQVE110", false);
                    return false;
                }
            }
        }

        public async Task<bool> OnAcceptButton() 
        {
            // The host receives DoSave's result unchanged.
            return await DoSave(); 
        }

        public async Task OnAppearing() 
        {
            txtQualityName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            if (_ItemData != null)
            {
                GetMultiLangVariantDataRequest itemData = new GetMultiLangVariantDataRequest();
                itemData.QualityID = _ItemData.ID;
                RestResponseModel mlData = await App.RestBridge.GetMLVariantData(itemData);
                if (mlData.Success && mlData.ExpectedObject != null)
                {
                    MLData = ((JToken)mlData.ExpectedObject).ToObject<MultiLanguageVariantDataModel>();
                    MLCustomCell.BindingContext = MLData;
                }
                else
                {
                    await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #AVPTVE85", false);
                }
                // Captured from the bound name whether or not the fetch succeeded.
                Path = txtQualityName.Text;
            }
            else
            {
                // Add mode starts with an empty model, later replaced by values sent through
                // "variant_textchange".
                MLData = new MultiLanguageVariantDataModel();
            }
        }

        /// <summary>
        /// Cancel and the middle button always report true and do no cleanup.
        /// </summary>
        public async Task<bool> OnCancelButton() { return true; }

        public async Task<bool> OnMiddleButton() { return true; }

        #endregion Interface Methods and Properties

        #region Event Definitions

        private void btnMultiLanguage_Clicked(object sender, EventArgs e)
        {
            // Tab 1 holds the multilingual texts, and the label there shows the name currently
            // typed.
            tvQuality.SelectedIndex = 1;
            lblItemName.Text = txtQualityName.Text;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Returns to the main form on tab 0.
            tvQuality.SelectedIndex = 0;
        }

        #endregion Event Definitions
    }
}
