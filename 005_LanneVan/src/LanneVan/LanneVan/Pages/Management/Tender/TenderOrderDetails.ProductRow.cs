/*
 * Builds in code the view for one product row of a tender order: a light grey rounded Frame
 * holding a three-row grid. The grid shows the bound Name across the top, OrderName beside a bold
 * "Total Pieces" count, and a red, currency-converted offer price at the bottom. Every value comes
 * from a binding, so a row shows data only once a binding context is set on it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    public partial class TenderOrderDetails : ContentPage
    {
        /// <summary>
        /// Each call builds a new, separate Frame and Grid.
        /// </summary>
        private object LoadDataTemplate()
        {
            Frame frame = new Frame
            {
                Padding = 2,
                BackgroundColor = Color.FromHex("F0F0F0"),
                CornerRadius = 5f,
                HasShadow = false
            };

            // The two star columns split whatever width is left after the fixed 90-unit column and
            // the spacing. For example, 300 wide minus 2×5 spacing leaves 290, minus 90 gives 200,
            // so each star column gets 100. The three star rows get equal heights.
            Grid itemTemplate = new Grid
            {
                ColumnSpacing = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(90) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };

            Label nameLabel = new Label()
            {
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
            };
            Grid.SetRow(nameLabel, 0);
            // Spanning all three columns lets a long name wrap across the full width of the row.
            Grid.SetColumnSpan(nameLabel, 3);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            itemTemplate.Children.Add(nameLabel);

            Label orderNameLabel = new Label()
            {
                FontSize = 16,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(orderNameLabel, 1);
            Grid.SetColumn(orderNameLabel, 0);
            orderNameLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
            itemTemplate.Children.Add(orderNameLabel);

            Span itemCountSpan = new Span
            {
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                FontSize = 18
            };
            // The format adds a leading space so the count is separated from "Total Pieces :". It
            // also rounds to a whole number, so a numeric 12.6 shows as " 13".
            itemCountSpan.SetBinding(Span.TextProperty, new Binding("ItemCount", stringFormat: " {0:0}"));

            Label itemCountLabel = new Label()
            {
                FontSize = 18,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { FontSize = 18, Text = "Total Pieces : " },
                        itemCountSpan
                    }
                }
            };
            Grid.SetRow(itemCountLabel, 1);
            Grid.SetColumn(itemCountLabel, 1);
            // Spanning columns 1 and 2 puts the count right-aligned beside the order name in row
            // 1.
            Grid.SetColumnSpan(itemCountLabel, 2);
            itemTemplate.Children.Add(itemCountLabel);

            object currencyConverter;
            // The page's own resources are checked first. If "Currency" is missing there, the
            // application dictionary's indexer is used, and that indexer throws
            // KeyNotFoundException if the key is missing too.
            if (!Resources.TryGetValue("Currency", out currencyConverter))
                currencyConverter = Application.Current.Resources["Currency"];

            Label offerPriceLabel = new Label()
            {
                FontSize = 18,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.FromHex("D32F2F"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
            };
            Grid.SetRow(offerPriceLabel, 2);
            Grid.SetColumn(offerPriceLabel, 1);
            Grid.SetColumnSpan(offerPriceLabel, 2);
            // The converter runs first, and the string format then wraps its result, giving "Offer
            // Price: <converted>/piece". The direct cast throws if the resource is not an
            // IValueConverter.
            offerPriceLabel.SetBinding(Label.TextProperty, new Binding("OfferPrice", converter: (IValueConverter)currencyConverter, stringFormat: "Offer Price: {0}/piece"));
            itemTemplate.Children.Add(offerPriceLabel);

            // The 2-unit Frame padding around the grid gives each row a thin grey margin.
            frame.Content = itemTemplate;
            return frame;
        }
    }
}
