/*
 * Builds a three-field form for creating or editing a currency and saves it through the app's REST
 * bridge when the dialog is accepted. A null model means a new currency. A model that is passed in
 * prefills the fields and supplies the ID and CultureInfo that are sent back. DoSave validates the
 * fields, sends one add-or-edit request, and on success stores the server's returned currency in
 * ExpectedData.
 */
using System.Globalization;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
    public class AdminView_CurrencyEdit : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        /// <summary>
        /// Null means create mode. This field decides IsEdit, and whether ID 0 or the existing ID
        /// is sent.
        /// </summary>
        readonly CurrencyModel itemData;
        readonly ExtendedEntry txtName, txtCode, txtRate;

        public AdminView_CurrencyEdit() : this(null)
        {
        }

        public AdminView_CurrencyEdit(CurrencyModel ItemData)
        {
            itemData = ItemData;
            txtName = new ExtendedEntry { StyleId = "txtName", Placeholder = MultiLanguage.Translate("Label.Name"), Text = ItemData?.Name };
            txtCode = new ExtendedEntry { StyleId = "txtCode", Placeholder = MultiLanguage.Translate("Label.Code"), Text = ItemData?.Code };
            // The rate is written with the invariant culture so that DoSave parses it back the
            // same way. For example, 1.25 shows as "1.25" whatever the device locale.
            txtRate = new ExtendedEntry { StyleId = "txtRate", Placeholder = MultiLanguage.Translate("Label.Rate"), Keyboard = Keyboard.Numeric, Text = ItemData?.Rate?.ToString(CultureInfo.InvariantCulture) };
            Content = new StackLayout { Children = { txtName, txtCode, txtRate } };
        }

        public object ExpectedData { get; set; }

        public Task OnAppearing() => Task.CompletedTask;

        public async Task<bool> DoSave()
        {
            // The rate must parse with the invariant culture ('.' as the decimal point) and be
            // strictly positive, so "0", "-2" or an empty field fail validation.
            bool rateValid = decimal.TryParse(txtRate.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal rate) && rate > 0;
            if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtCode.Text) || !rateValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return false;
            }

            // Name and code are trimmed before sending, so " EUR " is saved as "EUR".
            var request = new AddOrEditCurrencyRequestArgs
            {
                IsEdit = itemData != null,
                Currency = new CurrencyModel { ID = itemData?.ID ?? 0, Name = txtName.Text.Trim(), Code = txtCode.Text.Trim(), CultureInfo = itemData?.CultureInfo, Rate = rate }
            };
            var resp = await App.RestBridge.AddOrEditCurrency(request);
            if (!resp.Success)
            {
                await Toast.Show(MultiLanguage.Translate(resp.StatusDesc));
                return false;
            }
            // ExpectedObject is cast to JToken and then deserialized, so the response must carry a
            // JSON object shaped like CurrencyModel.
            ExpectedData = ((JToken)resp.ExpectedObject).ToObject<CurrencyModel>();
            await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
            return true;
        }

        /// <summary>
        /// Accepting runs the full validation and save. It returns false when a field is invalid or
        /// the server rejects the request.
        /// </summary>
        public Task<bool> OnAcceptButton() => DoSave();

        public Task<bool> OnMiddleButton() => Task.FromResult(true);

        public Task<bool> OnCancelButton() => Task.FromResult(true);
    }
}
