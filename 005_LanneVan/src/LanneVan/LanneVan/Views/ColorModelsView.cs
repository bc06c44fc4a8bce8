/*
 * Lists colours by picking Var_Colors out of the cached variables.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class ColorModelsView : VariablesListModelView<ColorModel>
    {
        public ColorModelsView(bool includecustom = false) : base(x => x.Var_Colors)
        {
        }
    }
}
