/*
 * Category list read from the Var_Categories part of the variables model through the base class
 * selector.
 */
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminCategoryListModelView : VariablesListModelView<CategoriesModel>
    {
        public AdminCategoryListModelView(bool includecustom = false) : base(x => x.Var_Categories)
        {
        }
    }
}
