/*
 * Reseller list built from one request that returns suppliers and resellers together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class AdminResellerListView : ListModelView<AccountModel>
    {
        public AdminResellerListView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSuppliersAndResellers();
        }

        protected override IEnumerable<AccountModel> Read(JToken data)
        {
            // Read keeps only entries with IsReseller set, so fewer rows may show than the server
            // returned.
            return base.Read(data).Where(x => x.IsReseller);
        }
    }
}
