/*
 * Builds, in code, one card for a customer's order history list: a two-row grid inside a padded,
 * rounded frame whose labels show the transaction code, order status, modified date and customer
 * name. All four values come from bindings, so they resolve against whatever BindingContext the
 * returned view is given. The frame's background follows a dynamic theme resource.
 */
using LanneVan.CustomControls;
using LanneVan.ViewModels.Management;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : Xamarin.Forms.ContentPage
    {
        private static View CreateOrderHistoryItem()
        {
            // Both rows have a fixed height of 30, and the two equal star columns are spanned by
            // every label, so horizontal alignment alone decides which side each label sits on.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 30 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var transactionCodeLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            transactionCodeLabel.SetBinding(Label.TextProperty, "TransactionCode");
            Grid.SetRow(transactionCodeLabel, 0);
            Grid.SetColumnSpan(transactionCodeLabel, 2);
            grid.Children.Add(transactionCodeLabel);

            // This shares row 0 with the transaction code. Start versus End alignment keeps the
            // code on the left and the status on the right.
            var orderStatusLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#D32F2F"),
                VerticalTextAlignment = TextAlignment.Center
            };
            orderStatusLabel.SetBinding(Label.TextProperty, "OrderStatus");
            Grid.SetRow(orderStatusLabel, 0);
            Grid.SetColumnSpan(orderStatusLabel, 2);
            grid.Children.Add(orderStatusLabel);

            // The date sits on the right of row 1, opposite the left-aligned customer label.
            var modifiedDateLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            modifiedDateLabel.SetBinding(Label.TextProperty, "ModifiedDate");
            Grid.SetRow(modifiedDateLabel, 1);
            Grid.SetColumnSpan(modifiedDateLabel, 2);
            grid.Children.Add(modifiedDateLabel);

            var customerLabel = new MultiLabel
            {
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start
            };
            // The "By" prefix is resolved once, when the card is built, and stored as a plain
            // string. Unlike Value2, it is not bound and does not change afterwards.
            customerLabel.Value1 = (string)((IMarkupExtension)new MLExtension { Text = "By" }).ProvideValue(null);
            // The format adds a leading space, so a CustomerName of "ABC" becomes " ABC" and reads
            // as "By ABC" after the prefix.
            customerLabel.SetBinding(MultiLabel.Value2Property, new Binding("CustomerName", stringFormat: " {0}"));
            Grid.SetRow(customerLabel, 1);
            Grid.SetColumnSpan(customerLabel, 2);
            grid.Children.Add(customerLabel);

            var frame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
            // A dynamic resource, unlike a one-time lookup, updates the background whenever that
            // resource key is replaced at runtime.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

            return frame;
        }
    }
}
