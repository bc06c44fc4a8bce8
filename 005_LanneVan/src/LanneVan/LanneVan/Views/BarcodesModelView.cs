/*
 * Keeps barcodes only in memory; fetching makes no server call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class BarcodesModelView : ListModelView<BarcodesModel>
    {
        public BarcodesModelView(bool isNew)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // Answers with a successful response holding a copy of the current Items, so a refresh
            // reloads the same barcodes.
            return Task.FromResult(new RestResponseModel { Success = true, ExpectedObject = new List<BarcodesModel>(Items) });
        }
    }
}
