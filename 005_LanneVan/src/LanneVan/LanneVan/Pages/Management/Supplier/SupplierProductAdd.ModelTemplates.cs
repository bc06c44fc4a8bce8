/*
 * Builds the item templates for the brand, model and sub-model lists of the supplier product page.
 * Each item is a toggling state button whose text and command parameter are bound to the item's
 * Name and ID. All three templates share one button factory and differ only in which click handler
 * is attached. Cancel moves the product tab view back to its first tab, then runs the back-button
 * handling.
 */
using System;
using Xamarin.Forms;
using LanneVan.Models;
using Forms9Patch;
using Syncfusion.XForms.TabView;

namespace LanneVan.Pages.Management.Supplier
{
    public partial class SupplierProductAdd : MMContentPage
    {
        #region Templates
        Xamarin.Forms.DataTemplate CreateBrandsItemTemplate()
        {
            // The factory runs for each item the template builds, so every brand row gets its own
            // button with the brand click handler attached.
            return new Xamarin.Forms.DataTemplate(() => CreateItemButton(btnBrandsClick));
        }

        Xamarin.Forms.DataTemplate CreateModelsItemTemplate()
        {
            return new Xamarin.Forms.DataTemplate(() => CreateItemButton(btnModelsClick));
        }

        Xamarin.Forms.DataTemplate CreateSubModelsItemTemplate()
        {
            return new Xamarin.Forms.DataTemplate(() => CreateItemButton(btnSubModelsClick));
        }

        /// <summary>
        /// ToggleBehavior makes a tap switch the button between DefaultState and SelectedState, so
        /// a selected row shows the dark blue background with light text.
        /// </summary>
        Forms9Patch.StateButton CreateItemButton(EventHandler clicked)
        {
            var button = new Forms9Patch.StateButton
            {
                HeightRequest = 55,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                IsVisible = true,
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                ToggleBehavior = true,
                TrailingImage = true,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Orientation = Xamarin.Forms.StackOrientation.Vertical,
                    Spacing = 15,
                    TextColor = Xamarin.Forms.Color.FromHex("#336699")
                },
                SelectedState = new Forms9Patch.ButtonState
                {
                    BackgroundColor = Xamarin.Forms.Color.FromHex("#0D47A1"),
                    FontFamily = "Regular",
                    FontSize = 20,
                    HasTightSpacing = true,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Orientation = Xamarin.Forms.StackOrientation.Vertical,
                    Spacing = 15,
                    TextColor = Xamarin.Forms.Color.FromHex("#FAFAFA")
                }
            };
            button.SetValue(Forms9Patch.Button.AlignmentProperty, Xamarin.Forms.TextAlignment.Start);
            button.Clicked += clicked;
            // The binding resolves against the row's BindingContext, so the click handler can read
            // the item's ID from the sender's CommandParameter.
            button.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
            button.SetBinding(Forms9Patch.StateButton.TextProperty, "Name");
            return button;
        }
        #endregion

        #region Methods
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            // The tab index is reset before the back handling runs, so that handling sees the
            // first tab selected.
            tvProducts.SelectedIndex = 0;
            OnBackButtonPressed();
        }

        #endregion
    }

}
