/*
 * Builds list row views in code rather than XAML, one nested class per row template. Each
 * LoadDataTemplate call creates a new Grid. In that Grid a Label shows the bound item's Name.
 * CheckedNameTemplate adds a check image in a fixed right column. NameTemplate leaves its narrower
 * right column empty. ImageTileTemplate only declares a parentValues array and a root reference
 * here.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.ContentViews {
    public partial class ProductsFilterContentView : global::Xamarin.Forms.ContentView, global::Tellenex.Xam.Dialogs.Interfaces.IContentView {
        private sealed partial
        class CheckedNameTemplate {
            internal
            object LoadDataTemplate () {
                // The first column takes the remaining width, so the name label shrinks or grows
                // with the row while the right column stays fixed.
                var grid = new Grid ();
                grid.ColumnDefinitions.Add (new ColumnDefinition ());
                // The 40-unit column matches the image's 40 by 40 request, so the check mark sits
                // flush right inside its 10-unit right margin.
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (40) });

                var nameLabel = new Label ();
                Grid.SetColumn (nameLabel, 0);
                nameLabel.Margin = new Thickness (10, 0, 0, 0);
                nameLabel.FontSize = 18;
                // The binding path is resolved against each row's BindingContext, so the item type
                // needs a Name property for text to appear.
                nameLabel.SetBinding (Label.TextProperty, "Name");
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add (nameLabel);

                var checkImage = new global::Forms9Patch.Image ();
                Grid.SetColumn (checkImage, 1);
                checkImage.Margin = new Thickness (0, 0, 10, 0);
                checkImage.Fill = global::Forms9Patch.Fill.Fill;
                checkImage.HeightRequest = 40;
                var imageExtension = new global::LanneVan.ImageMultiResourceExtension ();
                imageExtension.Source = "LanneVan.Resources.Images.check";
                // Calls the markup extension directly with no service provider to turn the
                // embedded resource name into an ImageSource.
                checkImage.Source = (ImageSource)((global::Xamarin.Forms.Xaml.IMarkupExtension)imageExtension).ProvideValue (null);
                checkImage.WidthRequest = 40;
                grid.Children.Add (checkImage);

                return grid;
            }
        }

        private sealed
        class NameTemplate {
            internal object[] parentValues;
            internal ProductsFilterContentView root;
            public NameTemplate () {
            }

            internal
            object LoadDataTemplate () {
                var grid = new Grid ();
                grid.ColumnDefinitions.Add (new ColumnDefinition ());
                // Nothing is placed in this 20-unit column, so it only reserves space on the
                // right.
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20) });

                var nameLabel = new Label ();
                Grid.SetColumn (nameLabel, 0);
                nameLabel.Margin = new Thickness (10, 0, 0, 0);
                nameLabel.FontSize = 18;
                nameLabel.SetBinding (Label.TextProperty, "Name");
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add (nameLabel);

                return grid;
            }
        }

        private sealed partial
        class ImageTileTemplate {
            internal object[] parentValues;
            internal ProductsFilterContentView root;
            public ImageTileTemplate () {
            }
        }
    }
}
