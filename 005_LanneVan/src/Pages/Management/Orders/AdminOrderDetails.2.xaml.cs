/*
 * Builds, in code, the list template for one order line on the admin order details page: a product
 * image, the product name, two code labels, the price and the ordered quantity. Only
 * LoadDataTemplate is shown. It returns a DataTemplate whose factory lays these controls out in a
 * Grid and wraps it in a ViewCell. Each control binds to a property of the order line item. The
 * converters it uses ("prodImageIsVisibleConverter", "prodImageConverter", "Currency") are looked
 * up by key in Application.Current.Resources, so they must be registered there before any cell is
 * created.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Core.Platform;
using LanneVan.Connectivity;
using LanneVan.LocalData;
using LanneVan.Model;
using LanneVan.Model.Views;
using LanneVan.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
  [XamlCompilation(XamlCompilationOptions.Compile)]

  public partial class AdminOrderDetails : ContentPage
  {
    #region Private
    #region Data Templates
    /// <summary>
    /// Data Template for an order line: product image, name, codes, price and quantity.
    /// </summary>
    DataTemplate LoadDataTemplate()
    {
      // The factory runs each time the list creates a cell, so every order line gets its own
      // controls, bound to that cell's BindingContext.
      return new DataTemplate(() =>
      {
        // Rows are a fixed 40-unit name row over a star row for the details. Columns are a 75-unit
        // image column, a star column and a fixed 140-unit column.
        var grid = new Grid
        {
          Padding = 5.0,
          BackgroundColor = Color.FromHex("#f6f6f6"),
          RowDefinitions =
          {
            new RowDefinition { Height = new GridLength(40)},
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star)}
          },
          ColumnDefinitions =
          {
            new ColumnDefinition { Width = new GridLength(75) }, //image
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, //name
            new ColumnDefinition { Width = new GridLength(140) }
          }
        };

        // Spanning both rows keeps the picture in column 0 beside both the name and the detail
        // rows.
        var imageStackLayout = new StackLayout(); //image
        Grid.SetRow(imageStackLayout, 0);
        Grid.SetRowSpan(imageStackLayout, 2);
        Grid.SetColumn(imageStackLayout, 0);

        var prodImageThumb = new Tellenex.Xam.Controls.TintedImage
        {
          Aspect = Aspect.AspectFit,
          HeightRequest = 75,
          WidthRequest = 75
        };
        // The placeholder and the real thumbnail share one converter and one binding path,
        // "Picture.ThumbPath"; the parameter "False" here and "True" below lets the converter show
        // one or the other.
        prodImageThumb.SetBinding(Image.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "False"));

        // ProvideValue is called directly, with a null service provider, to turn the embedded
        // product placeholder into an ImageSource.
        prodImageThumb.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);

        // A dynamic resource, not a fixed color, so the tint follows later changes to
        // "ImageTintcolor".
        prodImageThumb.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
        prodImageThumb.WidthRequest = 75;

        imageStackLayout.Children.Add(prodImageThumb);

        var imageThumb = new Tellenex.Xam.Controls.Image
        {
          HeightRequest = 75,
          WidthRequest = 75
        };

        imageThumb.SetBinding(Image.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
        // The thumbnail's source is also derived from ThumbPath, through "prodImageConverter".
        imageThumb.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Application.Current.Resources["prodImageConverter"]));
        imageThumb.WidthRequest = 75;

        imageStackLayout.Children.Add(imageThumb);

        grid.Children.Add(imageStackLayout);

        var nameLabel = new Tellenex.Xam.Controls.Label { AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height, FontFamily = "Medium", FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"), LineBreakMode = LineBreakMode.WordWrap };
        Grid.SetRow(nameLabel, 0);
        Grid.SetColumn(nameLabel, 1);
        // Spanning columns 1 and 2 gives the name the full width to the right of the image.
        Grid.SetColumnSpan(nameLabel, 2);
        nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
        nameLabel.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
        grid.Children.Add(nameLabel);

        // The -2 top margin pulls the code labels slightly up toward the name row.
        var bottomStackLayout = new StackLayout
        {
          Margin = new Thickness(0, -2, 0, 0),
          Spacing = 1
        };
        Grid.SetRow(bottomStackLayout, 1);
        Grid.SetColumn(bottomStackLayout, 1);
        Grid.SetColumnSpan(bottomStackLayout, 2);

        var productCode = new Label { FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("12"), LineBreakMode = LineBreakMode.NoWrap };
        productCode.SetBinding(Label.TextProperty, new Binding("OrderName"));
        productCode.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

        bottomStackLayout.Children.Add(productCode);

        var oemCode = new Label { FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("12"), LineBreakMode = LineBreakMode.NoWrap };
        oemCode.SetBinding(Label.TextProperty, new Binding("OemCode"));
        oemCode.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
        bottomStackLayout.Children.Add(oemCode);

        grid.Children.Add(bottomStackLayout);

        // This stack shares row 1, columns 1 and 2 with the code labels. End alignment pushes
        // price and quantity to the right edge, over the same area.
        var priceStackLayout = new StackLayout
        {
          HorizontalOptions = LayoutOptions.End,
          Orientation = StackOrientation.Horizontal
        };
        Grid.SetRow(priceStackLayout, 1);
        Grid.SetColumn(priceStackLayout, 1);
        Grid.SetColumnSpan(priceStackLayout, 2);

        var price = new Label { FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"), LineBreakMode = LineBreakMode.NoWrap };
        // The price text comes from the "Currency" converter in the application resources.
        price.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)Application.Current.Resources["Currency"]));
        price.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

        priceStackLayout.Children.Add(price);

        var cartCount = new Label { FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"), LineBreakMode = LineBreakMode.NoWrap };
        // For example, a CartCount of 3 displays as "x 3".
        cartCount.SetBinding(Label.TextProperty, new Binding("CartCount", stringFormat: "x {0:0}"));
        cartCount.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

        priceStackLayout.Children.Add(cartCount);


        grid.Children.Add(priceStackLayout);


        // Wrapping the grid in a ViewCell gives the list the cell type it needs.
        return new ViewCell { View = grid };
      });
    }
    #endregion
    #endregion
  }
}
