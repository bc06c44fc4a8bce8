/*
 * Builds two parts of the content page in code: localized captions for its buttons and info
 * labels, and two list item templates. Each template draws an item as a rounded, shadowless frame
 * around a one-column grid. The grid's top row shows the item's ShipmentCode and its bottom row
 * the item's ShipmentDate. The two templates share layout, fonts and bindings and differ only in
 * colors: a light grey card with default text, or a blue card with near-white text.
 */
using Tellenex.Xam.Dialogs.Enums;
using Tellenex.Xam.Dialogs.Models;
using LanneVan.Common.Enums;
using LanneVan.Common.Extensions;
using LanneVan.Common.Interfaces;
using LanneVan.Common.Models;
using LanneVan.Common.Models.Dialogs;
using LanneVan.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Planner;
using LanneVan.Models.Positioning;
using LanneVan.Models.SignalR;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep1 : ContentPage
    {
        /// <summary>
        /// Sets each caption from a localization key, so the text follows the current language
        /// rather than fixed strings. This works only once the named controls exist. The "PLACE"
        /// key feeds both PlaceBtn and PlaceInfo, so one translation serves both controls.
        /// </summary>
        void SetElementsDescription()
        {
            NextBtn.Text = "NEXT".GetLocalized();
            PlaceBtn.Text = "PLACE".GetLocalized();
            FindBtn.Text = "FIND".GetLocalized();

            CodeInfo.Text = "CODE".GetLocalized();
            PlaceInfo.Text = "PLACE".GetLocalized();
            CoordInfo.Text = "COORD".GetLocalized();
        }

        DataTemplate GetItemsTemplate()
        {
            // The factory lambda runs once for each item view the list creates, so every item gets
            // its own frame, grid and labels rather than sharing one control tree.
            return new DataTemplate(() =>
            {
                var frame = new Frame()
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromHex("#F0F0F0"),
                    CornerRadius = 5,
                    HasShadow = false,
                };

                var grid = new Grid() { ColumnSpacing = 5 };

                // Converting "*" gives a star length of proportion 1, so the single column takes
                // the full width of the frame.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                // Both rows are star-sized with the same weight, so the grid's height is split
                // evenly between them.
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                #region Row 0

                // TailTruncation cuts text that does not fit with an ellipsis at the end, keeping
                // the label on its row.
                var code = new Tellenex.Xam.Controls.Label()
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "SemiBold",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                Grid.SetRow(code, 0);
                Grid.SetColumn(code, 0);
                // Binding paths resolve against each item's BindingContext; if an item has no
                // ShipmentCode property, the label simply stays empty.
                code.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentCode"));

                grid.Children.Add(code);

                #endregion

                #region Row 1

                var place = new Tellenex.Xam.Controls.Label()
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "Regular",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                Grid.SetRow(place, 1);
                Grid.SetColumn(place, 0);
                // Despite the variable name place, this label shows the item's ShipmentDate.
                place.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentDate"));

                grid.Children.Add(place);

                #endregion

                frame.Content = grid;

                return frame;

            });
        }

        DataTemplate GetSelectedItemsTemplate()
        {
            // Same structure and bindings as GetItemsTemplate. Layout changes must be made in both
            // methods to keep the two card styles aligned.
            return new DataTemplate(() =>
            {
                var frame = new Frame()
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromHex("#03A9F4"),
                    CornerRadius = 5,
                    HasShadow = false,
                };

                var grid = new Grid() { ColumnSpacing = 5 };

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                #region Row 0

                var code = new Tellenex.Xam.Controls.Label()
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "SemiBold",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#FAFAFA")
                };
                Grid.SetRow(code, 0);
                Grid.SetColumn(code, 0);
                code.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentCode"));

                grid.Children.Add(code);

                #endregion

                #region Row 1

                var place = new Tellenex.Xam.Controls.Label()
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "Regular",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#FAFAFA")
                };
                Grid.SetRow(place, 1);
                Grid.SetColumn(place, 0);
                // Bound to ShipmentDate, as in the default template, so an item shows the same
                // data whichever template draws it.
                place.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentDate"));

                grid.Children.Add(place);

                #endregion

                frame.Content = grid;

                return frame;

            });
        }
    }
}
