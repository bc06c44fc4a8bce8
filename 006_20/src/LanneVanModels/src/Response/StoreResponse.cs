/*
 * Response types built on BaseApiResponse that return either a list of stores or one store details
 * model.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class GetStoreListResponse :BaseApiResponse
    {
        public List<StoreModel> Stores { get; set; }
    }

    public class GetStoreDetailsResponse : BaseApiResponse
    {
        public StoreModel Store { get; set; }
    }
}
