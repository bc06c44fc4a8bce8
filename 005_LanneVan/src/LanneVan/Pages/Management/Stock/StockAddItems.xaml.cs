/*
 * Builds the item templates for the stock page's product lists and handles its back button. Each
 * template factory creates a selectable Forms9Patch button that shows an item's Name, carries its
 * ID, and calls the click handler given to it. The three templates differ only in that handler.
 */
using System;
using Xamarin.Forms;
#pragma warning disable IDE0067

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItems : ContentPage
    {
        #region Eventos

        private async void btnBackClick(object sender, EventArgs e)
        {
            // The selection is reset before OnBackButtonPressed runs, so back handling already
            // sees index 0.
            tvProducts.SelectedIndex = 0;
            OnBackButtonPressed();
        }

        #endregion

        #region Plantillas

        private DataTemplate createPartTypeTemplate()
        {
            // DataTemplate calls this factory for each item it renders, so every row gets its own
            // button, and all of those buttons share the one handler.
            return new DataTemplate(() => generateTemplateButton(btnPartTypeClick));
        }

        private DataTemplate createBrandTemplate()
        {
            return new DataTemplate(() => generateTemplateButton(btnBrandsClick));
        }

        private DataTemplate createModelTemplate()
        {
            return new DataTemplate(() => generateTemplateButton(btnModelsClick));
        }

        /// <summary>
        /// With ToggleBehavior on, a click switches the button between the DefaultState look and
        /// the dark-blue SelectedState look.
        /// </summary>
        private Forms9Patch.StateButton generateTemplateButton(EventHandler clicked)
        {
            var _button = new Forms9Patch.StateButton
            {
                Alignment = TextAlignment.Start,
                AutoFit = Forms9Patch.AutoFit.Width,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Orientation = StackOrientation.Horizontal,
                ToggleBehavior = true,
                TrailingImage = false,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    TextColor = Color.FromHex("#336699")
                },
                SelectedState = new Forms9Patch.ButtonState
                {
                    BackgroundColor = Color.FromHex("#0D47A1"),
                    FontFamily = "Regular",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    TextColor = Color.FromHex("#FAFAFA")
                }
            };

            _button.Clicked += clicked;
            // Both bindings resolve against each item's binding context, so a handler can read the
            // clicked item's ID from the sender's CommandParameter.
            _button.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
            _button.SetBinding(Forms9Patch.Button.TextProperty, "Name");

            return _button;
        }

        #endregion
    }
}
