/*
 * A content view for adding or editing one color, with a second tab for its multilingual variant
 * text. The ColorModel constructor switches on edit mode: it copies the given color, notes its
 * index in Statics.VariablesList.Var_Colors and, on appearing, loads the color's multilingual data
 * from the server. Multilingual text typed elsewhere arrives through the "variant_textchange"
 * message and replaces MLData. DoSave, reached through OnAcceptButton, validates the form, sends
 * an add-or-edit request and on success updates the shared color list.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Controls.Behaviors;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.Interfaces;
using PageValidation = Tellenex.Xam.Controls.PageValidation;
using Syncfusion.XForms.TabView;

using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.CustomCells;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_ColorVariantEdit : ContentView, IContentView
    {
        private int selectedTabIndex;
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        /// <summary>
        /// Color name read after loading in edit mode and sent as OldPath beside the new name;
        /// stays null in add mode.
        /// </summary>
        private string Path { get; set; }
        /// <summary>
        /// Index of the edited color in Var_Colors, used to replace that entry after a successful
        /// save.
        /// </summary>
        private int updateIndex { get; set; }
        /// <summary>
        /// Set by the message handler, by the server load in edit mode, or to an empty model in add
        /// mode.
        /// </summary>
        private MultiLanguageVariantDataModel MLData { get; set; }

        public object ExpectedData { get; set; }

        /// <summary>
        /// Set only by the ColorModel constructor, and selects the edit branch in DoSave.
        /// </summary>
        bool blnIsEditMode = false;
        private ColorModel _ItemData;
       

        public AdminView_ColorVariantEdit(int SelectedTabindex = 0)
        {
            selectedTabIndex = SelectedTabindex;
            InitializeComponent();
           
            // Unsubscribing first leaves this instance one handler; each message overwrites MLData
            // with the latest values.
            MessagingCenter.Unsubscribe<Xamarin.Forms.Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Xamarin.Forms.Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
            {
                this.MLData = values;
                
            });
        }

        public AdminView_ColorVariantEdit(ColorModel ItemData, int SelectedTabindex = 0)
        {
            selectedTabIndex = SelectedTabindex;
          
            updateIndex = Statics.VariablesList.Var_Colors.IndexOf(ItemData);
          

            // The view edits a copy, so the list entry changes only when a save succeeds.
            this._ItemData = new ColorModel();
            Statics.CopyProperties(ItemData, this._ItemData);
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings show the copied color.
            this.BindingContext = this._ItemData;
            blnIsEditMode = true;

            MessagingCenter.Unsubscribe<Xamarin.Forms.Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
            MessagingCenter.Subscribe<Xamarin.Forms.Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
            {
                this.MLData = values;

            });
        }


        public async Task OnAppearing()
        {
            txtColorName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            // Non-null only in edit mode.
            if (_ItemData!=null)
            {
                GetMultiLangVariantDataRequest ml = new GetMultiLangVariantDataRequest
                {
                    ColorID = this._ItemData.ID
                };
                var ress = await App.RestBridge.GetMLVariantData(ml);
                if (ress.Success && ress.ExpectedObject != null)
                {
                    // The response object is a JToken and is converted to the model before binding
                    // to the multilingual cell.
                    MLData = ((JToken)ress.ExpectedObject).ToObject<MultiLanguageVariantDataModel>();
                    MLCustomCell.BindingContext = MLData;
                }
                else
                {
                    await Toast.Show("Internal Error #AVPTVE85");
                }

                // Read after loading, so it holds the name currently shown in the text box.
                Path = txtColorName.Text;
            }
            else
            {
                MLData = new MultiLanguageVariantDataModel();
            }
        }

        public async Task<bool> DoSave()
        {
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return false;
            }
            AddOrEditColorRequest itemData = new AddOrEditColorRequest();
            // Falls back to an empty model when no multilingual data was loaded or sent.
            itemData.MLData = MLData ?? new MultiLanguageVariantDataModel();
            itemData.OldPath = Path;
            itemData.MLData.Path = txtColorName.Text;
            
            if(!blnIsEditMode)
            {
                itemData.ColorData = new ColorModel
                {
                    Name = txtColorName.Text,
                    Code = txtCode.Text
                };
                itemData.IsEdit = false;
            }
            else
            {
                itemData.ColorData = this._ItemData;
                itemData.ColorData.Name = txtColorName.Text;
                itemData.ColorData.Code = txtCode.Text;


                itemData.IsEdit = true;

            }

                // The loader is dismissed before the result is checked, so it closes on failure
                // too.
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                var res = await App.RestBridge.AddOrEditColor(itemData);
                await activity.Cancel();

                if (res.Success && res.ExpectedObject != null)
                {
                    if (blnIsEditMode)
                    {
                        // Replaces the entry at the index found in the constructor with the saved
                        // copy.
                        Statics.VariablesList.Var_Colors[updateIndex] = itemData.ColorData;
                        this.ExpectedData = this._ItemData;
                        await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
                        return true;
                    }
                    else
                    {
                        // Add mode stores the color returned by the server, not the locally built
                        // one.
                        ColorModel m = ((JToken)res.ExpectedObject).ToObject<ColorModel>();
                        Statics.VariablesList.Var_Colors.Add(m);
                        // Yes clears the fields, tells the multilingual cell to clear and returns
                        // false to keep the view open for another entry; No returns true.
                        if (await DisplayAlert.Show(
                                MultiLanguage.Translate("Dialog.Title.Success"),
                                MultiLanguage.Translate("Dialog.AddedSuccess"),
                                MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No")))
                        {
                            txtColorName.Text = "";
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
                    await Toast.Show("Internal Error #AVCVE116");
                }
                return false;
        }



        public async Task<bool> OnAcceptButton()
        {
            // Passes DoSave's result on, which is false on failed validation, a failed request or
            // a chosen further entry.
            return await DoSave();
        }

        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        private void btnMultiLanguage_Clicked(object sender, EventArgs e)
        {
            // Tab 1 holds the multilingual fields; the label shows the name as typed now.
            tvColor.SelectedIndex = 1;
            lblItemName.Text = txtColorName.Text;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Returns to the main color tab.
            tvColor.SelectedIndex = 0;
        }
    }
}
