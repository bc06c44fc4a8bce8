/*
 * Shows a store's location as text in a label, refreshed whenever the StoreData bindable property
 * changes.
 */
using System.Globalization;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class CustomMapControl : ContentView
    {
        public static readonly BindableProperty StoreDataProperty = BindableProperty.Create(nameof(StoreData), typeof(StoreLocationModel), typeof(CustomMapControl), null,
            propertyChanged: (b, o, n) => ((CustomMapControl)b).ShowStore());

        readonly Tellenex.Xam.Controls.Label lblLocation = new Tellenex.Xam.Controls.Label { FontSize = 13, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public CustomMapControl()
        {
            Content = lblLocation;
        }

        public StoreLocationModel StoreData
        {
            get { return (StoreLocationModel)GetValue(StoreDataProperty); }
            set { SetValue(StoreDataProperty, value); }
        }

        void ShowStore()
        {
            // StoreGeoCode is read as latitude;longitude in invariant format. For example,
            // 1.5;-2.123456 shows as the store name followed by 1.5, -2.12346, with at most five
            // decimals. Anything else, including a wrong part count, shows StoreAddress instead,
            // or null when there is no data.
            string[] latLon = StoreData?.StoreGeoCode?.Split(';');
            if (latLon != null && latLon.Length == 2
                && double.TryParse(latLon[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                && double.TryParse(latLon[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
                lblLocation.Text = string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.#####}, {2:0.#####}", StoreData.StoreName, lat, lon);
            else
                lblLocation.Text = StoreData?.StoreAddress;
        }
    }
}
