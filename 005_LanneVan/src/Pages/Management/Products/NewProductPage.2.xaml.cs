/*
 * Builds the selection buttons used as item templates for the model and submodel lists, each bound
 * to its item's ID and Name. Styles are looked up in the page's resources first and then the
 * application's, so a page style overrides an application style with the same key.
 */
using LanneVan.CustomControls;
using LanneVan.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    /// <summary>
    /// Pagina aggiunta prodotto
    /// </summary>
    public partial class NewProductPage : ContentPage
    {
        /// <summary>
        /// Template dei pulsanti dei modelli
        /// </summary>
        private DataTemplate ModelsTemplate => new DataTemplate(() => CreateSelectionButton(btnModelsClick));

        /// <summary>
        /// Template dei pulsanti dei sottomodelli
        /// </summary>
        private DataTemplate SubModelsTemplate => new DataTemplate(() => CreateSelectionButton(btnSubModelsClick));

        private ExtendedButton CreateSelectionButton(EventHandler clicked)
        {
            var button = new ExtendedButton();
            button.Clicked += clicked;
            // The bound item's ID rides on the button as its command parameter, next to the click
            // handler.
            button.SetBinding(Button.CommandParameterProperty, "ID");
            button.HeightRequest = 60d;
            button.NormalStyle = FindStyle("not_selected");
            button.SelectedStyle = FindStyle("selected");
            // Each button starts in the not-selected look.
            button.Style = FindStyle("not_selected");
            button.SetBinding(Button.TextProperty, "Name");
            return button;
        }

        private Style FindStyle(string key)
        {
            object value;
            // A resource under this key that is not a Style comes back as null.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // A key missing from both dictionaries leaves the button unstyled.
            return null;
        }
    }
}
