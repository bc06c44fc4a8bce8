/*
 * A dialog form for adding or editing a brand's name and code. The editing constructor copies the
 * given brand's properties into a new BrandModel and edits that copy. The parameterless
 * constructor leaves it null, which means add. Accept runs DoSave, which checks the input and
 * sends the brand to the server. The brand the server returns is put into the shared
 * Statics.VariablesList.Var_Brands list and set as ExpectedData.
 */
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
    public class AdminView_BrandVariantEdit : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        public object ExpectedData { get; set; }

        readonly BrandModel _ItemData;
        readonly Entry txtBrandName = new Entry { StyleId = "txtBrandName", Placeholder = MultiLanguage.Translate("Name") };
        readonly Entry txtCode = new Entry { StyleId = "txtCode", Placeholder = MultiLanguage.Translate("Code") };

        public AdminView_BrandVariantEdit()
        {
            Content = new StackLayout { Padding = 10, Children = { new Label { Text = MultiLanguage.Translate("Name") }, txtBrandName, new Label { Text = MultiLanguage.Translate("Code") }, txtCode } };
        }

        /// <summary>
        /// Calling this() first builds the layout and entries, so the fields exist before they are
        /// filled from the copy.
        /// </summary>
        public AdminView_BrandVariantEdit(BrandModel ItemData) : this()
        {
            _ItemData = new BrandModel();
            Statics.CopyProperties(ItemData, _ItemData);
            txtBrandName.Text = _ItemData.Name;
            txtCode.Text = _ItemData.Code;
        }

        public Task OnAppearing()
        {
            return Task.CompletedTask;
        }

        public async Task<bool> DoSave()
        {
            // Both fields are required, and a value made only of spaces counts as empty.
            if (string.IsNullOrWhiteSpace(txtBrandName.Text) || string.IsNullOrWhiteSpace(txtCode.Text))
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return false;
            }
            // IsEdit is true only when the editing constructor was used. Otherwise a new
            // BrandModel is sent.
            var itemData = new AddOrEditBrandRequest { IsEdit = _ItemData != null, BrandData = _ItemData ?? new BrandModel() };
            itemData.BrandData.Name = txtBrandName.Text.Trim();
            itemData.BrandData.Code = txtCode.Text.Trim();

            var res = await App.RestBridge.AddOrEditBrand(itemData);
            // A failed call or an empty payload shows the translated StatusDesc and returns false,
            // leaving the brand list and ExpectedData unchanged.
            if (!res.Success || res.ExpectedObject == null)
            {
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return false;
            }
            var saved = ((JToken)res.ExpectedObject).ToObject<BrandModel>();
            var brands = Statics.VariablesList.Var_Brands;
            // Matched by ID. For example, if the returned ID 7 is already at index 2, that entry
            // is replaced; if no entry has ID 7, the brand is added at the end.
            int index = brands.FindIndex(x => x.ID == saved.ID);
            if (index < 0)
                brands.Add(saved);
            else
                brands[index] = saved;
            // Set only after a successful save, so the host gets the brand as the server returned
            // it.
            ExpectedData = saved;
            await Toast.Show(MultiLanguage.Translate(itemData.IsEdit ? "Dialog.UpdateSuccess" : "Dialog.AddedSuccess"));
            return true;
        }

        public Task<bool> OnAcceptButton()
        {
            return DoSave();
        }

        public Task<bool> OnMiddleButton()
        {
            return Task.FromResult(true);
        }

        public Task<bool> OnCancelButton()
        {
            return Task.FromResult(true);
        }
    }
}
