/*
 * Shows a searchable list of products in a dialog and returns the row the user picks. OnAppearing
 * fetches the products. Filter narrows them by a case-insensitive name substring on every
 * keystroke. Tapping a row stores it in ExpectedData, and accept is refused until a row has been
 * picked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
    public class AdminView_ProductPicker : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        readonly SearchBar txtSearch = new SearchBar { StyleId = "txtProductSearch" };
        readonly ListView lstProducts = new ListView { StyleId = "lstProducts" };
        /// <summary>
        /// Starts as an empty list, so Filter works before the fetch finishes or if the fetch
        /// fails.
        /// </summary>
        List<ProductModel> products = new List<ProductModel>();

        public AdminView_ProductPicker()
        {
            txtSearch.Placeholder = MultiLanguage.Translate("Label.Search");
            txtSearch.TextChanged += (s, e) => Filter();
            lstProducts.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, "Name");
                return cell;
            });
            // The selected row is the dialog's result. It stays set even if a later filter hides
            // that row.
            lstProducts.ItemSelected += (s, e) => ExpectedData = e.SelectedItem;
            Content = new StackLayout { Children = { txtSearch, lstProducts } };
        }

        public object ExpectedData { get; set; }

        public async Task OnAppearing()
        {
            var res = await App.RestBridge.GetProducts();
            if (res.Success && res.ExpectedObject != null)
                products = JToken.FromObject(res.ExpectedObject).ToObject<List<ProductModel>>();
            Filter();
        }

        void Filter()
        {
            // Null or blank search text shows every product. Otherwise "CAB " becomes "cab", which
            // matches "Cable".
            string text = txtSearch.Text?.Trim().ToLowerInvariant();
            // A product with a null name is treated as "", so it appears only when the search is
            // empty.
            lstProducts.ItemsSource = products.Where(x => string.IsNullOrEmpty(text) || (x.Name ?? "").ToLowerInvariant().Contains(text)).ToList();
        }

        public Task<bool> DoSave() => OnAcceptButton();

        public async Task<bool> OnAcceptButton()
        {
            if (ExpectedData == null)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return false;
            }
            return true;
        }

        public Task<bool> OnMiddleButton() => Task.FromResult(true);

        public Task<bool> OnCancelButton() => Task.FromResult(true);
    }
}
