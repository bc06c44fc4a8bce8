/*
 * Builds the data template for sample items in the stock add-items step. Each item renders as a
 * rounded blue frame around a grid with one column and two equal rows. The grid holds three labels
 * bound to the item's SampleCode, SupplierName and Status. The sample code and status share the
 * top row, and the supplier name sits below them.
 */
using LanneVan.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Search;
using LanneVan.Services;
using Controls = Tellenex.Xam.Controls;

using Stock = LanneVan.Business.Stock;
using Xamarin.Forms;
using LanneVan.Pages.Management;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItemsStep1
    {
        /// <summary>
        /// Each read returns a new template, and the template calls CreateSampleItemView once per
        /// displayed item, so no two items share label instances.
        /// </summary>
        private DataTemplate SampleItemTemplate => new DataTemplate(CreateSampleItemView);

        private static Frame CreateSampleItemView()
        {
            // All three labels use this near-white color so the text reads against the blue frame
            // background.
            var lightText = Color.FromHex("#FAFAFA");

            var grid = new Grid
            {
                ColumnSpacing = 5
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The two star-sized rows split the available height evenly, one half for the code and
            // status line and one for the supplier line.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var sampleCodeLabel = new Controls.Label
            {
                AutoFit = Controls.Enums.AutoFit.Width,
                FontFamily = "SemiBold",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = lightText
            };
            Grid.SetRow(sampleCodeLabel, 0);
            Grid.SetColumn(sampleCodeLabel, 0);
            sampleCodeLabel.SetBinding(Label.TextProperty, new Binding("SampleCode"));
            grid.Children.Add(sampleCodeLabel);

            var supplierLabel = new Controls.Label
            {
                AutoFit = Controls.Enums.AutoFit.Width,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = lightText
            };
            Grid.SetRow(supplierLabel, 1);
            Grid.SetColumn(supplierLabel, 0);
            // The supplier name is shown after a "from " prefix.
            supplierLabel.SetBinding(Label.TextProperty, new Binding("SupplierName", stringFormat: "from {0:0}"));
            grid.Children.Add(supplierLabel);

            var statusLabel = new Controls.Label
            {
                AutoFit = Controls.Enums.AutoFit.Width,
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = lightText
            };
            // The status shares cell (0,0) with the sample code, and its end alignment pushes its
            // text to the right side of that row.
            Grid.SetRow(statusLabel, 0);
            Grid.SetColumn(statusLabel, 0);
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
            grid.Children.Add(statusLabel);

            // The 2-unit padding leaves a thin band of the blue background around the grid.
            return new Frame
            {
                Padding = new Thickness(2),
                BackgroundColor = Color.FromHex("#03A9F4"),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
        }
    }
}
