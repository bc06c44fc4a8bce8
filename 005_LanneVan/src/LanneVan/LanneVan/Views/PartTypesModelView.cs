/*
 * Lists part types by picking Var_Parttypes out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class PartTypesModelView : VariablesListModelView<PartTypeModel>
    {
        public PartTypesModelView(bool includecustom = false) : base(x => x.Var_Parttypes)
        {
        }
    }
}
