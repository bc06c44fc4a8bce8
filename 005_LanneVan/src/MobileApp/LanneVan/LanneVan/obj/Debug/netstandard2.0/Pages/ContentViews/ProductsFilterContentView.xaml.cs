/*
 * Builds three row layouts in code for item lists, each returned as a fresh Grid from its own
 * LoadDataTemplate call, so no view is shared between rows. Every layout has a stretching first
 * column holding a bound 18-point label inset 10 units from the left, plus a fixed-width second
 * column. Only the checked layout fills that second column, with a 40 by 40 image. The templates
 * share no state and can be called in any order.
 */
#pragma warning disable 1591, 0169, 1573, 1574, 1587

#pragma warning disable 1591

namespace LanneVan.Pages.ContentViews {
    
    
    public partial class ProductsFilterContentView : global::Xamarin.Forms.ContentView, global::Tellenex.Xam.Dialogs.Interfaces.IContentView {
        
        private sealed class CheckedNameItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The first column keeps the default star width and takes whatever the fixed
                // 40-unit second column leaves.
                Xamarin.Forms.Grid rootgrid = new Xamarin.Forms.Grid();
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(40) });

                Xamarin.Forms.Label nameLabel = new Xamarin.Forms.Label();
                Xamarin.Forms.Grid.SetColumn(nameLabel, 0);
                nameLabel.Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0);
                nameLabel.FontSize = 18;
                // The "Name" path is not checked here; it is resolved against whatever
                // BindingContext the returned row later receives.
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                nameLabel.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                rootgrid.Children.Add(nameLabel);

                Forms9Patch.Image checkImage = new Forms9Patch.Image();
                Xamarin.Forms.Grid.SetColumn(checkImage, 1);
                // The right margin of 10 mirrors the label's left inset, so the row is padded
                // equally on both sides.
                checkImage.Margin = new Xamarin.Forms.Thickness(0, 0, 10, 0);
                checkImage.Fill = Forms9Patch.Fill.Tile;
                checkImage.HeightRequest = 40;
                LanneVan.Pages.ImageMultiResourceExtension checkImageSource = new LanneVan.Pages.ImageMultiResourceExtension();
                checkImageSource.Source = "LanneVan.Resources.Images.check";
                // ProvideValue gets a null service provider, and the cast throws
                // InvalidCastException if the result is not an ImageSource.
                checkImage.Source = (Xamarin.Forms.ImageSource)checkImageSource.ProvideValue(null);
                checkImage.WidthRequest = 40;
                rootgrid.Children.Add(checkImage);
                return rootgrid;
            }
        }
        
        private sealed class NameItemTemplate
        {
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.Grid rootgrid = new Xamarin.Forms.Grid();
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
                // Nothing is placed in this 20-unit column, so it only keeps the label's text
                // clear of the right edge.
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20) });

                Xamarin.Forms.Label nameLabel = new Xamarin.Forms.Label();
                Xamarin.Forms.Grid.SetColumn(nameLabel, 0);
                nameLabel.Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0);
                nameLabel.FontSize = 18;
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                nameLabel.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                rootgrid.Children.Add(nameLabel);
                return rootgrid;
            }
        }
        
        private sealed class KeyItemTemplate
        {
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.Grid rootgrid = new Xamarin.Forms.Grid();
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
                // The 40-unit column stays empty, which keeps the text width equal to that of the
                // checked layout.
                rootgrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(40) });

                Xamarin.Forms.Label keyLabel = new Xamarin.Forms.Label();
                Xamarin.Forms.Grid.SetColumn(keyLabel, 0);
                keyLabel.Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0);
                keyLabel.FontSize = 18;
                // Binds to "Key" instead of "Name", so this template suits items that expose a Key
                // property.
                keyLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Key");
                keyLabel.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                rootgrid.Children.Add(keyLabel);
                return rootgrid;
            }
        }
    }
}
#pragma warning restore 1591
