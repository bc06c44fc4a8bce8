/*
 * Builds, in code, the item template for the shipments list on this tender order page. Each item
 * becomes a light grey rounded frame holding a grid whose labels bind to the item's ShipmentCode,
 * Status and ShipmentDate. The constructor loads the XAML first and then assigns the template to
 * the list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models.API.Error;
using LanneVan.Models.API.Management;
using LanneVan.Models.API.Tender;
using LanneVan.Models.API.Tender.Industry;
using LanneVan.Models.API.Tender.Item;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using LanneVan.Types;
using LanneVan.Models.API.Collection;
using LanneVan.Models.API.Maintenance.Cases;
using LanneVan.Services;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderDetails : ContentPage
    {
        public TenderOrderDetails ()
		{
			// This must run first. It creates the XAML-named shipments list that the last line of
			// the constructor uses, and that reference is null until this call.
			InitializeComponent ();

            // The list calls this factory whenever it needs a new item view, so each view gets its
            // own frame, grid and labels. Their bindings resolve against that item's
            // BindingContext.
            var dt = new DataTemplate(() => {

                //main grid
                var grid = new Grid
                {
                    ColumnDefinitions =
                {
                    new ColumnDefinition{Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition{Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90") }
                },
                    RowDefinitions =
                {
                    new RowDefinition {
                        // The three star rows split the grid's height equally. Of the two columns,
                        // the second is fixed at 90 units and the first (*) takes the rest of the
                        // width.
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    },
                    new RowDefinition {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    },
                    new RowDefinition {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    }
                    },
                    ColumnSpacing = 5
                };

                // The template returns the frame, so the grid is reached only through its Content.
                var frame = new Frame
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromRgb(240, 240, 240),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };

                var lblShipmentCode = new Tellenex.Xam.Controls.Label
                {
                    FontSize = 20,
                    FontFamily = "Medium",
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblShipmentCode.SetBinding(Label.TextProperty, "ShipmentCode");
                // The label goes in row 0 across both columns. The status label below takes the
                // same cell, so the two texts overlap.
                lblShipmentCode.SetValue(Grid.RowProperty, 0);
                lblShipmentCode.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(lblShipmentCode);

                var lblStatus = new Label {
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(211,47,47)
                };
                lblStatus.SetBinding(Label.TextProperty, "Status");

                // This shares row 0 with the shipment code. End alignment and NoWrap keep the red
                // status text on one line at the right edge of the row.
                lblStatus.SetValue(Grid.RowProperty, 0);
                lblStatus.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(lblStatus);

                var lblShipmentDate = new Label {
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Start };
                lblShipmentDate.SetBinding(Label.TextProperty, "ShipmentDate");

                // The date goes in the second row across both columns, and Start vertical
                // alignment sets it at the top of that row.
                lblShipmentDate.SetValue(Grid.RowProperty, 1);
                lblShipmentDate.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(lblShipmentDate);

                return frame;
            });

            // Setting the list's ItemTemplateProperty replaces its current item template with the
            // one built above.
            this.shipments.SetValue(SfListView.ItemTemplateProperty, dt);
        }
    }
}
