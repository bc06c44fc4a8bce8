/*
 * Builds the customer home screen in code as a scrolling stack of framed sections. Each section is
 * a grid with a fixed header row above a content row. Most sections hold a Syncfusion list whose
 * ItemsSource binds to a path on the inherited BindingContext. Each list's item views come from
 * the Load… delegate passed to it. InitializeComponent assigns the list and panel fields, so it
 * must run before anything reads them.
 */
using System;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Home : ContentView
    {
        private SfListView lstFeaturedProducts;
        /// <summary>
        /// This is the only section frame kept in a field, and it starts hidden.
        /// </summary>
        private Frame pnlProductViewHistory;
        private SfListView lstProductHistory;
        private SfListView lstCategories;
        private SfListView lstBrands;
        private SfListView lstPartTypes;

        private void InitializeComponent()
        {
            var sections = new StackLayout { Padding = new Thickness(5) };

            lstFeaturedProducts = CreateHorizontalList(75, "Products", LoadFeaturedProductItem);
            var featuredGrid = CreateSectionGrid(new GridLength(135));
            featuredGrid.Children.Add(CreateHeader("Featured Products"), 0, 0);
            featuredGrid.Children.Add(lstFeaturedProducts, 0, 1);
            var featuredFrame = CreateSectionFrame(true);
            featuredFrame.Content = featuredGrid;
            sections.Children.Add(featuredFrame);

            lstProductHistory = CreateHorizontalList(100, "Items", LoadProductHistoryItem);
            var historyGrid = CreateSectionGrid(new GridLength(135));
            historyGrid.Children.Add(CreateHeader("Last Viewed Products"), 0, 0);
            historyGrid.Children.Add(lstProductHistory, 0, 1);
            pnlProductViewHistory = CreateSectionFrame(false);
            pnlProductViewHistory.Content = historyGrid;
            sections.Children.Add(pnlProductViewHistory);

            var releasedGrid = CreateSectionGrid(GridLength.Auto);
            releasedGrid.Children.Add(new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 16,
                Text = Translate("Just Released")
            });
            var releasedFrame = CreateSectionFrame(false);
            releasedFrame.Content = releasedGrid;
            sections.Children.Add(releasedFrame);

            lstCategories = CreateGridList(120, 130, LoadCategoryItem);
            var categoriesGrid = CreateSectionGrid(GridLength.Star);
            categoriesGrid.Children.Add(CreateHeader("Shop By Categories"), 0, 0);
            categoriesGrid.Children.Add(lstCategories, 0, 1);
            var categoriesFrame = CreateSectionFrame(true);
            categoriesFrame.Content = categoriesGrid;
            sections.Children.Add(categoriesFrame);

            lstBrands = CreateGridList(125, 135, LoadBrandItem);
            var brandsGrid = CreateSectionGrid(GridLength.Star);
            brandsGrid.Children.Add(CreateHeader("Shop by Brand"), 0, 0);
            brandsGrid.Children.Add(lstBrands, 0, 1);
            var brandsFrame = CreateSectionFrame(true);
            brandsFrame.Content = brandsGrid;
            sections.Children.Add(brandsFrame);

            lstPartTypes = CreateGridList(125, 135, LoadPartTypeItem);
            lstPartTypes.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var partTypesGrid = CreateSectionGrid(GridLength.Star);
            partTypesGrid.Children.Add(CreateHeader("Part Types"), 0, 0);
            partTypesGrid.Children.Add(lstPartTypes, 0, 1);
            var partTypesFrame = CreateSectionFrame(true);
            partTypesFrame.Content = partTypesGrid;
            sections.Children.Add(partTypesFrame);

            Content = new ScrollView { Content = sections };
        }

        private static Frame CreateSectionFrame(bool isVisible)
        {
            // IsVisible shows or hides a whole section; the history and "Just Released" frames
            // start hidden.
            return new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5f,
                HasShadow = false,
                IsVisible = isVisible
            };
        }

        private static Grid CreateSectionGrid(GridLength contentHeight)
        {
            var grid = new Grid();
            // The header row is always 30 units high. The content row uses the caller's height:
            // 135 for the horizontal lists, Auto for the label-only section, and Star for the grid
            // lists.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = contentHeight });
            return grid;
        }

        private static Tellenex.Xam.Controls.Label CreateHeader(string text)
        {
            return new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                Text = Translate(text),
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        private static string Translate(string text)
        {
            // Resolves the text through MLExtension as a markup extension, passing no service
            // provider, and casts the result to string.
            return (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
        }

        private static SfListView CreateHorizontalList(double itemSize, string itemsPath, Func<object> loadItem)
        {
            var list = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                ItemSize = itemSize,
                ItemSpacing = new Thickness(5),
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                ItemTemplate = new DataTemplate(loadItem)
            };
            // The path is resolved against the list's BindingContext, so the featured list reads
            // "Products" and the history list reads "Items".
            list.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            return list;
        }

        private static SfListView CreateGridList(double heightRequest, double itemSize, Func<object> loadItem)
        {
            var list = new SfListView
            {
                AutoFitMode = AutoFitMode.None,
                HeightRequest = heightRequest,
                ItemSize = itemSize,
                ItemSpacing = new Thickness(5),
                Orientation = Syncfusion.ListView.XForms.Orientation.Vertical,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                LayoutManager = new Syncfusion.ListView.XForms.GridLayout { SpanCount = 3 },
                ItemTemplate = new DataTemplate(loadItem)
            };
            list.SetBinding(SfListView.ItemsSourceProperty, "Items");
            return list;
        }
    }
}
