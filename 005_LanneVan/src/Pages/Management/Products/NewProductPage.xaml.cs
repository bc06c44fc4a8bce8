/*
 * Builds two item templates, an invisible placeholder and a tile button bound to an item's ID and
 * Name with style lookup by key, and resets the tab selection to the first tab before back
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.CustomControls;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewProductPage : ContentPage
    {
        #region PageOverrides
        async void goBack()
        {
            // The tab resets to the first one before the base back handling runs.
            this.tvProducts.SelectedTabIndex = 0;
            base.OnBackButtonPressed();
        }
        #endregion

        #region Templates
        DataTemplate createHiddenTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();
                // Each created view gets its own name scope.
                NameScope.SetNameScope(layout, new NameScope());
                layout.IsVisible = false;
                return layout;
            });
        }

        DataTemplate createTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var button = new ExtendedButton();
                NameScope.SetNameScope(button, new NameScope());
                button.Clicked += btnCategoriesClick;
                // The item's ID becomes CommandParameter, so btnCategoriesClick can tell which
                // item was tapped.
                button.SetBinding(Button.CommandParameterProperty, "ID");
                button.HeightRequest = 60;
                button.NormalStyle = findStyle("not_selected");
                button.SelectedStyle = findStyle("selected");
                button.Style = findStyle("not_selected");
                button.SetBinding(Button.TextProperty, "Name");
                return button;
            });
        }

        Style findStyle(string key)
        {
            // Page resources win over application ones; a missing key returns null, and a
            // non-Style value makes the cast throw.
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
                return (Style)value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;
            return null;
        }
        #endregion
    }
}
