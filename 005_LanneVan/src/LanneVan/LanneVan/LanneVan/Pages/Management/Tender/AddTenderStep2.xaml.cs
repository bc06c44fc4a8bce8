/*
 * Builds two DataTemplates in code for showing a list. One is a load-more footer with a red
 * indicator that shows only while its binding context's IsBusy is true. The other is a stock item
 * card that places a name, an order name and a stock count on a three-by-three grid inside a
 * rounded Frame with no shadow. Each template wraps a factory delegate, so every item it renders
 * gets its own new view tree. All bindings resolve by property name against whatever binding
 * context the list assigns.
 */
using LanneVan.Models;
using LanneVan.Models.Common;
using LanneVan.Models.Management.Tender;
using LanneVan.Pages.Management;
using LanneVan.Services;
using LanneVan.ViewModels.Management;
using LanneVan.ViewModels.Management.Tender;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        private DataTemplate CreateLoadMoreTemplate()
        {
            return new DataTemplate(() =>
            {
                var indicator = new LoadMoreIndicator
                {
                    VerticalOptions = LayoutOptions.Center,
                    Color = Color.Red
                };
                // Running state and visibility are both bound to IsBusy, so when the context is
                // idle the indicator is hidden instead of staying on screen as a stopped spinner.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
                indicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

                var grid = new Grid();
                grid.Children.Add(indicator);
                return grid;
            });
        }

        private DataTemplate CreateStockItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5
                };
                // Three star columns and three star rows split the card evenly, so each cell is
                // one third of the width and one third of the height.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The name spans rows 0–1 and columns 0–1, the top-left two-thirds block, and
                // wraps so a long name moves onto more lines instead of being cut off.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                Grid.SetRow(nameLabel, 0);
                Grid.SetRowSpan(nameLabel, 2);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                grid.Children.Add(nameLabel);

                var orderLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderLabel.SetBinding(Label.TextProperty, "OrderName");
                // The order name has the bottom-left cell to itself, and NoWrap keeps it on one
                // line, so text wider than a third of the card gets clipped.
                Grid.SetRow(orderLabel, 2);
                Grid.SetColumn(orderLabel, 0);
                grid.Children.Add(orderLabel);

                var stockLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The custom format {0:0} shows no decimals, so a StockCount of 12.6 displays as
                // "Stock: 13".
                stockLabel.SetBinding(Label.TextProperty, new Binding("StockCount", stringFormat: "Stock: {0:0}"));
                // The top-right cell holds the end-aligned stock count, while the middle-right and
                // bottom-right cells stay empty.
                Grid.SetRow(stockLabel, 0);
                Grid.SetColumn(stockLabel, 2);
                grid.Children.Add(stockLabel);

                // The padding is 5 on the left and right and 2 on the top and bottom.
                return new Frame
                {
                    Padding = new Thickness(5, 2, 5, 2),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };
            });
        }
    }
}
