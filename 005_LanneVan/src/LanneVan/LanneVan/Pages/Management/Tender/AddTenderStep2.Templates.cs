/*
 * Row templates for the tender product lists in step two. The base template shows a product's
 * OrderName and ItemCount side by side. The selected-product template adds a numeric box bound to
 * ItemCount and a Remove button wired to the page. The load-more template shows only a label. The
 * empty subclasses reuse the base layout under separate types.
 */
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2
    {
        class ProductTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// Must be set before a selected-product row is built, because its handlers are
            /// attached to this page.
            /// </summary>
            internal AddTenderStep2 root;

            internal virtual object LoadDataTemplate()
            {
                var name = new Label();
                name.SetBinding(Label.TextProperty, "OrderName");
                var count = new Label();
                count.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "{0}"));
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { name, count } };
            }
        }

        sealed class OrderProductTemplate : ProductTemplate { }
        sealed class OrderProductSelectedTemplate : ProductTemplate { }
        sealed class OtherProductTemplate : ProductTemplate { }
        sealed class OtherProductSelectedTemplate : ProductTemplate { }

        sealed class OtherProductsLoadMoreTemplate : ProductTemplate
        {
            internal override object LoadDataTemplate() => new Label { Text = MultiLanguage.Translate("Load more") };
        }

        class SelectedTenderProductTemplate : ProductTemplate
        {
            internal override object LoadDataTemplate()
            {
                // Relies on the base layout being a StackLayout, so the extra controls are added
                // after the name and count labels.
                var layout = (StackLayout)base.LoadDataTemplate();
                var count = new LanneVan.CustomControls.ExtendedSfNumericTextBox();
                count.SetBinding(SfNumericTextBox.ValueProperty, "ItemCount");
                // Besides the binding, every value change also reaches the page through
                // txtCount_ValueChanged.
                count.ValueChanged += root.txtCount_ValueChanged;
                var delete = new Forms9Patch.Button { Text = MultiLanguage.Translate("Remove") };
                delete.Clicked += root.btnDeleteItemFromList;
                layout.Children.Add(count);
                layout.Children.Add(delete);
                return layout;
            }
        }

        sealed class SelectedTenderProductSelectedTemplate : SelectedTenderProductTemplate { }
    }
}
