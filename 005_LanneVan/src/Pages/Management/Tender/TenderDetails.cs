/*
 * Defines a page's two bindable tab-item style properties and a static factory for the visual of
 * one tender offer. The factory builds a two-by-two grid of labels inside a rounded, shadowless
 * frame. Each label binds to a named property (SupplierName, OfferCode, ModifiedDate, Status) of
 * whatever BindingContext the returned view receives. Each call returns a new, independent view
 * tree, so no state is shared between items.
 */
using Forms9Patch;
using Tellenex.LanneVan.Models;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core.MVVM;
using Tellenex.Xam.Core.Services;
using Tellenex.Xam.Dialogs;
using P42.Utils;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class TenderDetails : ContentPage
    {
        /// <summary>
        /// Backed by BindableProperty so the style can be set from XAML or through a binding; the
        /// getter yields null when nothing is set.
        /// </summary>
        public static readonly BindableProperty BrighterTabItemStyleProperty = BindableProperty.Create(nameof(BrighterTabItemStyle), typeof(Style), typeof(TenderDetails));
        public new Style BrighterTabItemStyle { get => base.GetValue(BrighterTabItemStyleProperty) as Style; set => base.SetValue(BrighterTabItemStyleProperty, value); }
        /// <summary>
        /// Same pattern as BrighterTabItemStyle; the two properties are independent and neither
        /// falls back on the other.
        /// </summary>
        public static readonly BindableProperty MilderTabItemStyleProperty = BindableProperty.Create(nameof(MilderTabItemStyle), typeof(Style), typeof(TenderDetails));
        public new Style MilderTabItemStyle { get => base.GetValue(MilderTabItemStyleProperty) as Style; set => base.SetValue(MilderTabItemStyleProperty, value); }

        /// <summary>
        /// Static and free of instance state, so it can serve as a template factory that is called
        /// once per displayed item.
        /// </summary>
        private static Xamarin.Forms.View LoadOfferItemTemplate()
        {
            var textColor = Color.FromHex("#FAFAFA");

            // Star sizing splits the space evenly: row 0 holds the offer code (left) and modified
            // date (right), and row 1 holds the supplier (left) and status (right).
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var supplierLabel = new Xamarin.Forms.Label
            {
                FontSize = 18,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = textColor
            };
            Grid.SetRow(supplierLabel, 1);
            Grid.SetColumn(supplierLabel, 0);
            // The text is prefixed with "From: ", so a supplier named Acme displays as "From:
            // Acme".
            supplierLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("SupplierName", stringFormat: "From: {0:0}"));
            grid.Children.Add(supplierLabel);

            var offerCodeLabel = new Xamarin.Forms.Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = textColor,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            Grid.SetRow(offerCodeLabel, 0);
            Grid.SetColumn(offerCodeLabel, 0);
            offerCodeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OfferCode"));
            grid.Children.Add(offerCodeLabel);

            var modifiedDateLabel = new Xamarin.Forms.Label
            {
                FontSize = 16,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = textColor,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            Grid.SetRow(modifiedDateLabel, 0);
            Grid.SetColumn(modifiedDateLabel, 1);
            modifiedDateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("ModifiedDate"));
            grid.Children.Add(modifiedDateLabel);

            // Unlike the other labels, the status wraps instead of truncating, and its colour is
            // fixed rather than taken from textColor.
            var statusLabel = new Xamarin.Forms.Label
            {
                FontSize = 18,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#D32F2F")
            };
            Grid.SetRow(statusLabel, 1);
            Grid.SetColumn(statusLabel, 1);
            statusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Status"));
            grid.Children.Add(statusLabel);

            // The padding of 5 horizontally and 2 vertically keeps the labels off the rounded
            // corners.
            var frame = new Xamarin.Forms.Frame
            {
                Padding = new Thickness(5, 2, 5, 2),
                BackgroundColor = Color.FromHex("#03A9F4"),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
            return frame;
        }
    }
}
