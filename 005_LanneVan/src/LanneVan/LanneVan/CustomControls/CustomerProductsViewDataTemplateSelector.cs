/*
 * Builds the product item view for a list that can show either as tiles or as rows. Both templates
 * are built once per selector, and OnSelectTemplate picks one by reading App.IsGridView at each
 * selection, so the flag must already hold the wanted mode when items are laid out. CreateItem
 * binds the view to the item's picture, name, article code, price and ID. The favourite and cart
 * buttons do not handle their own clicks: RaiseOnOwner walks up the visual parents to a method
 * with a fixed name and calls it.
 */
using System;
using System.Reflection;
using LanneVan.Converters;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class CustomerProductsViewDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Created once in the constructor and reused; each CreateContent call runs CreateItem
        /// again, so every item still gets its own set of views.
        /// </summary>
        readonly DataTemplate gridTemplate;
        readonly DataTemplate listTemplate;

        public CustomerProductsViewDataTemplateSelector()
        {
            gridTemplate = new DataTemplate(() => CreateItem(true));
            listTemplate = new DataTemplate(() => CreateItem(false));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item and container are ignored, so every item in the list gets the same layout,
            // chosen only by the global flag.
            return App.IsGridView ? gridTemplate : listTemplate;
        }

        static View CreateItem(bool isGrid)
        {
            // Tiles get a 150-high image with width -1, which leaves the width to the layout; rows
            // get a fixed 75 by 75 square.
            var image = new Tellenex.Xam.Controls.Image { HeightRequest = isGrid ? 150 : 75, WidthRequest = isGrid ? -1 : 75 };
            image.SetBinding(Image.SourceProperty, new Binding("Picture.ThumbPath", converter: new ProductImageUrlConverter()));
            image.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: new ProductImageIsVisibleConterter(), converterParameter: "True"));

            var name = new Tellenex.Xam.Controls.Label { FontSize = 15, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 2 };
            name.SetBinding(Label.TextProperty, "Name");
            var code = new Tellenex.Xam.Controls.Label { FontSize = 13, LineBreakMode = LineBreakMode.NoWrap };
            code.SetBinding(Label.TextProperty, "ArticleCode");
            var price = new Tellenex.Xam.Controls.Label { FontFamily = "SemiBold", FontSize = 16 };
            // The converter is read from the application resources each time an item view is
            // built, so a "Currency" entry must exist by then or the resource lookup fails.
            price.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)Application.Current.Resources["Currency"]));

            var fav = new MMFavButton { HeightRequest = 30, WidthRequest = 30 };
            fav.SetBinding(MMFavButton.ProductIDProperty, "ID");
            var cart = new MMCartButton { HeightRequest = 30, WidthRequest = 30 };
            cart.SetBinding(MMCartButton.ProductIDProperty, "ID");
            // The handler names are plain strings matched by reflection, so renaming the owner's
            // methods stops these clicks without any compile error.
            fav.Clicked += (s, e) => RaiseOnOwner(fav, "btnFav_Clicked");
            cart.Clicked += (s, e) => RaiseOnOwner(cart, "btnAddToCart_Clicked");
            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { fav, cart } };

            var texts = new StackLayout { Spacing = 2, Children = { name, code, price, buttons } };
            View content;
            if (isGrid)
                content = new StackLayout { Children = { image, texts } };
            else
                content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { image, texts } };
            // Lets the text column take the width left beside the image in the horizontal row
            // layout.
            texts.HorizontalOptions = LayoutOptions.FillAndExpand;
            return new Frame { CornerRadius = 5, HasShadow = false, Padding = 5, Content = content };
        }

        static void RaiseOnOwner(Element sender, string handler)
        {
            // Stops at the first ancestor whose type declares an instance method of that name,
            // public or not; if no ancestor has one, the click does nothing. The method must
            // accept the two arguments passed here, a sender and EventArgs, or Invoke throws.
            for (Element e = sender.Parent; e != null; e = e.Parent)
            {
                var method = e.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(e, new object[] { sender, EventArgs.Empty });
                    return;
                }
            }
        }
    }
}
