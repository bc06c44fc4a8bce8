/*
 * Nested template classes that build StockAddItems list cells in code. Each TileTemplate subclass
 * gets a non-toggling StateButton bound to the item's Name, with the item's ID as command
 * parameter, and its Clicked forwards to the matching handler on root. BarcodeTemplate builds a
 * row with the barcode text and a Delete button that carries the item's ID.
 */
using System;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItems
    {
        abstract class TileTemplate
        {
            /// <summary>
            /// Must be set before a click arrives, since every Clicked override calls through it.
            /// </summary>
            public StockAddItems root;

            protected abstract void Clicked(object sender, EventArgs e);

            public object LoadDataTemplate()
            {
                var button = new Forms9Patch.StateButton { ToggleBehavior = false };
                button.SetBinding(Forms9Patch.Button.TextProperty, "Name");
                // Binding ID to CommandParameter lets the handler on root tell from the sender
                // which item was tapped.
                button.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                // Each LoadDataTemplate call makes a new button, so each cell gets its own
                // subscription.
                button.Clicked += Clicked;
                return button;
            }
        }

        class PartTypeTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnPartTypeClick(s, e); }
        class BrandTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnBrandsClick(s, e); }
        class ModelTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnModelsClick(s, e); }
        class SubModelTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnSubModelsClick(s, e); }
        class QualityTypeTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnQualityTypeClick(s, e); }
        class BarcodeTemplate
        {
            public StockAddItems root;

            public object LoadDataTemplate()
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "Barcode");
                var delete = new Forms9Patch.Button { Text = "Delete" };
                delete.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                // root is read here, when the template is built, so it must be assigned before
                // LoadDataTemplate runs or this throws.
                delete.Clicked += root.btnItemDelete_Click;
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label, delete } };
            }
        }

        class ColorTemplate : TileTemplate { protected override void Clicked(object s, EventArgs e) => root.btnColorClicked(s, e); }
    }
}
