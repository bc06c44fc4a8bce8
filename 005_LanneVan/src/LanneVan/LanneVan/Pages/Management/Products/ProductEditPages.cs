/*
 * Provides a set of pages that each edit one aspect of a product and share one save flow. The
 * abstract base builds the title, a product name label, a field stack and a save button.
 * Subclasses add entries through AddEntry and implement Send. Save calls Send: null means the
 * input is missing or invalid, a failed response shows its status, and success shows a toast,
 * broadcasts a copy of the product on "admin_prod_update" and closes the page. Subclasses change
 * the shared ProductData only after the server succeeds, so the broadcast copy shows the saved
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Products
{
    public abstract class ProductEditPage : ContentPage
    {
        /// <summary>
        /// The product instance passed in by the caller. Subclasses change it in place after a
        /// successful request.
        /// </summary>
        protected readonly ProductModel ProductData;
        protected readonly StackLayout Fields = new StackLayout { Padding = 10 };

        protected ProductEditPage(ProductModel productData, string title)
        {
            ProductData = productData;
            Title = MultiLanguage.Translate(title);
            var save = new Xamarin.Forms.Button { Text = MultiLanguage.Translate("Button.Save") };
            save.Clicked += async (s, e) => await Save();
            // productData must not be null because its name is read here. The fields sit between
            // the name label and the save button.
            Content = new ScrollView { Content = new StackLayout { Children = { new Xamarin.Forms.Label { Text = productData.Name, FontSize = 18 }, Fields, save } } };
        }

        /// <summary>
        /// Entries are appended in the order of the calls, so the order in a subclass constructor
        /// is the order on screen.
        /// </summary>
        protected ExtendedEntry AddEntry(string name, string placeholder, string text, Keyboard keyboard = null)
        {
            var entry = new ExtendedEntry { StyleId = name, Placeholder = MultiLanguage.Translate(placeholder), Text = text, Keyboard = keyboard ?? Keyboard.Default };
            Fields.Children.Add(entry);
            return entry;
        }

        /// <summary>
        /// Contract: return null when the input is invalid and no request was sent. Otherwise
        /// return the server's response.
        /// </summary>
        protected abstract Task<RestResponseModel> Send();

        async Task Save()
        {
            var res = await Send();
            // A null from Send becomes the generic "fill required field" toast, and the page stays
            // open.
            if (res == null)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return;
            }
            if (!res.Success)
            {
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
            // A JSON round trip gives subscribers a separate copy, so changes they make do not
            // touch ProductData.
            MessagingCenter.Send<Page, ProductModel>(this, "admin_prod_update", Newtonsoft.Json.JsonConvert.DeserializeObject<ProductModel>(Newtonsoft.Json.JsonConvert.SerializeObject(ProductData)));
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returns null when the text does not parse with the invariant culture or is zero or
        /// negative. "12.50" gives 12.50, and "0" or "abc" give null.
        /// </summary>
        protected static decimal? ReadDecimal(string text) =>
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) && value > 0 ? value : (decimal?)null;
    }

    public class ProductPriceEdit : ProductEditPage
    {
        readonly ExtendedEntry txtPrice, txtDiscountPrice;

        public ProductPriceEdit(ProductModel ProductData) : base(ProductData, "Edit Price")
        {
            // Prices are shown with two decimals in the invariant culture, so 12.5 becomes
            // "12.50".
            txtPrice = AddEntry("txtPrice", "Label.Price", ProductData.Price?.ToString("0.00", CultureInfo.InvariantCulture), Keyboard.Numeric);
            txtDiscountPrice = AddEntry("txtDiscountPrice", "Label.DiscountPrice", ProductData.DiscountPrice?.ToString("0.00", CultureInfo.InvariantCulture), Keyboard.Numeric);
        }

        protected override async Task<RestResponseModel> Send()
        {
            decimal? price = ReadDecimal(txtPrice.Text);
            if (price == null)
                return null;
            // The discount is optional: an empty, invalid or non-positive value is sent as 0.
            decimal discount = ReadDecimal(txtDiscountPrice.Text) ?? 0;
            var res = await App.RestBridge.EditProductPrices(new AdminProductsPriceEditArgs { ProductPrices = new List<ProductPriceEditModel> { new ProductPriceEditModel { ProductID = ProductData.ID, Price = price.Value, DiscountedPrice = discount } } });
            if (res.Success)
            {
                ProductData.Price = price;
                // A discount of 0 is stored locally as null, which means there is no discount
                // price.
                ProductData.DiscountPrice = discount > 0 ? discount : (decimal?)null;
            }
            return res;
        }
    }

    public class ProductTagsEdit : ProductEditPage
    {
        readonly ExtendedEntry txtTags;

        public ProductTagsEdit(ProductModel ProductData) : base(ProductData, "Edit Tags")
        {
            // Existing tags are shown as one comma-separated line, and a null tag list shows an
            // empty field.
            txtTags = AddEntry("txtTags", "Label.Tags", string.Join(", ", (ProductData.ProductTags ?? new List<ProductTagsModel>()).Select(x => x.Name)));
        }

        protected override async Task<RestResponseModel> Send()
        {
            // Splits on commas, trims each part and drops empty parts, so "red, ,blue," gives two
            // tags. An empty field sends an empty list.
            var tags = (txtTags.Text ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).Select(x => new ProductTagsModel { ProductID = ProductData.ID, Name = x }).ToList();
            var res = await App.RestBridge.EditProductTags(new AdminProductsTagsEditArgs { ProductID = ProductData.ID, ProductTags = tags });
            if (res.Success)
                ProductData.ProductTags = tags;
            return res;
        }
    }

    public class ProductDetailsEdit : ProductEditPage
    {
        readonly ExtendedEntry txtDimX, txtDimY, txtDimZ, txtNote;

        public ProductDetailsEdit(ProductModel ProductData) : base(ProductData, "Edit Details")
        {
            txtDimX = AddEntry("txtDimX", "Label.Width", null, Keyboard.Numeric);
            txtDimY = AddEntry("txtDimY", "Label.Height", null, Keyboard.Numeric);
            txtDimZ = AddEntry("txtDimZ", "Label.Depth", null, Keyboard.Numeric);
            txtNote = AddEntry("txtNote", "Label.Note", null);
        }

        protected override async Task<RestResponseModel> Send()
        {
            // All three dimensions are required and the note is optional.
            if (string.IsNullOrWhiteSpace(txtDimX.Text) || string.IsNullOrWhiteSpace(txtDimY.Text) || string.IsNullOrWhiteSpace(txtDimZ.Text))
                return null;
            // Dimensions are sent as trimmed text and never parsed as numbers. The note is sent
            // untrimmed.
            var res = await App.RestBridge.AdminEditProductDimensions(new AdminEditProductPackingInfoRequestArgs { PackingInfo = new ProductDimensionsModel { ProductID = ProductData.ID, DimX = txtDimX.Text.Trim(), DimY = txtDimY.Text.Trim(), DimZ = txtDimZ.Text.Trim(), Note = txtNote.Text } });
            if (res.Success)
                ProductData.IsDimensionMissing = false;
            return res;
        }
    }

    public class ProductImagesEdit : ProductEditPage
    {
        readonly ListView lstImages = new ListView { StyleId = "lstImages" };
        /// <summary>
        /// Bytes of the gallery image waiting to be uploaded. They stay null until the user picks
        /// an image.
        /// </summary>
        byte[] upload;

        public ProductImagesEdit(ProductModel ProductData) : base(ProductData, "Edit Images")
        {
            lstImages.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, "BigPath");
                cell.SetBinding(TextCell.DetailProperty, new Binding("IsDefault", stringFormat: "Default: {0}"));
                return cell;
            });
            lstImages.ItemTapped += async (s, e) => await ImageAction((ProductImages)e.Item);
            var add = new Xamarin.Forms.Button { Text = MultiLanguage.Translate("Gallery.Pick"), StyleId = "btnAddImage" };
            // Picking again replaces the earlier choice. Nothing is uploaded until Save.
            add.Clicked += async (s, e) => upload = await GalleryPicker.Show();
            Fields.Children.Add(lstImages);
            Fields.Children.Add(add);
            ShowImages();
        }

        /// <summary>
        /// Images marked as deleted are hidden locally without reloading from the server.
        /// </summary>
        void ShowImages() => lstImages.ItemsSource = (ProductData.Images ?? new List<ProductImages>()).Where(x => !x.IsDeleted).ToList();

        async Task ImageAction(ProductImages image)
        {
            string choice = await DisplayActionSheet(image.BigPath, MultiLanguage.Translate("Button.Cancel"), null, "Set Default", "Delete");
            // Cancel or dismissing the sheet gives some other value, so nothing is sent.
            if (choice != "Set Default" && choice != "Delete")
                return;
            var res = await App.RestBridge.EditOrDeleteProductImage(new EditOrDeleteProductImageArgs { ProductID = ProductData.ID, ImageID = image.ID, IsDelete = choice == "Delete", IsSetDefault = choice == "Set Default" });
            if (!res.Success)
            {
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            if (choice == "Delete")
                image.IsDeleted = true;
            else
                ProductData.Images.ForEach(x => x.IsDefault = x == image);
            ShowImages();
        }

        protected override async Task<RestResponseModel> Send()
        {
            // With no picked image, Save shows the required-field toast and sends nothing.
            if (upload == null || upload.Length == 0)
                return null;
            return await App.RestBridge.EditOrDeleteProductImage(new EditOrDeleteProductImageArgs { ProductID = ProductData.ID, IsUpload = true, ImageBytes = upload });
        }
    }

    public class ProductGroupsEdit : ProductEditPage
    {
        readonly AdminAccountGroupListView groupsView = new AdminAccountGroupListView(false);
        readonly ListView lstGroups = new ListView { StyleId = "lstGroups" };
        /// <summary>
        /// Groups toggled by the user. Only these groups are sent on save.
        /// </summary>
        readonly List<AccountGroupModel> selected = new List<AccountGroupModel>();

        public ProductGroupsEdit(ProductModel ProductData) : base(ProductData, "Change Group Visibility")
        {
            lstGroups.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, "Name");
                return cell;
            });
            lstGroups.ItemsSource = groupsView.Items;
            lstGroups.ItemTapped += (s, e) =>
            {
                var group = (AccountGroupModel)e.Item;
                // Remove returns false when the group is not yet in the list, and then it is
                // added, so each tap toggles membership.
                if (!selected.Remove(group))
                    selected.Add(group);
            };
            Fields.Children.Add(lstGroups);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The group list is refreshed every time the page appears.
            await groupsView.RefreshData();
        }

        protected override Task<RestResponseModel> Send()
        {
            // With no group selected, null is returned, so Save shows the required-field toast
            // instead of sending.
            return selected.Count == 0 ? Task.FromResult<RestResponseModel>(null) : App.RestBridge.AdminEditProductVisibleGroups(new AdminSetProductGroupsArgs { ProductID = ProductData.ID, Groups = selected });
        }
    }
}
