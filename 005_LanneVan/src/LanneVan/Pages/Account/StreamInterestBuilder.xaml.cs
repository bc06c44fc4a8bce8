/*
 * Shows a view model's translations as framed cards and overlays a hidden product panel driven by
 * a search bar. The constructor inflates the XAML and then calls InitForm. InitForm makes the view
 * model the BindingContext, wraps its Translations in a grouped, lazily loaded SourceList and
 * hooks NeedsRefresh, then calls InitLayout. InitLayout gives the main list the card template from
 * LoadDataTemplate, wires the search bar to the view model and to the SourceList, and builds the
 * panel from the search bar's filtered items. The Products list is shared by the search command
 * and the refresh handler.
 */
using Xamarin.Essentials;
using System.ComponentModel;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using LanneVan.Models;
using LanneVan.Pages.Account.ViewModel;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
	public partial class StreamInterestBuilder : ContentPage
	{
        #region Fields
        /// <summary>
        /// Kept alongside BindingContext so that layouts built in code can take the same view model
        /// as their own binding context.
        /// </summary>
        public StreamInterestViewModel ViewModel { get; set; }
        /// <summary>
        /// Source list over the view model's translations; the search command and the NeedsRefresh
        /// handler both act on it, so it is set only once InitForm has run.
        /// </summary>
        public SourceList<Product> Products;

        #region Layouts
        /// <summary>
        /// Panel of filtered search results; InitLayout creates it, adds it to the root grid and
        /// leaves it hidden.
        /// </summary>
        private StackLayout ProductSearchLayout;
        #endregion
        #endregion

        #region Constructor
        public StreamInterestBuilder (StreamInterestViewModel viewModel)
		{
			// Must run first, because InitForm and InitLayout use ContentMainList, ProductsSearch
			// and the page's Content grid, which the XAML creates.
			InitializeComponent ();

            InitForm(viewModel);
		}
        #endregion
        #region Methods
        private void InitForm(StreamInterestViewModel viewModel)
        {
            ViewModel = viewModel;
            // Every binding path below that has no explicit source, such as Translations,
            // SearchTerm and Products, resolves against this view model.
            BindingContext = viewModel;
            

            #region Products
            // Wraps the view model's Translations, which is why the key selector below reads each
            // item as a Translation.
            Products = new SourceList<Product>(viewModel.Translations);

            // Groups by the first character of each product name: "Apple" and "Avocado" share
            // group 'A' while "Banana" goes to 'B'; the key is a char, so 'a' and 'A' form
            // separate groups.
            Products.GroupDescriptors.Add(new GroupDescriptor()
            {
                KeySelector = (obj) =>
                {
                    return (obj as Translation).Product.Name[0];
                }
            });
            Products.IsLazyLoading = true;
            Products.IsInfiniteLoading = true;
            // Load-more callback: it returns at once while IsBusy is set, so overlapping requests
            // are ignored, and otherwise marks the list busy.
            Products.TaskLoadMore = (obj) =>
            {
                if (Products.IsBusy) return;
                Products.IsBusy = true;
            };
            Products.MaxPages = 1000;
            // On each refresh signal the list refreshes its items, and every item in the data
            // source then requests change notifications. The loop runs as soon as RefreshItemAsync
            // returns, without awaiting it.
            ViewModel.NeedsRefresh += (sender, args) =>
            {
                Products.RefreshItemAsync();
                foreach (var item in Products.DataSource)
                    item.RequestNotifyChanges();
            };
            #endregion


            InitLayout();
        }

        private void InitLayout()
        {
            #region Set Data Templates
            // Each translation in the main list is drawn with the card built in LoadDataTemplate.
            ContentMainList.ItemTemplate = LoadDataTemplate();
            #endregion

            #region ContentMainList
            // One-way, so the list follows Translations on the view model and never writes back to
            // it.
            ContentMainList.SetBinding(SfListView.ItemsSourceProperty, new Binding("Translations", BindingMode.OneWay));
            #endregion

            #region SearchBar
            // OneWayToSource pushes what the user types into the view model's SearchTerm; changes
            // made to SearchTerm in the view model do not reach the bar.
            ProductsSearch.SetBinding(FilteredSearchBar.QueryProperty, new Binding("SearchTerm", BindingMode.OneWayToSource));
            // The path Products resolves on the view model, not on this page's Products field.
            ProductsSearch.SetBinding(FilteredSearchBar.DataSourceProperty, new Binding("Products", BindingMode.OneWay));
            // The submitted query string is passed to the page's Products list through
            // UpdateSearchQuery.
            ProductsSearch.SearchCommand = new Command<string>(
                (sender) =>
                {
                    Products.UpdateSearchQuery(sender);
                });
            #endregion

            #region InitializeSearchListView
            // Given the view model directly so that its BackgroundColor binding resolves as soon
            // as it is created, before it joins the page's grid.
            ProductSearchLayout = new StackLayout { BindingContext = ViewModel};

            // Picker.BackgroundColorProperty is the property inherited from VisualElement, so this
            // binding sets the StackLayout's own background.
            ProductSearchLayout.SetBinding(Picker.BackgroundColorProperty, new Binding("BackgroundColor", BindingMode.OneWay));


            // One child is generated for each item in the search bar's FilteredItems collection,
            // using the template below.
            BindableLayout.SetItemsSource(ProductSearchLayout, ProductsSearch.FilteredItems);
            // Each result row shows the bold product name above a horizontal strip of price,
            // promotion, stock and active labels, and each label shows only when its bound
            // IsVisible value is true.
            BindableLayout.SetItemTemplate(ProductSearchLayout, new DataTemplate(() =>
            {
                StackLayout contentLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    Padding = new Thickness(10, 2, 2, 2)
                };

                Tellenex.Xam.Controls.Label nameLabel = new Tellenex.Xam.Controls.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Container,
                    FontSize = 12,
                    TextColor = Color.Black,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                nameLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Product.Name", BindingMode.OneWay));

                contentLayout.Children.Add(nameLabel);

                StackLayout bottomLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                // The price is drawn underlined and struck through in NegativeColor; its text and
                // visibility come from the Translationwice.Product.Price path on each filtered
                // item.
                Tellenex.Xam.Controls.Label priceLabel = new Tellenex.Xam.Controls.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["NegativeColor"],
                    FontAttributes = FontAttributes.Bold,
                    TextDecorations = TextDecorations.Underline | TextDecorations.Strikethrough
                };
                priceLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Translationwice.Product.Price.Text"));
                priceLabel.SetBinding(Tellenex.Xam.Controls.Label.IsVisibleProperty, new Binding("Translationwice.Product.Price.IsVisible"));

                bottomLayout.Children.Add(priceLabel);

                // The promotion, stock and active labels share one layout and differ only in
                // colour resource and bound path.
                Tellenex.Xam.Controls.Label promotionLabel = new Tellenex.Xam.Controls.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["YellowColor"],
                    FontAttributes = FontAttributes.Bold
                };
                promotionLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Product.Promotion.Text", BindingMode.OneWay));
                promotionLabel.SetBinding(Tellenex.Xam.Controls.Label.IsVisibleProperty, new Binding("Product.Promotion.IsVisible", BindingMode.OneWay));

                bottomLayout.Children.Add(promotionLabel);

                Tellenex.Xam.Controls.Label stockLabel = new Tellenex.Xam.Controls.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["GreenColor"],
                    FontAttributes = FontAttributes.Bold
                };
                stockLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Product.Stock.Text", BindingMode.OneWay));
                stockLabel.SetBinding(Tellenex.Xam.Controls.Label.IsVisibleProperty, new Binding("Product.Stock.IsVisible", BindingMode.OneWay));

                bottomLayout.Children.Add(stockLabel);

                Tellenex.Xam.Controls.Label activeLabel = new Tellenex.Xam.Controls.Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["NegativeColor"],
                    FontAttributes = FontAttributes.Bold
                };
                activeLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Product.Active.Text", BindingMode.OneWay));
                activeLabel.SetBinding(Tellenex.Xam.Controls.Label.IsVisibleProperty, new Binding("Product.Active.IsVisible", BindingMode.OneWay));

                bottomLayout.Children.Add(activeLabel);

			    contentLayout.Children.Add(bottomLayout);



                return contentLayout;
            }));

            ProductSearchLayout.IsVisible = false;
            // Padding is 15 on the left and right and 10 on the top and bottom. The page's Content
            // must be a Grid, because the panel is then placed in its column 0, row 2.
            ProductSearchLayout.Padding = new Thickness(15, 10);
            ((Grid)this.Content).Children.Add(ProductSearchLayout, 0, 2);
            #endregion
        }

        /// <summary>
        /// Builds the card for the main list: a rounded frame around a two-row grid, with an icon
        /// row above a name row. Resource lookups run each time a card is created, so every key
        /// used here must exist in the application resources by then.
        /// </summary>
        private DataTemplate LoadDataTemplate()
		{
			var dataTemplate = new DataTemplate(() =>
			{
                Frame frame = new Frame
                {
                    BackgroundColor = (Color)Application.Current.Resources["FrameInListBackgroundColor"],
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = 5
                };

				Grid layout = new Grid
				{
				};

				// ConvertFromInvariantString turns "80" and "40" into absolute heights, so each
				// card's content is 120 units tall before the frame's padding of 5 on every side.
				layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80") });
				layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });

                #region Delete
                StackLayout deleteLayout = new StackLayout
                {
                };
                deleteLayout.SetValue(Grid.RowProperty, 0);

                // Placeholder icon whose tint follows the ImageTintcolor dynamic resource, so a
                // change to that resource recolours cards that already exist.
                TintedImage productModelImage = new TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75
                };
                // This image and deleteImage bind IsVisible to ModelIcon through the same
                // converter, with parameters "False" and "True", so that converter decides which
                // of the two appears for a given icon value.
                productModelImage.SetBinding(Tellenex.Xam.Controls.Image.IsVisibleProperty, new Binding("ModelIcon", BindingMode.OneWay, converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "False"));
                // The source is resolved in code by calling the markup extension's ProvideValue
                // with no service provider, rather than through XAML.
                productModelImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);
                productModelImage.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");
                productModelImage.WidthRequest = 75;

                deleteLayout.Children.Add(productModelImage);

                Tellenex.Xam.Controls.Image deleteImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75
                };

                deleteImage.SetBinding(Tellenex.Xam.Controls.Image.IsVisibleProperty, new Binding("ModelIcon", BindingMode.OneWay, converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
                // The image is loaded from ModelIcon passed through the FromResource converter.
                deleteImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("ModelIcon", BindingMode.OneWay, converter: (IValueConverter)Application.Current.Resources["FromResource"]));

                deleteImage.WidthRequest = 75;

                deleteLayout.Children.Add(deleteImage);

                layout.Children.Add(deleteLayout);

                Tellenex.Xam.Controls.Label productNameLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Container,
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // Placed in the 40-unit second row; names that are too long are cut off at the
                // end.
                productNameLabel.SetValue(Grid.RowProperty, 1);
                productNameLabel.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding("Name"));

                layout.Children.Add(productNameLabel);
                #endregion

                frame.Content = layout;

                return frame;
            });

			return dataTemplate;
		}
        #endregion
    }
}
