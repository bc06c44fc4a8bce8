/*
 * Builds the item template for a Syncfusion list on a stock page: a blue rounded frame wrapping a
 * two-row grid of white labels bound to each item's Code, Supplier and Status. A shared helper
 * gives every label the same size, wrapping and colour, and only the font family varies.
 */
using Tellenex.Xam.Controls.Enums;
using LanneVan.Api;
using LanneVan.Business.Configuration;
using LanneVan.Business.Dialogs;
using LanneVan.Business.Dialogs.Abstractions;
using LanneVan.Business.Language;
using LanneVan.Business.Navigation;
using LanneVan.Business.Toast.Abstractions;
using LanneVan.Models.Api;
using LanneVan.Models.Configuration;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellenexLabel = Tellenex.Xam.Controls.Label;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep1 : ContentPage
    {
        private static DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs once per item view, so each item gets its own frame, grid
            // and labels, and bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                // The 2-unit padding leaves a thin band of the frame's blue around the grid.
                var frame = new Frame
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromHex("#03A9F4"),
                    CornerRadius = 5,
                    HasShadow = false
                };

                // One star column and two equal star rows: row 0 holds code and status, and row 1
                // holds the supplier.
                var grid = new Grid { ColumnSpacing = 5 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var codeLabel = CreateItemLabel("SemiBold");
                Grid.SetRow(codeLabel, 0);
                Grid.SetColumn(codeLabel, 0);
                codeLabel.SetBinding(Label.TextProperty, "Code");
                grid.Children.Add(codeLabel);

                var supplierLabel = CreateItemLabel("Regular");
                Grid.SetRow(supplierLabel, 1);
                Grid.SetColumn(supplierLabel, 0);
                // The binding's stringFormat passes the Supplier value through "from {0:0}" before
                // it is shown.
                supplierLabel.SetBinding(Label.TextProperty, new Binding("Supplier", stringFormat: "from {0:0}"));
                grid.Children.Add(supplierLabel);

                // Status shares row 0, column 0 with the code label, and end alignment puts its
                // text at the right edge while the code sits at the start.
                var statusLabel = CreateItemLabel("Regular");
                Grid.SetRow(statusLabel, 0);
                Grid.SetColumn(statusLabel, 0);
                statusLabel.HorizontalTextAlignment = TextAlignment.End;
                statusLabel.SetBinding(Label.TextProperty, "Status");
                grid.Children.Add(statusLabel);

                frame.Content = grid;
                return frame;
            });
        }

        /// <summary>
        /// Holds the label settings shared by all three labels, so only the font family differs
        /// between the SemiBold code label and the Regular ones.
        /// </summary>
        private static TellenexLabel CreateItemLabel(string fontFamily)
        {
            return new TellenexLabel
            {
                AutoFit = AutoFit.Lines,
                FontFamily = fontFamily,
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#FAFAFA")
            };
        }
    }
}
