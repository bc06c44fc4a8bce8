/*
 * Builds a blue rounded card for one shipment record as a two-by-two grid of labels, each bound to
 * a property of whatever binding context the card ends up with. The left column shows the code
 * over the date; the right column shows the warehouse over a received marker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Management.Samples
{
    public partial class SampleDetails : ContentPage
    {
        /// <summary>
        /// Each call creates a new element tree, so every caller gets its own card. The return type
        /// is object, so a caller must cast to Frame or View to use it.
        /// </summary>
        private object LoadDataTemplate()
        {
            var shipmentCodeLabel = new Tellenex.Xam.Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Medium",
                FontSize = 18,
                LineBreakMode= LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalTextAlignment= TextAlignment.Center
            };
            // Binds by property name only, so the text stays empty until a binding context with a
            // ShipmentCode member is set.
            shipmentCodeLabel.SetBinding(Label.TextProperty, new Binding("ShipmentCode"));

            var shipmentDateLabel = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode= LineBreakMode.NoWrap,
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalTextAlignment= TextAlignment.Center
            };
            shipmentDateLabel.SetBinding(Label.TextProperty, new Binding("ShipmentDate"));

            var warehouseLabel = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode= LineBreakMode.NoWrap,
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalTextAlignment= TextAlignment.Center
            };
            // The resource lookup runs when the card is built, not when it is shown, so the page
            // must already hold that resource key. If the entry is not an IValueConverter, the
            // as-cast gives null and the name is shown without conversion.
            warehouseLabel.SetBinding(Label.TextProperty, new Binding("WarehouseName", converter:(Resources["MultiLanguge"] as IValueConverter)));

            var receivedLabel = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode= LineBreakMode.NoWrap,
                Text= (string)((IMarkupExtension)new MLExtension { Text = "Received" }).ProvideValue(null),
                TextColor = Color.FromHex("#FAFAFA"),
                VerticalTextAlignment= TextAlignment.Center
            };
            // Only visibility is bound; the label's text is fixed, so IsReceived decides whether
            // the marker appears at all.
            receivedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceived"));

            // Padding is 5 on the left and right and 2 on the top and bottom. Each child is added
            // as (view, column, row), so the warehouse label sits top-right, not bottom-left. The
            // two star columns split the width that remains after the 5-unit column gap evenly.
            return new Frame
            {
                Padding = new Thickness(5,2,5,2),
                BackgroundColor = Color.FromHex("#03A9F4"),
                CornerRadius = 5,
                HasShadow = false,
                Content = new Grid
                {
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    },
                    Children =
                    {
                        { shipmentCodeLabel, 0, 0 },
                        { shipmentDateLabel, 0, 1 },
                        { warehouseLabel, 1, 0 },
                        { receivedLabel, 1, 1 }
                    }
                }
            };
        }
    }
}
