/*
 * Drives a sale screen: a quantity typed into txtShopItems creates a NewSaleViewModel as the
 * page's BindingContext, and the plus, minus and entry handlers then read and write that view
 * model's CartCount and row total. The handlers cast BindingContext to NewSaleViewModel and use it
 * without a check, so a valid quantity must be entered first. The increase handler also refills
 * the items source of stkShoppingCart with formatted copies of the view model's cart items.
 * LoadDataTemplate builds a cart-row view in code and wires its buttons and entry to these same
 * handlers. Two helpers load embedded images and look up resources for that template.
 */
namespace LanneVan.Pages.Shop
{
    using Tellenex.Xam.Controls.Dialogs;
    using Tellenex.Xam.Core.Pages.Modal;
    using LanneVan.Core.Managers;
    using LanneVan.Models;
    using LanneVan.Pages.Models.ResourcesResponse;
    using LanneVan.Resources;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using ViewModels.Shop;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Class NewSalePage.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class NewSalePage : ContentPage
    {
        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NewSalePage"/> class.
        /// </summary>
        public NewSalePage()
        {
            InitializeComponent();
            // Each Completed event with an integer in the field replaces the whole view model with
            // a new one built from that count. Any state the previous view model held is dropped,
            // and text that does not parse leaves the current context unchanged.
            txtShopItems.Completed += (object sender, EventArgs e) =>
            {
                if (int.TryParse(txtShopItems.Text, out int count))
                    BindingContext = new NewSaleViewModel(this, count);
            };
        }
        #endregion
        #region Events

        /// <summary>
        /// Handles the Clicked event of the btnIncreaseCount control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnIncreaseCount_Clicked(object sender, EventArgs e)
        {
            // A null result here means no quantity has been accepted yet, and the member accesses
            // below would then throw.
            var vm = ((BindingContext as NewSaleViewModel));
            // If the text does not parse, TryParse sets qt to 0, so the first press proposes a
            // quantity of 1.
            int.TryParse(txtShopItems.Text, out int qt);
            // The limit is exclusive: with MaximumSelectableQuantity 10 and a field showing 9, qt
            // becomes 10, fails the check, and the field stays at 9.
            qt = qt + 1;
            // Validazione della quantità massima acquistabile.
            if (qt < vm.MaximumSelectableQuantity)
            {
                txtShopItems.Text = qt.ToString();
                vm.CartCount = qt;
            }
            // The cart list is rebuilt on every press, even when the check above rejected the new
            // quantity. The cast assumes the layout's items source was set to an
            // ObservableCollection<ShopItem>.
            var itemsToAdd = (BindableLayout.GetItemsSource(stkShoppingCart) as ObservableCollection<ShopItem>);
            // Clearing and re-adding inside the same collection keeps the layout bound to it, and
            // it redraws its rows from the new items.
            itemsToAdd.Clear();
            foreach (var item in vm.ShoppingCartItems)
            {
                // Each copy gets its prices turned into display text. "12.5" becomes "€ 12.50"
                // when the current culture uses a dot as decimal separator, because double.Parse
                // and ToString("F2") both follow the current culture. CanBeDeleted is forced to
                // false whatever the source item held.
                ShopItem itm = new ShopItem
                {
                    OrderName = item.OrderName,
                    BackgroundColor = item.BackgroundColor,
                    TextColor = item.TextColor,
                    OemCode = item.OemCode,
                    FontSize = item.FontSize,
                    DiscountPrice = "€ " + double.Parse(item.DiscountPrice).ToString("F2"),
                    IsDiscount = item.IsDiscount,
                    Price = "€ " + double.Parse(item.Price).ToString("F2"),
                    Name = item.Name,
                    Prices = item.Prices,
                    Picture = item.Picture,
                    ProductCode = item.ProductCode,
                    Categories = item.Categories,
                    Order = item.Order,
                    CartCount = item.CartCount,
                    TintColor = item.TintColor,
                    Units = item.Units,
                    CanBeDeleted = false
                };
                itemsToAdd.Add(itm);
            }

            // Debug.WriteLine is compiled only into DEBUG builds; it logs the size of the rebuilt
            // list.
            System.Diagnostics.Debug.WriteLine("Count :" + (BindableLayout.GetItemsSource(stkShoppingCart) as ObservableCollection<ShopItem>).Count);
        }

        /// <summary>
        /// Handles the Clicked event of the btnDecraseCount control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnDecraseCount_Clicked(object sender, EventArgs e)
        {
            var vm = ((BindingContext as NewSaleViewModel));
            // A field that does not parse yields 0, which fails the check below, so the press does
            // nothing.
            int.TryParse(txtShopItems.Text, out int qt);
            // Validazione dell'inserimento del valore almeno = 1.
            if (qt > 1)
            {
                // The quantity never goes below 1: with the field at 2 it becomes 1, and at 1
                // further presses do nothing. Unlike the increase handler, the cart list is not
                // rebuilt here.
                qt = qt - 1;
                txtShopItems.Text = qt.ToString();
                vm.CartCount = qt;
            }
        }

        /// <summary>
        /// Handles the Clicked event of the btnRemoveFromCart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnRemoveFromCart_Clicked(object sender, EventArgs e)
        {
            // Only acts when the sender is an ImageButton whose BindingContext is a ShopItem; any
            // other sender is ignored.
            if ((sender as ImageButton)?.BindingContext is ShopItem)
            {
                ShopItem product = ((sender as ImageButton).BindingContext as ShopItem);
                // The removed row's ShopItem comes from the tapped button's BindingContext, the
                // item the row was bound to, and is passed on with the "delete" action.
                OnCartItemRemoved(this, product, "delete");
            }
        }
        /// <summary>
        /// Handles the Completed event of the txtCount control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtCount_Completed(object sender, EventArgs e)
        {
            // Used below without a null check, so this handler also needs a view model to be in
            // place.
            var vm = ((BindingContext as NewSaleViewModel));

            // Only text made entirely of digits counts as a quantity. Signs, separators or spaces
            // such as "-3" or "2.5" fall to the else branch, and empty text is left untouched.
            if (!string.IsNullOrEmpty(((sender as Entry).Text)) && (sender as Entry).Text.All(char.IsDigit))
            {
                // The typed value is mirrored into the page's txtShopItems field, which the plus
                // and minus handlers read.
                txtShopItems.Text = ((sender as Entry).Text);
                if (int.TryParse(txtShopItems.Text, out int newPrice))
                {
                    // newPrice holds the quantity, not a price. Example: PriceUnitValue 1.199 and
                    // quantity 3 give 3.597, which rounds to 3.60 below.
                    double ultraprecisePriceUnitValue = vm.PriceUnitValue * double.Parse(newPrice.ToString());
                    vm.TotalRowPrice = Math.Round(ultraprecisePriceUnitValue, 2);
                    // Formatting goes through the application's MainPage cast to MainPage, so this
                    // line requires the app's root page to be that type.
                    vm.TotalRowPriceFormatted = ((MainPage)Application.Current.MainPage).SetLocalCulture(vm.TotalRowPrice);
                }
            }
            else if (!string.IsNullOrEmpty(((sender as Entry).Text)))
            {
                (sender as Entry).Text = 1.ToString();
            }
        }
        #endregion
        #region Template

        /// <summary>
        /// Loads the data template.
        /// </summary>
        /// <returns>View.</returns>
        private View LoadDataTemplate()
        {
            // Placeholder product image from embedded resources, tinted through the dynamic
            // "ImageTintcolor" resource so it follows theme changes.
            var productImage = new Tellenex.Xam.Controls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75,
                Source = LoadImageResource("LanneVan.Resources.Images.products"),
                WidthRequest = 75
            };
            // This image and the thumbnail below bind the same Picture.ThumbPath through
            // prodImageIsVisibleConverter, with parameters "False" and "True" respectively.
            productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"), converterParameter: "False"));
            productImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");

            var thumbnail = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            thumbnail.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"), converterParameter: "True"));
            thumbnail.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindStaticResource("prodImageConverter")));

            var imageStack = new StackLayout
            {
                Children = { productImage, thumbnail }
            };
            // The image stack has no column set, so it sits in column 0 (90 wide) of row 1.
            Grid.SetRow(imageStack, 1);

            //Name
            var nameLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 15,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)FindStaticResource("MultiLanguge")));

            var removeButton = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 30,
                Source = LoadImageResource("LanneVan.Resources.Images.ios.clear_shopping_cart_128px"),
                WidthRequest = 30
            };
            Grid.SetColumn(removeButton, 1);
            removeButton.Clicked += btnRemoveFromCart_Clicked;
            removeButton.SetDynamicResource(Tellenex.Xam.Controls.ToolButton.TintColorProperty, "FooterMenuSelectedItemColor");

            // The name takes the star column and the remove button the fixed 40-wide column; the
            // grid spans all three outer columns of row 0.
            var nameGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = 40 }
                },
                Children = { nameLabel, removeButton }
            };
            Grid.SetRow(nameGrid, 0);
            Grid.SetColumn(nameGrid, 0);
            Grid.SetColumnSpan(nameGrid, 3);

            var orderNameLabel = new Label
            {
                FontSize = 13,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Start
            };
            orderNameLabel.SetBinding(Label.TextProperty, "OrderName");

            var oemCodeLabel = new Label
            {
                FontSize = 11,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Start
            };
            oemCodeLabel.SetBinding(Label.TextProperty, "OemCode");

            var codeStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 2,
                Children = { orderNameLabel, oemCodeLabel }
            };
            Grid.SetRow(codeStack, 1);
            Grid.SetColumn(codeStack, 1);
            Grid.SetColumnSpan(codeStack, 2);

            //Frame Discount Price
            var discountPriceLabel = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(0, -35, 0, 0),
                Padding = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.FromRgb(229, 57, 53),
                FontFamily = "SemiBold",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = (Color)FindStaticResource("TextOnDarkColors"),
                TextDecorations = TextDecorations.Strikethrough,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The discount label, price label and quantity grid all occupy row 2, columns 1 to 2,
            // and are drawn on top of one another.
            Grid.SetRow(discountPriceLabel, 2);
            Grid.SetColumn(discountPriceLabel, 1);
            Grid.SetColumnSpan(discountPriceLabel, 2);
            discountPriceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDiscount");
            discountPriceLabel.SetBinding(Label.TextProperty, new Binding("DiscountPrice", converter: (IValueConverter)FindStaticResource("Currency"), stringFormat: "{0}"));

            //Prezzo
            var priceLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(priceLabel, 2);
            Grid.SetColumn(priceLabel, 1);
            Grid.SetColumnSpan(priceLabel, 2);
            // The Currency converter's output is wrapped by the format "{0}/pcs", giving a
            // per-piece price.
            priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindStaticResource("Currency"), stringFormat: "{0}/pcs"));

            //Change number piece
            var decreaseButton = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 25,
                Source = LoadImageResource("LanneVan.Resources.Images.ios.minus_sign_128px"),
                WidthRequest = 25
            };
            Grid.SetColumn(decreaseButton, 1);
            decreaseButton.Clicked += btnDecraseCount_Clicked;
            decreaseButton.SetDynamicResource(Tellenex.Xam.Controls.ToolButton.TintColorProperty, "OptionButtonTintColor");

            // MaxLength 4 caps typed quantities at 9999. The StyleId and the name registered below
            // both use "txtShopItems".
            var quantityEntry = new Tellenex.Xam.Controls.ExtendedEntry
            {
                StyleId = "txtShopItems",
                CornerRadius = 10,
                EnableCustomStyle = true,
                FocusBorderColor = Xamarin.Forms.Color.Transparent,
                FontSize = 15,
                Gravity = Tellenex.Xam.Controls.Enums.GravityAlignment.Center,
                HeightRequest = 25,
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                MaxLength = 4,
                ReturnType = ReturnType.Done,
                StrokeColor = Xamarin.Forms.Color.Transparent,
                TextPadding = new Thickness(0, 0, 0, 20)
            };
            Grid.SetColumn(quantityEntry, 2);
            quantityEntry.Completed += txtCount_Completed;
            // TwoWay binding writes the typed text back to the row item's CartCount as well as
            // showing it.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("CartCount", BindingMode.TwoWay));

            var increaseButton = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 25,
                Source = LoadImageResource("LanneVan.Resources.Images.ios.plus_128px"),
                WidthRequest = 25
            };
            Grid.SetColumn(increaseButton, 3);
            increaseButton.Clicked += btnIncreaseCount_Clicked;
            increaseButton.SetDynamicResource(Tellenex.Xam.Controls.ToolButton.TintColorProperty, "OptionButtonTintColor");

            // The star column 0 stays empty, leaving the left part of the row for the price label
            // that shares this cell. The buttons take the two 40-wide columns and the entry the
            // 60-wide one between them.
            var quantityGrid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = 60 },
                    new ColumnDefinition { Width = 40 }
                },
                Children = { decreaseButton, quantityEntry, increaseButton }
            };
            Grid.SetRow(quantityGrid, 2);
            Grid.SetColumn(quantityGrid, 1);
            Grid.SetColumnSpan(quantityGrid, 2);

            // Rows are 40, 30 and 30 high; columns are 90 for the image, star for the text, and 50
            // for the right edge.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 30 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 90 },
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = 50 }
                },
                Children = { imageStack, nameGrid, codeStack, discountPriceLabel, priceLabel, quantityGrid }
            };

            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };

            // Each generated frame gets its own name scope, so the entry registered as
            // "txtShopItems" resolves within that row. Repeated rows do not clash over the same
            // name.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(frame, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("txtShopItems", quantityEntry);

            return frame;
        }

        /// <summary>
        /// Loads an image from the embedded resources.
        /// </summary>
        /// <param name="source">The resource name.</param>
        /// <returns>ImageSource.</returns>
        private static ImageSource LoadImageResource(string source)
        {
            // The markup extension is invoked directly with no service provider. Its result is
            // cast to ImageSource, so the source name must be a dotted embedded-resource path.
            return (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);
        }

        /// <summary>
        /// Finds a resource in the page or in the application resources.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <returns>The resource value.</returns>
        private object FindStaticResource(string key)
        {
            // Page-level resources take precedence, so a key defined both here and in the
            // application resolves to the page's value.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // Falls back to the application dictionary, whose indexer throws KeyNotFoundException
            // when the key is missing there too.
            return Application.Current.Resources[key];
        }
        #endregion
    }
}
