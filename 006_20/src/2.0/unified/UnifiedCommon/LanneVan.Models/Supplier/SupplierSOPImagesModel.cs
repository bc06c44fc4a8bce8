/*
 * One image linked by OfferedProductID to an offered supplier product. It holds the image path,
 * the thumbnail path and a byte array for the image content.
 */
namespace LanneVan.Models
{
    public class SupplierSOPImagesModel
    {
        public int ID { get; set; }
        public int OfferedProductID { get; set; }
        public string ImagePath { get; set; }
        public string ThumbPath { get; set; } // SOP ürünlerinin bazırı tarafından atanan fotoğraflar
        public byte[] ImageBytes { get; set; }
    }
}
