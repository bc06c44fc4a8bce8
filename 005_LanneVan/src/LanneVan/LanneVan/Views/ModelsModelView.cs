/*
 * Lists models by picking Var_Models out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class ModelsModelView : VariablesListModelView<ModelModel>
    {
        public ModelsModelView(bool includecustom = false) : base(x => x.Var_Models)
        {
        }
    }
}
