/*
 * Adds one BarcodesModel, Barcode, to BaseApiResponse's status fields.
 */
namespace LanneVan.Models.Response
{
    public class CheckBarcodeResponse : BaseApiResponse
    {
        public BarcodesModel Barcode { get; set; }
    }
}
