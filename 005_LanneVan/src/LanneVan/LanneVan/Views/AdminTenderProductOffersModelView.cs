/*
 * Lists the offers made for one product within one tender. Fetch builds its request from the
 * TenderID and ProductID set on the view at the moment it runs.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminTenderProductOffersModelView : ListModelView<InvestingProductOfferModel>
    {
        public AdminTenderProductOffersModelView(bool editable)
        {
        }

        public int TenderID { get; set; }

        public int ProductID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProductOffers(new GetTenderProductOffersRequestArgs { TenderID = TenderID, InvestingProductID = ProductID });
        }
    }
}
