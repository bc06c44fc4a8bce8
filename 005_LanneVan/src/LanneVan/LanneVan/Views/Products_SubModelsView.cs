/*
 * Lists submodels by picking Var_Submodels out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class Products_SubModelsView : VariablesListModelView<SubModelModel>
    {
        public Products_SubModelsView(bool includecustom = false) : base(x => x.Var_Submodels)
        {
        }
    }
}
