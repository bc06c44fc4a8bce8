/*
 * Builds a card view for one tender item: a rounded, shadowless frame around a two-column,
 * three-row grid of labels. Each label gets its text from a binding to a property of whatever
 * object becomes the view's binding context: Code, CreateDate, OrderTotalQty, OrderTotalAmount and
 * Status. The view holds no data of its own, so the same layout can show any item that has those
 * properties.
 */
using Syncfusion.SfPullToRefresh.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender {
    public partial class TenderDetails : ContentPage {

        /// <summary>
        /// Returns a new view on every call, so each item gets its own controls and none are
        /// shared.
        /// </summary>
        private static View CreateTenderItemView() {
            var grid = new Grid();
            // Both columns are one star wide, so each takes half the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Three one-star rows split the height into equal thirds.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var codeLabel = new Label {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
            Grid.SetRow(codeLabel, 0);
            // The code spans rows 0–1 and the date spans rows 1–2, so with centered text the two
            // sit one row apart in the left column.
            Grid.SetRowSpan(codeLabel, 2);
            Grid.SetColumn(codeLabel, 0);
            grid.Children.Add(codeLabel);

            var createDateLabel = new Label {
                FontSize = 19,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            createDateLabel.SetBinding(Label.TextProperty, new Binding("CreateDate"));
            Grid.SetRow(createDateLabel, 1);
            Grid.SetRowSpan(createDateLabel, 2);
            Grid.SetColumn(createDateLabel, 0);
            grid.Children.Add(createDateLabel);

            var quantityLabel = new Label {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Format "0" rounds to a whole number, so 12.6 shows as "Pieces: 13".
            quantityLabel.SetBinding(Label.TextProperty, new Binding("OrderTotalQty", stringFormat: "Pieces: {0:0}"));
            Grid.SetRow(quantityLabel, 0);
            Grid.SetColumn(quantityLabel, 1);
            grid.Children.Add(quantityLabel);

            var amountLabel = new Label {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "c" format uses the current culture's currency symbol and decimals.
            amountLabel.SetBinding(Label.TextProperty, new Binding("OrderTotalAmount", stringFormat: "Price: {0:c}"));
            Grid.SetRow(amountLabel, 1);
            Grid.SetColumn(amountLabel, 1);
            grid.Children.Add(amountLabel);

            // The status sits alone in the bottom right cell and is drawn in red.
            var statusLabel = new Label {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#D32F2F"),
                VerticalTextAlignment = TextAlignment.Center
            };
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
            Grid.SetRow(statusLabel, 2);
            Grid.SetColumn(statusLabel, 1);
            grid.Children.Add(statusLabel);

            // Padding is 5 on the left and right and 2 on the top and bottom.
            return new Frame {
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
        }
  }
}
