/*
 * Builds the item template for the sample details page: a light grey rounded frame holding a
 * two-row grid, with the bound ProductName in bold above the bound OrderName. The template is a
 * factory, so each item gets its own grid, labels and frame. The page also holds a one-slot
 * semaphore, and its private constructor loads the XAML layout.
 */
namespace LanneVan.Pages.Management.Samples
{
    using System.Threading;
    using Microsoft.AppCenter.Crashes;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleDetails : ContentPage
    {
        /// <summary>
        /// Starts with one free slot, so at most one caller can hold it at a time.
        /// </summary>
        private SemaphoreSlim refreshing = new SemaphoreSlim(1);

        private SampleDetails()
        {
            this.InitializeComponent();
        }

        private DataTemplate CreateSampleItemTemplate()
        {
            // The lambda runs for each displayed item, so no view is shared, and bindings resolve
            // against each item's own context.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5d
                };
                // One auto-width column sizes to the label text; the two star rows split the
                // height evenly.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var productLabel = new Tellenex.Xam.Controls.Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Medium",
                    FontSize = 18d,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                productLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("ProductName"));
                Grid.SetRow(productLabel, 0);
                Grid.SetColumn(productLabel, 0);
                grid.Children.Add(productLabel);

                // NoWrap keeps the order name on one line in the second row.
                var orderLabel = new Xamarin.Forms.Label
                {
                    FontSize = 16d,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderName"));
                Grid.SetRow(orderLabel, 1);
                Grid.SetColumn(orderLabel, 0);
                grid.Children.Add(orderLabel);

                return new Frame
                {
                    Padding = new Thickness(5d, 2d, 5d, 2d),
                    BackgroundColor = Color.FromRgb(240, 240, 240),
                    CornerRadius = 5f,
                    HasShadow = false,
                    Content = grid
                };
            });
        }
    }
}
