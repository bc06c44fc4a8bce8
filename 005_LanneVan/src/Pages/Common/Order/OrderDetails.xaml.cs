/*
 * Shows an order's details through an OrderDetailsVM built with the page's navigation. Tapping a
 * list row whose item is a Key<Product> opens that product's detail page. A SCROLL_UP message sent
 * by an SfListView scrolls that list back to its first row. CreateOrderItemView builds an
 * order-line cell in code: product image or placeholder, name, article code, price and cart count.
 * It fetches its converters through FindResource, which looks in the page's resources before the
 * application's.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Themes;
using LanneVan.ViewModels.Common.Order;
using P42.Utils;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetails : ContentPage
    {
        public OrderDetails()
        {
            RefreshView.RefreshColor = ThemeColors.SecondaryHighlightColor;

            InitializeComponent();
            // The view model gets this page's Navigation, so it can push or pop pages itself.
            BindingContext = new OrderDetailsVM(Navigation);
            NavigationPage.SetHasNavigationBar(this, false);


            // The tapped item arrives in Parameter; only Key<Product> items open a product page,
            // and taps on any other item do nothing.
            list.SingleTap += async (object arg1, TappedEventArgs arg2) =>
            {
                object item = arg2.Parameter;
                if (item is Key<Product> product)
                    await Navigation.PushAsync(new Products.ProductDetails(item as Key<Product>));
            };


            // The sender is any object and the message string is ignored; only a sender that is an
            // SfListView is acted on, and that list is the one scrolled, not necessarily this
            // page's list.
            MessagingCenter.Instance.Subscribe<object, string>(this, Constants.GlobalMessages.SCROLL_UP, (sender, message) =>
             {
                 if (sender is SfListView productList)
                 {
                     Device.BeginInvokeOnMainThread(() =>
                     {
                         // The ContinueWith continuation can run on a thread-pool thread, so the
                         // scroll is posted back to the main thread after the 200 ms wait.
                         Task.Delay(TimeSpan.FromMilliseconds(200)).ContinueWith(action =>
                         {
                             Device.BeginInvokeOnMainThread(() =>
                             {
                                 // An empty data source is skipped, so ScrollTo(0) is only called
                                 // when a first row exists.
                                 if (productList.DataSource.Count > 0)
                                     productList.ScrollTo(0);
                             });

                         });
                     });

                 }
             });
        }

        private View CreateOrderItemView()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5f,
                HasShadow = false
            };
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            // Two rows of 40 units each and two columns: 80 units for the image, with the rest of
            // the width going to the text.
            var itemGrid = new Grid { Padding = new Thickness(0) };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var imageGrid = new Grid();
            Grid.SetRow(imageGrid, 0);
            // The image cell spans both rows, giving 80 units of height for the 75-unit images.
            Grid.SetRowSpan(imageGrid, 2);

            var placeholderImage = new Tellenex.Xam.Controls.TintedImage
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            placeholderImage.SetValue(Image.AspectProperty, Aspect.AspectFit);
            // The placeholder and the product image bind to the same path through the same
            // converter, with opposite parameters "False" and "True", so the converter decides
            // which of the two is visible.
            placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath",
                converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "False"));
            // The extension is run by hand with a null service provider, and its result is cast to
            // ImageSource.
            placeholderImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
            {
                Source = "LanneVan.Resources.Images.products"
            }).ProvideValue(null);
            placeholderImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
            imageGrid.Children.Add(placeholderImage);

            var productImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath",
                converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "True"));
            productImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath",
                converter: (IValueConverter)FindResource("prodImageConverter")));
            imageGrid.Children.Add(productImage);

            itemGrid.Children.Add(imageGrid);

            var nameLabel = new Label
            {
                Padding = new Thickness(0, 10, 0, 0),
                FontSize = 15,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            itemGrid.Children.Add(nameLabel);

            var articleCodeLabel = new Label
            {
                FontSize = 13,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(articleCodeLabel, 1);
            Grid.SetColumn(articleCodeLabel, 1);
            articleCodeLabel.SetBinding(Label.TextProperty, new Binding("ArticleCode"));
            itemGrid.Children.Add(articleCodeLabel);

            var priceLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            // Shares row 1, column 1 with the article code; the End alignment pushes price and
            // count to the right while the code stays on the left.
            Grid.SetRow(priceLayout, 1);
            Grid.SetColumn(priceLayout, 1);

            var priceLabel = new Label
            {
                FontSize = 16,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The Currency converter runs first, and the format then puts a space in front of its
            // result.
            priceLabel.SetBinding(Label.TextProperty, new Binding("Price",
                converter: (IValueConverter)FindResource("Currency"), stringFormat: " {0}"));
            priceLayout.Children.Add(priceLabel);

            var cartCountLabel = new Label
            {
                FontFamily = "SemiBold",
                FontSize = 16,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "0" format shows the count with no decimals, so 3 shows as "x 3" and 2.6 as "x
            // 3".
            cartCountLabel.SetBinding(Label.TextProperty, new Binding("CartCount", stringFormat: "x {0:0}"));
            priceLayout.Children.Add(cartCountLabel);

            itemGrid.Children.Add(priceLayout);

            frame.Content = itemGrid;
            return frame;
        }

        /// <summary>
        /// Page resources win over application resources with the same key. If neither has the key,
        /// null is returned, and the casts above then pass a null converter into the binding.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
