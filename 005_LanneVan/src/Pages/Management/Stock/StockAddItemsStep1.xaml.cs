/*
 * Builds the item template for a stock entry list: a light grey rounded card holding a two-row
 * grid of labels bound to each item's Code, Supplier and Status values.
 */
using System.Linq;
using Tellenex.Xam.Dialogs.Loaders;
using LanneVan.CustomControls;
using LanneVan.Models.Base;
using LanneVan.Models.BaseData.Stock;
using LanneVan.Models.BusinessCore;
using LanneVan.Models.RequestModels.Stock;
using LanneVan.Models.SignalR.Stock;
using LanneVan.Pages.Timeline.TimeTracker;
using Plugin.LocalNotifications;
using P42.Utils.Environment;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItemsStep1 : ContentPage
    {
        private static DataTemplate CreateEntryTemplate()
        {
            // The factory runs once for each templated item, so every row gets its own controls,
            // and the bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var codeLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                    FontFamily = "SemiBold",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                Grid.SetRow(codeLabel, 0);
                Grid.SetColumn(codeLabel, 0);
                codeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Code");

                var supplierLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                    FontFamily = "Regular",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                Grid.SetRow(supplierLabel, 1);
                Grid.SetColumn(supplierLabel, 0);
                // The "from {0:0}" format prefixes the text; for a numeric Supplier, the 0
                // specifier rounds to a whole number, e.g. 12.6 shows as "from 13".
                supplierLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Supplier", stringFormat: "from {0:0}");

                var statusLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                    FontFamily = "Regular",
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // Status shares row 0, column 0 with the code label; end alignment puts it at the
                // right edge of that cell, with the code at the left.
                Grid.SetRow(statusLabel, 0);
                Grid.SetColumn(statusLabel, 0);
                statusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Status");

                var grid = new Grid
                {
                    ColumnSpacing = 5
                };
                // One star column fills the width, and two star rows split the height equally
                // between the code/status line and the supplier line.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.Children.Add(codeLabel);
                grid.Children.Add(supplierLabel);
                grid.Children.Add(statusLabel);

                // The Frame wraps the grid to give each entry 2-unit padding, a 5-unit corner
                // radius and no shadow.
                return new Frame
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromHex("#F0F0F0"),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };
            });
        }
    }

}
