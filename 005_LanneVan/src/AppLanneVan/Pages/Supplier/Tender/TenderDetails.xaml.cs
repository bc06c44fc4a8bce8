/*
 * Builds the item template for a list of tender offers, where each item is a rounded frame holding
 * a three-column grid of four bound labels. The labels show the product, order name, piece count
 * and unit price. They read the bound item's ProductName, OrderName, OfferAmount and OfferPrice
 * properties. The price also goes through the application-wide "Currency" converter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using LanneVan.Models;
using Newtonsoft.Json;
using Tellenex.Xam.Core;
using Tellenex.Xam.Controls;
using Syncfusion.SfListView.XForms;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderDetails : ContentPage
    {
        /// <summary>
        /// Returns a template, not a view, so the caller can create one independent set of labels
        /// for each item shown.
        /// </summary>
        public new DataTemplate LoadDataTemplate()
        {
            // This factory runs once per created cell, so no two cells share label instances.
            return new DataTemplate(() =>
            {
                Label productLabel = new Label
                {
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The product name sits alone on the top row and spans all three columns, so word
                // wrapping can use the full width.
                Grid.SetRow(productLabel, 0);
                Grid.SetColumnSpan(productLabel, 3);
                productLabel.SetBinding(Label.TextProperty, new Binding("ProductName"));

                Label orderLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The order name takes the left star column of the second row, beside the piece
                // count.
                Grid.SetRow(orderLabel, 1);
                Grid.SetColumn(orderLabel, 0);
                orderLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));

                Label amountLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(amountLabel, 1);
                Grid.SetColumn(amountLabel, 1);
                // The piece count spans the second star column and the fixed 90-wide column, and
                // it is right-aligned. The "0" format rounds to a whole number, so 12.6 shows as
                // "Total 13 Pieces".
                Grid.SetColumnSpan(amountLabel, 2);
                amountLabel.SetBinding(Label.TextProperty, new Binding("OfferAmount", stringFormat: "Total {0:0} Pieces"));

                Label priceLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.FromHex("#D32F2F"),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(priceLabel, 2);
                Grid.SetColumn(priceLabel, 0);
                Grid.SetColumnSpan(priceLabel, 3);
                // The converter runs before the string format. The "Currency" key must exist in
                // the application resources and hold an IValueConverter when a cell is built.
                priceLabel.SetBinding(Label.TextProperty, new Binding("OfferPrice", stringFormat: " {0}/piece:")
                {
                    Converter = (IValueConverter)Xamarin.Forms.Application.Current.Resources["Currency"]
                });

                // The two star columns share what is left after the fixed 90 column and two 5-unit
                // gaps. The fourth row has no children and an absolute height of 1, so it is only
                // a thin spacer.
                Frame frame = new Frame()
                {
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = new Thickness(2),
                    Content = new Grid()
                    {
                        ColumnSpacing = 5,
                        ColumnDefinitions =
                                   {
                                       new ColumnDefinition { Width =new GridLength(1,GridUnitType.Star)},
                                       new ColumnDefinition { Width =new GridLength(1,GridUnitType.Star)},
                                       new ColumnDefinition { Width =new GridLength(90)}
                                   },
                        RowDefinitions =
                                   {
                                       new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                                       new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                                       new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                                       new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                                   },
                        Children =
                        {
                            productLabel,
                            orderLabel,
                            amountLabel,
                            priceLabel
                        }

                    }

                };
                // The frame is the root view of each generated cell.
                return frame;
            });

        }

    }
}
