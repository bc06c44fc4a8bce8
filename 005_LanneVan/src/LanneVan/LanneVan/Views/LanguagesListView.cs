/*
 * Lists the available languages with one server call that takes no arguments.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class LanguagesListView : ListModelView<LanguagesModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetLanguages();
        }
    }
}
