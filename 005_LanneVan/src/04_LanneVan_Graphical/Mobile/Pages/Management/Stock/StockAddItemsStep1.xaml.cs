/*
 * Supplies two code-built item templates for the stock add-items page, each showing a shipment's
 * code and date in a rounded frame. Both properties build the same tree: a one-column, two-row
 * grid holding two labels whose text is bound to the item's ShipmentCode and ShipmentDate. The
 * frame then wraps the grid. The templates differ only in the text and background colours. Each
 * getter returns a new DataTemplate, and its factory builds a separate view tree for every item it
 * renders.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItemsStep1 : ContentPage
    {
        #region DataTemplates

        /// <summary>
        /// Each read creates a new template instance, so callers that compare or cache templates
        /// should read the property once and reuse the result.
        /// </summary>
        public DataTemplate LoadDataTemplate
        {
            get
            {
                // The factory lambda runs once per rendered item. Its views therefore get no
                // values of their own; they take data only from the bindings against that item's
                // BindingContext.
                return new DataTemplate(() =>
                {
                    // The two star rows split the height equally between the code line and the
                    // date line. With a single column, ColumnSpacing has nothing to separate.
                    Grid mainGrid = new Grid
                    {
                        ColumnSpacing = 5,
                        ColumnDefinitions = { 
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                        RowDefinitions = { 
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = GridLength.Star }
                        }
                    };

                    // Row 1
                    Tellenex.Xam.Controls.Label shipmentCodeValue = new Tellenex.Xam.Controls.Label()
                    {
                        AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                        FontFamily = "SemiBold",
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap,
                    };
                    // Row 0 and column 0 point at the first star row and the only column defined
                    // above.
                    Grid.SetRow(shipmentCodeValue, 0);
                    Grid.SetColumn(shipmentCodeValue, 0);
                    // The path is resolved by name at runtime against the item. A model without a
                    // ShipmentCode property leaves this label empty instead of failing to compile.
                    shipmentCodeValue.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentCode"));
                    mainGrid.Children.Add(shipmentCodeValue);

                    // Row 2
                    Tellenex.Xam.Controls.Label shipmentDateValue = new Tellenex.Xam.Controls.Label()
                    {
                        AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                        FontFamily = "Regular",
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap
                    };
                    Grid.SetRow(shipmentDateValue, 1);
                    Grid.SetColumn(shipmentDateValue, 0);
                    shipmentDateValue.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentDate"));
                    mainGrid.Children.Add(shipmentDateValue);

                    // The frame is the template's root view. Its small padding and corner radius
                    // give each item a rounded tile, with the shadow turned off.
                    Frame parentFrame = new Frame
                    {
                        Content = mainGrid,
                        Padding = 2,
                        BackgroundColor = Color.FromHex("#F0F0F0"),
                        CornerRadius = 5f,
                        HasShadow = false
                    };

                    return parentFrame;
                });
            }
        }

        /// <summary>
        /// Same layout and bindings as LoadDataTemplate, but with a different background and light
        /// text set on both labels. Changes to the layout must be made in both properties to keep
        /// them matching.
        /// </summary>
        public DataTemplate LoadDataTemplateToDo
        {
            get
            {
                return new DataTemplate(() =>
                {
                    Grid mainGrid = new Grid
                    {
                        ColumnSpacing = 5,
                        ColumnDefinitions = { 
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                        RowDefinitions = { 
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = GridLength.Star }
                        }
                    };

                    // Row 1
                    Tellenex.Xam.Controls.Label shipmentCodeValue = new Tellenex.Xam.Controls.Label()
                    {
                        AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                        FontFamily = "SemiBold",
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#FAFAFA")
                    };
                    // The date label is placed in row 1 the same way below, so the code is always
                    // shown above the date.
                    Grid.SetRow(shipmentCodeValue, 0);
                    Grid.SetColumn(shipmentCodeValue, 0);
                    shipmentCodeValue.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentCode"));
                    mainGrid.Children.Add(shipmentCodeValue);

                    // Row 2
                    Tellenex.Xam.Controls.Label shipmentDateValue = new Tellenex.Xam.Controls.Label()
                    {
                        AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                        FontFamily = "Regular",
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#FAFAFA")
                    };
                    Grid.SetRow(shipmentDateValue, 1);
                    Grid.SetColumn(shipmentDateValue, 0);
                    shipmentDateValue.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("ShipmentDate"));
                    mainGrid.Children.Add(shipmentDateValue);

                    // This background colour is what sets the template apart visually, along with
                    // the label text colour set above.
                    Frame parentFrame = new Frame
                    {
                        Content = mainGrid,
                        Padding = 2,
                        BackgroundColor = Color.FromHex("#03A9F4"),
                        CornerRadius = 5f,
                        HasShadow = false
                    };

                    // Returning the frame makes it the root view that the list places for each
                    // item.
                    return parentFrame;
                });
            }
        }
        #endregion
    }
}
