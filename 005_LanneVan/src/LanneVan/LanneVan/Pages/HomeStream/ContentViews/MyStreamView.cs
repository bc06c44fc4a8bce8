using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.HomeStream.ContentViews
{
    public class MyStreamView : ListModelView<StreamModel>
    {
        public int AccountID { get; set; }

        public int ViewerID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetAccountStream(new GetAccountStreamRequestArgs { AccountID = AccountID, ViewerAccountID = ViewerID, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StreamModel> Read(JToken data)
        {
            return ReadPage(data, "Stream");
        }
    }
}
