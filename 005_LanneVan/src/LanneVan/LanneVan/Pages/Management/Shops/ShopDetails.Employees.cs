/*
 * Builds the row view for the shop's employee list. Each row has two labels bound to GoodName and
 * JobTitle, and an Edit button whose CommandParameter carries the row's ID.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Shops
{
    public partial class ShopDetails
    {
        sealed class EmployeeItemTemplate
        {
            /// <summary>
            /// Must be set before LoadDataTemplate runs, because each Edit button it creates
            /// subscribes to this page's btnEmployeeEditClick handler.
            /// </summary>
            internal ShopDetails root;

            internal object LoadDataTemplate()
            {
                var name = new Tellenex.Xam.Controls.Label { FontSize = 18 };
                name.SetBinding(Label.TextProperty, "GoodName");
                var job = new Tellenex.Xam.Controls.Label { FontSize = 14 };
                job.SetBinding(Label.TextProperty, "JobTitle");
                var edit = new Forms9Patch.Button { Text = MultiLanguage.Translate("Button.Edit"), HorizontalOptions = LayoutOptions.End };
                edit.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                edit.Clicked += root.btnEmployeeEditClick;
                return new StackLayout { Padding = 5, Children = { name, job, edit } };
            }
        }
    }
}
