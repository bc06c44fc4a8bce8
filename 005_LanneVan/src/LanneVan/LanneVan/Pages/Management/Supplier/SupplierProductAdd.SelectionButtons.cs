/*
 * Builds the item templates for the part-type, product-type and color lists on the supplier
 * product form. Each template produces a toggle button that is bound to its item's ID and Name and
 * wired to that list's click handler. Its default and selected looks come from a shared state
 * builder.
 */
using LanneVan.Models;
using LanneVan.Views;
using System;
using Xamarin.Forms;


namespace LanneVan.Pages.Management.Supplier
{
    public partial class SupplierProductAdd : MMContentPage
    {
        /// <summary>
        /// The property is expression-bodied, so every read returns a new DataTemplate, and each
        /// template creates a fresh button for each item.
        /// </summary>
        private DataTemplate PartTypeItemTemplate => new DataTemplate(() => CreateSelectionButton(btnPartTypeClick));

        private DataTemplate ProductTypeItemTemplate => new DataTemplate(() => CreateSelectionButton(btnProductTypeClick));

        private DataTemplate ColorItemTemplate => new DataTemplate(() => CreateSelectionButton(btnColorClicked));

        /// <summary>
        /// ToggleBehavior makes a click flip the button between DefaultState and SelectedState.
        /// </summary>
        private Forms9Patch.StateButton CreateSelectionButton(EventHandler clicked)
        {
            var button = new Forms9Patch.StateButton
            {
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Orientation = StackOrientation.Horizontal,
                ToggleBehavior = true,
                TrailingImage = true,
                DefaultState = CreateButtonState(Color.FromHex("#336699"), null),
                SelectedState = CreateButtonState(Color.FromHex("#FAFAFA"), Color.FromHex("#0D47A1"))
            };
            button.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Start);
            // Both bindings resolve against the item's binding context, so items need ID and Name
            // properties; the ID travels as the command parameter.
            button.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
            button.SetBinding(Forms9Patch.StateButton.TextProperty, "Name");
            button.Clicked += clicked;
            return button;
        }

        private static Forms9Patch.ButtonState CreateButtonState(Color textColor, Color? backgroundColor)
        {
            var state = new Forms9Patch.ButtonState();
            // When the background is null, as for the default state, the state sets no background
            // color at all.
            if (backgroundColor.HasValue)
                state.SetValue(Forms9Patch.ButtonState.BackgroundColorProperty, backgroundColor.Value);
            state.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
            state.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20d);
            state.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
            state.SetValue(Forms9Patch.ButtonState.HorizontalTextAlignmentProperty, TextAlignment.Center);
            state.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
            state.SetValue(Forms9Patch.ButtonState.SpacingProperty, 15d);
            state.SetValue(Forms9Patch.ButtonState.TextColorProperty, textColor);
            return state;
        }
    }
}
