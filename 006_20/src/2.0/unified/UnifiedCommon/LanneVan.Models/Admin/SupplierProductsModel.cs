/*
 * Records, for one supplier and product, quality levels for separate parts such as picture, LCD
 * life, flat cable, backlight, touch, frame and glass, plus D3TouchQualityLevel, a TypeID and a
 * TotalQuality. Every member except ID is nullable, so any of them, including IsDeleted, may be
 * left unset.
 */
namespace LanneVan.Models
{
    public class SupplierProductsModel
    {
        public int ID { get; set; }
        public int? SupplierID { get; set; }
        public int? ProductID { get; set; }
        public int? PictureQualityLevel { get; set; }
        public int? LCDLifeQualityLevel { get; set; }
        public int? FlatCableQualityLevel { get; set; }
        public int? BackLightLevel { get; set; }
        public int? TouchQualityLevel { get; set; }
        public int? FrameQualityLevel { get; set; }
        public int? GlassQualityLevel { get; set; }
        public int? D3TouchQualityLevel { get; set; }
        // Back cover için
        public int? TypeID { get; set; } // Class-A.B.C
        public int? TotalQuality { get; set; }// Toplam puani
        public bool? IsDeleted { get; set; }
    }
}
