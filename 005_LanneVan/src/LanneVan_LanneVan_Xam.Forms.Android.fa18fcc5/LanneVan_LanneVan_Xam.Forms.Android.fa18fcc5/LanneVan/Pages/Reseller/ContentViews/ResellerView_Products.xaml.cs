/*
 * Builds, in code, the product tile used in the reseller product list: a frame wrapping a padded
 * stack, which holds a four-column, three-row grid. Each tile's controls bind to the item's Name,
 * OrderName, Price, IsInCart and Picture.ThumbPath. The two image controls overlap in one cell,
 * and one shared ThumbPath binding with opposite converter parameters shows exactly one of them.
 * The tile's info button routes clicks to onBtnInfoClicked.
 */
using System;
using LanneVan.Repository;
using LanneVan.Models;
using System.Diagnostics.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs.Controls;
using Tellenex.Xam.Corelib;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Reseller.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerView_Products : ContentView
    {
        public ResellerView_Products()
        {
            // Loads the compiled XAML for this view. The template's Resources lookups for the two
            // converters only succeed if those entries exist by the time LoadDataTemplate runs;
            // the ResourceDictionary indexer throws for a missing key.
            InitializeComponent();
        }


        /// <summary>
        /// This is the data template for the product tiles.
        /// </summary>
        /// <returns>The data template.</returns>
        private object LoadDataTemplate()
        {
            //##############################
            // Main Item
            //##############################

            // Frame 
            var frame = new Frame { StyleId = "frame", Margin = 1, Padding = 1, CornerRadius = 5, HasShadow = false };

            //####### Row 1 ########
            // Check Box - colum 1
            var grid = new Grid()
            {
                ColumnDefinitions = {
              new ColumnDefinition { Width = new GridLength(30) },
              new ColumnDefinition { Width = new GridLength(90) },
              new ColumnDefinition { Width = GridLength.Star },
              new ColumnDefinition { Width = GridLength.Star }
            },
                RowDefinitions = {
              new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
              new RowDefinition(),
              new RowDefinition { Height = new GridLength(2, GridUnitType.Star) }
            },
            };

            // The checkbox image shows only the unchecked artwork here. Nothing in this method
            // swaps it for a checked state.
            var chkBox = new Forms9Patch.Image
            {
                Fill = Forms9Patch.Fill.None,
                HeightRequest = 50,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.color.checkbox_unchecked", typeof(ResellerView_Products).Assembly),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
            };
            Grid.SetRow(chkBox, 0);
            // Spanning all three rows centres the checkbox vertically against the whole tile
            // rather than one row.
            Grid.SetRowSpan(chkBox, 3);
            Grid.SetColumn(chkBox, 0);
            grid.Children.Add(chkBox);

            // Regular image - colum 2 - overlapped
            var img1 = new Tellenex.Xam.Controls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.products", typeof(ResellerView_Products).Assembly),
                TintColor = Color.FromHex("E8EDF2"),
                WidthRequest = 75,
            };
            // img1 gets no SetRow call, so it stays in the default row 0. With the row span it
            // covers the full height of column 1, the same cell img2 occupies.
            Grid.SetRowSpan(img1, 3);
            Grid.SetColumn(img1, 1);
            // Placeholder tinted icon. The converter receives ThumbPath with parameter "False",
            // the opposite of img2's "True". This lets one converter hide the placeholder when a
            // thumbnail exists and show it otherwise.
            img1.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Picture.ThumbPath", Converter = (IValueConverter)Resources["prodImageIsVisibleConverter"], ConverterParameter = "False" });
            grid.Children.Add(img1);

            // Product image - colum 2 - overlapped
            var img2 = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75,
            };
            Grid.SetRowSpan(img2, 3);
            Grid.SetColumn(img2, 1);
            img2.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Picture.ThumbPath", Converter = (IValueConverter)Resources["prodImageIsVisibleConverter"], ConverterParameter = "True" });
            // The source comes from ThumbPath through a separate converter, so the path string is
            // turned into an image source rather than bound directly.
            img2.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding { Path = "Picture.ThumbPath", Converter = (IValueConverter)Resources["prodImageConverter"] });
            grid.Children.Add(img2);

            var lbl1 = new Label
            {
                FontAttributes = FontAttributes.None,
                FontSize = 19,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lbl1, 0);
            Grid.SetColumn(lbl1, 2);
            // The rows are sized 2*, 1*, 2*, so for a 100-unit-high tile they get 40, 20 and 40.
            // The name spans both star columns of the tall top row.
            Grid.SetColumnSpan(lbl1, 2);
            lbl1.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
            grid.Children.Add(lbl1);

            var lbl2 = new Label
            {
                FontAttributes = FontAttributes.None,
                FontSize = 17,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The order name sits in the narrow middle row, column 2, beside the price in column
            // 3.
            Grid.SetRow(lbl2, 1);
            Grid.SetColumn(lbl2, 2);
            lbl2.SetBinding(Label.TextProperty, new Binding { Path = "OrderName" });
            grid.Children.Add(lbl2);

            // label - colum 3
            var lbl3 = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lbl3, 1);
            Grid.SetColumn(lbl3, 3);
            // The "n" format adds group separators and two decimals by default. A Price of 1234.5
            // shows as "US $1,234.50" under an en-US culture.
            lbl3.SetBinding(Label.TextProperty, new Binding { Path = "Price", StringFormat = "US ${0:n}" });
            grid.Children.Add(lbl3);

            var lbl4 = new Label
            {
                FontAttributes = FontAttributes.None,
                FontSize = 17,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Added to Cart",
                TextColor = Color.FromHex("90A4AE"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            Grid.SetRow(lbl4, 2);
            Grid.SetColumn(lbl4, 2);
            // Visibility comes straight from the boolean IsInCart, so the fixed "Added to Cart"
            // text appears only for items already in the cart.
            lbl4.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsInCart" });
            grid.Children.Add(lbl4);

            // ToggleBehavior is false, so the button acts as a plain click target instead of
            // keeping a selected state.
            var btn = new Forms9Patch.StateButton
            {
                Alignment = TextAlignment.Start,
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Start,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                WidthRequest = 40,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 16,
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.End,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = -5,
                    Text = "Product Info",
                    TextColor = Color.FromHex("90A4AE"),
                },
            };
            Grid.SetRow(btn, 2);
            Grid.SetColumn(btn, 3);

            // Each call to this method builds a new button and attaches the handler again, so
            // every tile instance raises onBtnInfoClicked independently.
            btn.Clicked += onBtnInfoClicked;

            grid.Children.Add(btn);

            // The stack adds 5 units of padding around the grid inside the frame's own 1-unit
            // padding.
            var stack = new StackLayout { Padding = 5, Orientation = StackOrientation.Vertical };
            stack.Children.Add(grid);
            frame.Content = stack;


            // The frame is returned as object, with all bindings still unresolved until a list
            // item supplies the BindingContext.
            return frame;
        }

    }
}
