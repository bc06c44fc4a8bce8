/*
 * Holds three simple code-built item views with labels bound to the binding context: an order row,
 * a cart line and an employee entry.
 */
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    /// <summary>
    /// Shows the transaction code, order status and creation date of an order item.
    /// </summary>
    public class ordersItemTemplate : ContentView
    {
        public ordersItemTemplate()
        {
            var code = new Tellenex.Xam.Controls.Label { FontSize = 16 };
            code.SetBinding(Label.TextProperty, "TransactionCode");
            var status = new Tellenex.Xam.Controls.Label { FontSize = 14 };
            status.SetBinding(Label.TextProperty, "OrderStatus");
            var date = new Tellenex.Xam.Controls.Label { FontSize = 12 };
            // "{0:d}" prints the short date only, in the current culture.
            date.SetBinding(Label.TextProperty, new Binding("Created", stringFormat: "{0:d}"));
            Content = new StackLayout { Padding = 5, Children = { code, status, date } };
        }
    }

    /// <summary>
    /// Shows a cart line's name and quantity.
    /// </summary>
    public class CartItemTemplate : ContentView
    {
        public CartItemTemplate()
        {
            var name = new Tellenex.Xam.Controls.Label { FontSize = 16 };
            name.SetBinding(Label.TextProperty, "Name");
            var quantity = new Tellenex.Xam.Controls.Label { FontSize = 14 };
            // Example: a quantity of 3 shows as "x 3".
            quantity.SetBinding(Label.TextProperty, new Binding("Quantity", stringFormat: "x {0}"));
            Content = new StackLayout { Padding = 5, Children = { name, quantity } };
        }
    }

    /// <summary>
    /// Unlike the other two views, this one is itself a StackLayout with no padding, so it adds its
    /// two labels straight to its own children.
    /// </summary>
    public class ResellerEmployeeView : StackLayout
    {
        public ResellerEmployeeView()
        {
            var name = new Tellenex.Xam.Controls.Label { FontSize = 18 };
            name.SetBinding(Label.TextProperty, "GoodName");
            var job = new Tellenex.Xam.Controls.Label { FontSize = 14 };
            job.SetBinding(Label.TextProperty, "JobTitle");
            Children.Add(name);
            Children.Add(job);
        }
    }
}
