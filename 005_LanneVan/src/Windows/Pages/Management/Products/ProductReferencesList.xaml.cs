/*
 * Shows a page bound to the product list, minus every item whose MadeIn equals "Internet", and
 * handles the hardware back button by popping the page itself. A static factory builds a
 * DataTemplate for one product: a padded frame holding a two-row grid, with the article code and
 * order name on top and the wrapping name below.
 */
using LanneVan.DataModels;
using LanneVan.Scripts;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReferencesList : ContentPage
    {
        public ProductReferencesList()
        {
            this.InitializeComponent();

            // ObtenerProductos runs once here, but Where is deferred, so the filter runs whenever
            // the binding enumerates the sequence.
            this.BindingContext = ConstantesYUtilidades.ObtenerProductos().Where(p => !p.MadeIn.Equals("Internet"));
        }

        protected override bool OnBackButtonPressed()
        {
            // PopAsync is not awaited, so true is returned at once, and true marks the press as
            // handled so the default back handling does not also act.
            this.Navigation.PopAsync();
            return true;
        }

        private static DataTemplate CreateReferenceTemplate()
        {
            return new DataTemplate(() =>
            {
                // NoWrap keeps the header on one line, so long codes or order names are clipped
                // rather than making the row taller.
                var codeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The property name is resolved against each bound item at runtime.
                codeLabel.SetBinding(Label.TextProperty, "ArticleCode");

                var orderNameLabel = new Label
                {
                    FontSize = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderNameLabel.SetBinding(Label.TextProperty, "OrderName");

                var spacerLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Text = " "
                };

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(headerLayout, 0);
                headerLayout.Children.Add(codeLabel);
                headerLayout.Children.Add(orderNameLabel);
                headerLayout.Children.Add(spacerLabel);

                var nameLabel = new Label
                {
                    FontSize = 17,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Without this, the layout would take the default row 0 and overlap the header.
                Grid.SetRow(nameLayout, 1);
                nameLayout.Children.Add(nameLabel);

                var grid = new Grid();
                // Two equal star rows split the grid's height, giving the header and the name half
                // each.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.Children.Add(headerLayout);
                grid.Children.Add(nameLayout);

                return new Frame
                {
                    Padding = new Thickness(5, 2, 5, 2),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };
            });
        }
    }
}
