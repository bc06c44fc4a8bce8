/*
 * Payloads for supplier management: detail and product lookups by ID, a name existence check,
 * creating or updating a supplier from account data, bulk supplier product creation, the entries
 * built by NewSupplierSPORequestArgs and their listing, assignment checks and product deletion.
 * Each is a plain property bag, so omitted values arrive as 0, false or null.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetSupplierDetailsRequestArgs
    {
        public int SupplierID { get; set; }
    }
    public class SupplierProductsRequest
    {
        public int SupplierID { get; set; }
    }
    public class CheckSupplierExistsRequestArgs
    {
        public string SupplierName { get; set; }
    }
    public class NewSupplierRequest
    {
        public AccountModel SupplierData { get; set; }
        public int SupplierTypeID { get; set; }
    }
    public class SupplierUpdateRequest
    {
        public AccountModel SupplierData { get; set; }
    }
    public class NewSupplierProductRequest
    {
        public int CreatedBy { get; set; }
        public int SupplierAccountID { get; set; }
        public List<NewProductBaseModel> ProductList { get; set; }
    }
    /// <summary>
    /// Price is a decimal that defaults to 0, ImageList is null unless images are sent, and
    /// CanProvideMany defaults to false.
    /// </summary>
    public class NewSupplierSPORequestArgs
    {
        public int SupplierAccountID { get; set; }
        public int ProductTypeID { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public decimal Price { get; set; }
        public string Description { get; set; }
        public bool CanProvideMany { get; set; }
        public List<SupplierSOPImagesModel> ImageList { get; set; }
    }
    public class GetSupplierSOPsRequestArgs
    {
        public bool IsAdmin { get; set; }
        public int SupplierAccountID { get; set; }
    }
    public class IgnoreSSOPRequestArgs
    {
        public int SopID { get; set; }
    }
    /// <summary>
    /// Matches on single brand, model, sub-model, part type and quality IDs plus lists of color and
    /// product IDs; the lists are null, not empty, when omitted.
    /// </summary>
    public class CheckProdAssignRequestArgs
    {
        public int BrandID { get; set; }
        public int ModelID { get; set; }
        public int SubModelID { get; set; }
        public int PartTypeID { get; set; }
        public int QualityID { get; set; }
        public List<int> ColorIDs { get; set; }
        public int SupplierAcountID { get; set; }
        public List<int> ProductIDList { get; set; }
    }
    public class SupplierProductDeleteRequest
    {
        public int SupplierID { get; set; }
        public int SupplierProductID { get; set; }
    }
}
