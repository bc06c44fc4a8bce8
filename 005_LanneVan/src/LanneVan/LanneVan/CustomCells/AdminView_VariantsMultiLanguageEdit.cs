/*
 * View showing a single label bound to the binding context's Path property.
 */
using Xamarin.Forms;

namespace LanneVan.CustomCells
{
    public class AdminView_VariantsMultiLanguageEdit : ContentView
    {
        public AdminView_VariantsMultiLanguageEdit()
        {
            var path = new Label();
            path.SetBinding(Label.TextProperty, "Path");
            Content = path;
        }
    }
}
