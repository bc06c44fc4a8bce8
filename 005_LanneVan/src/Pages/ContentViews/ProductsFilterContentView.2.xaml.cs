/*
 * Builds, in code, the row templates for a list of product filters. Unselected rows show only the
 * filter name. Selected rows add a 40-unit check image in a second column. Each row's label binds
 * to the item's Name through a converter found by key, first in this view's resources and then in
 * the application's.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models.Request;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    public partial class ProductsFilterContentView : ContentView, IContentView
    {
        /// <summary>
        /// Static, so every instance of this view shares one list.
        /// </summary>
        private static List<CustomerProductsFilter> lstFilters = new List<CustomerProductsFilter>();

        private DataTemplate CreateFilterItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The fixed 20-unit second column stays empty in unselected rows.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.Children.Add(CreateFilterNameLabel());
                return grid;
            });
        }

        private DataTemplate CreateSelectedFilterItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.Children.Add(CreateFilterNameLabel());

                var checkImage = new Forms9Patch.Image
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 40,
                    WidthRequest = 40
                };
                var checkSource = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" };
                // The markup extension is invoked directly with no service provider, and the cast
                // throws if its result is not an ImageSource.
                checkImage.Source = (ImageSource)((IMarkupExtension)checkSource).ProvideValue(null);
                Grid.SetColumn(checkImage, 1);
                grid.Children.Add(checkImage);
                return grid;
            });
        }

        private Label CreateFilterNameLabel()
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 0);
            // The converter is looked up again for every label created. If the key is not found,
            // `as` yields null and Name is shown without conversion.
            label.SetBinding(Label.TextProperty, new Binding("Name", converter: FindResource("MultiLanguge") as IValueConverter));
            return label;
        }

        private object FindResource(string key)
        {
            // View-level resources are checked first, so they take precedence over
            // application-level entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
