/*
 * Builds the new-product page from compiled XAML and provides static factories for list item
 * views. The plain and selected factories each wrap a fresh name grid in a padded, shadowless
 * frame. The selected view also takes its background from a resource key.
 */
using Tellenex.Xam.Controls;
using LanneVan.CustomControls;
using LanneVan.Models.LanneVan;
using LanneVan.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PageRestart = LanneVan.ApplicationRestart;
using Tellenex.Xam.Controls.Behaviors;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewProductPage : ContentPage
    {
        public NewProductPage()
        {
            // Loads the compiled XAML layout, so named elements are only usable after this call.
            InitializeComponent();
        }

        private static object CreateListItemView()
        {
            return new Frame
            {
                Padding = new Thickness(5, 2, 5, 5),
                CornerRadius = 5,
                HasShadow = false,
                Content = CreateNameGrid()
            };
        }

        private static object CreateSelectedListItemView()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 5),
                CornerRadius = 5,
                HasShadow = false
            };
            // A dynamic resource keeps the colour in step with runtime changes to the resource
            // dictionary.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
            frame.Content = CreateNameGrid();
            return frame;
        }

        /// <summary>
        /// A new grid is built per call because one view cannot sit inside two frames.
        /// </summary>
        private static Grid CreateNameGrid()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var nameLabel = new Label
            {
                FontSize = 18,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            // The "Name" path resolves against the binding context the label inherits from its
            // frame.
            nameLabel.SetBinding(Label.TextProperty, "Name");

            grid.Children.Add(nameLabel);
            return grid;
        }
    }
}
