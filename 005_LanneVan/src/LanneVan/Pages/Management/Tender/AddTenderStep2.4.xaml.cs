/*
 * Builds the item template for a list on this page, where each item is drawn as a colored,
 * rounded, shadowless frame around a 3x3 grid of equal star-sized cells. The item's Name fills the
 * top-left two-by-two block, OrderName the bottom-left cell and StockCount the top-right cell,
 * each bound by property name against the item's binding context.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
  public partial class AddTenderStep2 : ContentPage
  {

    /// <summary>
    /// Each read of this property returns a new DataTemplate, and its factory lambda runs once per
    /// displayed item, so every item gets its own frame and labels.
    /// </summary>
    private DataTemplate LoadDataTemplate => new DataTemplate(() =>
      {
        var frame = new Frame
        {
          Padding = new Thickness(5, 2, 5, 2),
          BackgroundColor = Color.FromHex("#03A9F4"),
          CornerRadius = 5,
          HasShadow = false
        };

        var rootGrid = new Grid
        {
          ColumnSpacing = 5,
          ColumnDefinitions = new ColumnDefinitionCollection
          {
            new ColumnDefinition{ Width = GridLength.Star },
            new ColumnDefinition{ Width = GridLength.Star },
            new ColumnDefinition{ Width = GridLength.Star }
          },
          RowDefinitions = new RowDefinitionCollection
          {
            new RowDefinition{ Height = GridLength.Star },
            new RowDefinition{ Height = GridLength.Star },
            new RowDefinition{ Height = GridLength.Star }
          }
        };

        var lblArticle = new Label
        {
          FontAttributes = FontAttributes.Bold,
          FontSize = 16,
          LineBreakMode = LineBreakMode.WordWrap,
          VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(lblArticle, 0);
        // Spanning rows 0-1 and columns 0-1 lets a long name wrap while leaving column 2 of row 0
        // free for the stock label.
        Grid.SetRowSpan(lblArticle, 2);
        Grid.SetColumn(lblArticle, 0);
        Grid.SetColumnSpan(lblArticle, 2);
        lblArticle.SetBinding(Label.TextProperty, new Binding("Name"));

        var lblOrder = new Label 
        {
          FontSize = 16,
          HorizontalTextAlignment = TextAlignment.Start,
          LineBreakMode = LineBreakMode.NoWrap,
          VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(lblOrder, 2);
        Grid.SetColumn(lblOrder, 0);
        lblOrder.SetBinding(Label.TextProperty, new Binding("OrderName"));

        var lblStock = new Label
        {
          FontSize = 18,
          HorizontalTextAlignment = TextAlignment.End,
          LineBreakMode = LineBreakMode.NoWrap,
          VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(lblStock, 0);
        Grid.SetColumn(lblStock, 2);
        // The "0" custom format prints no decimals, so a fractional count such as 12.6 shows as
        // "Stock: 13".
        lblStock.SetBinding(Label.TextProperty, new Binding
          {
            Path = "StockCount",
            StringFormat = "Stock: {0:0}"
          });



        rootGrid.Children.Add(lblArticle);
        rootGrid.Children.Add(lblOrder);
        rootGrid.Children.Add(lblStock);

        frame.Content = rootGrid;

        return frame;
      });
  }
}
