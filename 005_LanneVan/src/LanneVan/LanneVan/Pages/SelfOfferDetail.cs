/*
 * Read-only page for a supplier offer: one caption and value label per field, then one image per
 * offer image, all inside a scroll view.
 */
using System.IO;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Pages
{
    public class SelfOfferDetail : ContentPage
    {
        public SelfOfferDetail(SupplierSOProductsModel offer)
        {
            Title = offer.Name;
            var layout = new StackLayout { Padding = 10 };
            void Add(string name, string caption, object value) =>
                layout.Children.Add(new Label { StyleId = name, Text = caption + ": " + value });
            Add("lblSupplier", "Supplier", offer.SupplierName);
            Add("lblPartType", "Product Type", offer.PartType);
            Add("lblBrand", "Brand", offer.Brand);
            Add("lblName", "Name", offer.Name);
            // A null price shows blank; otherwise it uses two decimals in the current culture,
            // e.g. 1234.5 becomes "1,234.50" under en-US.
            Add("lblPrice", "Price", offer.Price?.ToString("N2"));
            Add("lblCanProvideMany", "Can provide more than 1000", offer.CanProvideMany ? "Yes" : "No");
            Add("lblDate", "Date", offer.CreatedDate.ToString("d"));
            Add("lblDescription", "Description", offer.Description);
            // A null image list adds no images.
            foreach (var image in offer.SpoImages ?? new System.Collections.Generic.List<SupplierSOPImagesModel>())
            {
                var bytes = image.ImageBytes;
                // Bytes win over ImagePath. The factory makes a new MemoryStream each time the
                // source is loaded, since a read stream is used up.
                layout.Children.Add(bytes != null ? new Image { Source = ImageSource.FromStream(() => new MemoryStream(bytes)), HeightRequest = 200 }
                    : new Image { Source = image.ImagePath, HeightRequest = 200 });
            }
            Content = new ScrollView { Content = layout };
        }
    }
}
