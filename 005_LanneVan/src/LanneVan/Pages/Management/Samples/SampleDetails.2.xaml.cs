/*
 * Code-behind for a content page that loads its compiled XAML and can build a list item view in
 * code. The view is a rounded frame holding a two-row grid, with a product name above an order
 * name, both bound to the current binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Samples
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleDetails : ContentPage
    {

        public SampleDetails()
        {
            // Loads the compiled XAML layout for this page.
            InitializeComponent();
        }

        #region DataTemplate
        /// <summary>
        /// Builds a new view tree on each call, so each caller gets its own labels and bindings.
        /// </summary>
        private object LoadDataTemplate()
        {
            var productNameLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromRgb(250, 250, 250),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(productNameLabel, 0);
            Grid.SetColumn(productNameLabel, 0);
            // The binding resolves against whatever BindingContext the frame gets; a missing
            // ProductName leaves the label empty instead of throwing.
            productNameLabel.SetBinding(Label.TextProperty, "ProductName");

            // NoWrap keeps the order name on one line without adding an ellipsis.
            var orderNameLabel = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.FromRgb(250, 250, 250),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(orderNameLabel, 1);
            Grid.SetColumn(orderNameLabel, 0);
            orderNameLabel.SetBinding(Label.TextProperty, "OrderName");

            // The single Auto column sizes to the wider label, and the two Star rows each take
            // half of the height.
            var frame = new Frame()
            {
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5,
                HasShadow = false,
                Content = new Grid
                {
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    },
                    Children =
                    {
                        productNameLabel,
                        orderNameLabel
                    }
                }
            };
            // As a dynamic resource, the background follows later changes to that dictionary
            // entry.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
            return frame;
        }
        #endregion
    }
}
