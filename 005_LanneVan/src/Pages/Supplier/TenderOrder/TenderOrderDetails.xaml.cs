/*
 * Builds the header view for a grouped list on the tender order details page and returns it as a
 * DataTemplate. Each header is a light grey, rounded, shadowless Frame around a one-row Grid. In
 * that Grid, two labels share the same cell and are bound to the header's ShipmentCode and
 * ShipmentDate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderDetails : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // Each time the template is applied, this factory lambda runs again, so every header
            // gets its own Frame, Grid and Labels.
            DataTemplate groupHeaderTemplate = new DataTemplate(() =>
                {
                    ColumnDefinition col1;
                    ColumnDefinition col2;
                    RowDefinition row1;

                    Frame frm = new Frame();
                    frm.Padding = new Thickness(5, 2, 5, 2);
                    frm.BackgroundColor = Color.FromRgb(243, 243, 243);
                    frm.CornerRadius = 5;
                    frm.HasShadow = false;
                    // The Grid has two equal star columns and one star row, but both labels span
                    // both columns, so the columns do not separate them.
                    Grid grid = new Grid
                    {
                        ColumnSpacing = 5,
                    };
                    col1 = new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    };
                    grid.ColumnDefinitions.Add(col1);
                    col2 = new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    };
                    grid.ColumnDefinitions.Add(col2);
                    row1 = new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Star)
                    };
                    grid.RowDefinitions.Add(row1);

                    var lblShipmentCode = new Label
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 18,
                        LineBreakMode = LineBreakMode.WordWrap,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    Grid.SetRow(lblShipmentCode, 0);
                    Grid.SetColumn(lblShipmentCode, 0);
                    Grid.SetColumnSpan(lblShipmentCode, 2);
                    // The binding path resolves against the binding context of the header, which
                    // is the group object.
                    lblShipmentCode.SetBinding(Label.TextProperty, "ShipmentCode");

                    // This label occupies the same cell as the code label. End alignment with
                    // NoWrap keeps the date on one line at the right edge, while the code reads
                    // from the left.
                    var lblShipmentDate = new Label
                    {
                        FontSize = 16,
                        HorizontalTextAlignment = TextAlignment.End,
                        LineBreakMode = LineBreakMode.NoWrap,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    Grid.SetRow(lblShipmentDate, 0);
                    Grid.SetColumn(lblShipmentDate, 0);
                    Grid.SetColumnSpan(lblShipmentDate, 2);
                    lblShipmentDate.SetBinding(Label.TextProperty, "ShipmentDate");

                    // The date label is added after the code label, so it draws above the code
                    // label wherever the two overlap.
                    grid.Children.Add(lblShipmentCode);
                    grid.Children.Add(lblShipmentDate);
                    frm.Content = grid;
                    return frm;
                }
            );

            return groupHeaderTemplate;
        }
    }
}
