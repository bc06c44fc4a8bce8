/*
 * Lists quality types by picking Var_Qualities out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class ProductQualityModelsView : VariablesListModelView<QualityTypeModel>
    {
        public ProductQualityModelsView(bool includecustom = false) : base(x => x.Var_Qualities)
        {
        }
    }
}
