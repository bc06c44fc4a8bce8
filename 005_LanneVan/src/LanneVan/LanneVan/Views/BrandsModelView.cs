/*
 * Lists brands by picking Var_Brands out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class BrandsModelView : VariablesListModelView<BrandModel>
    {
        public BrandsModelView(bool includecustom = false) : base(x => x.Var_Brands)
        {
        }
    }
}
