/*
 * Builds the item templates for the new-product page's quality-type and color lists. Each template
 * creates a fixed-height button that shows an item's Name, carries its ID and sends clicks to a
 * page handler. Its normal and selected styles are looked up by key, page first and then
 * application.
 */
using LanneVan.CustomControls;
using LanneVan.DataManagement;

using Syncfusion.ListView.XForms;

using Xam.Plugin.TabView;


using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;

namespace LanneVan.Pages.Management.Products
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewProductPage : ContentPage
    {
        private DataTemplate CreateQualityTypeTemplate()
        {
            // The factory runs for each item view the list creates, so every button gets its own
            // Clicked subscription.
            return new DataTemplate(() =>
            {
                ExtendedButton button = new ExtendedButton();
                button.Clicked += btnQualityTypeClick;
                // The bound ID travels as CommandParameter, which lets one shared handler tell
                // which item was pressed.
                button.SetBinding(Button.CommandParameterProperty, "ID");
                button.HeightRequest = 60;
                button.NormalStyle = FindStyle("not_selected");
                button.SelectedStyle = FindStyle("selected");
                button.Style = FindStyle("not_selected");
                button.SetBinding(Button.TextProperty, "Name");
                return button;
            });
        }

        private DataTemplate CreateColorTemplate()
        {
            return new DataTemplate(() =>
            {
                ExtendedButton extendedButton = new ExtendedButton();
                extendedButton.Clicked += btnColorClicked;
                extendedButton.SetBinding(Button.CommandParameterProperty, "ID");
                extendedButton.HeightRequest = 60;
                extendedButton.NormalStyle = FindStyle("not_selected");
                extendedButton.SelectedStyle = FindStyle("selected");
                // Style is set too, so the button looks unselected before any click.
                extendedButton.Style = FindStyle("not_selected");
                extendedButton.SetBinding(Button.TextProperty, "Name");
                return extendedButton;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win; otherwise the application dictionary's indexer is used, which
            // throws on a missing key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
