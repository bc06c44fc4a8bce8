/*
 * Builds the item views for the customer home lists. Featured products and product history both
 * use the view's LoadDataTemplate. Categories, brands and part types share one name tile, so any
 * item with a Name property fits it.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Customer.ContentViews
{
    public partial class CustomerView_Home
    {
        object LoadFeaturedProductItem()
        {
            return LoadDataTemplate().CreateContent();
        }

        object LoadProductHistoryItem()
        {
            return LoadDataTemplate().CreateContent();
        }

        object LoadCategoryItem()
        {
            return CreateNameTile();
        }

        object LoadBrandItem()
        {
            return CreateNameTile();
        }

        object LoadPartTypeItem()
        {
            return CreateNameTile();
        }

        static View CreateNameTile()
        {
            // Every tile gets the same embedded image, which is not bound to the item; only the
            // name changes between tiles.
            var image = new Tellenex.Xam.Controls.TintedImage { Aspect = Aspect.AspectFit, HeightRequest = 60, Source = ImageExtension.FromResource("LanneVan.Resources.Images.products") };
            // A dynamic resource, so the tint follows later changes to "ImageTintcolor" without
            // rebuilding the tile.
            image.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");

            var name = new Tellenex.Xam.Controls.Label { FontFamily = "Medium", FontSize = 14, HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
            // The path "Name" is resolved against each item's BindingContext when the tile is
            // placed in a list.
            name.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");

            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false,
                Content = new StackLayout { Children = { image, name } }
            };
            // The background also stays linked to its resource key, like the tint above.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
            return frame;
        }
    }
}
