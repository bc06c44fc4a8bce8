/*
 * Shows a page where the user picks items for one filter category from a pull-to-refresh list and
 * keeps the picks in a QuickFilterService. The constructor builds each list cell in code, binds
 * the refresh control to the service, makes a new service from the passed selections and filter
 * type the binding context, and sets the header text. Selection events then add or remove items in
 * the service's SelectedItems. The page closes itself when the close button is pressed or when a
 * filter load completes. A failed load calls Resume again and shows an error toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tellenex.Xam.Core;
using LanneVan.Models;
using LanneVan.Models.Enums;
using LanneVan.Resources;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    /// <summary>
    /// StreamAndProductFilterBuilder
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamAndProductFilterBuilder"/> class.
        /// </summary>
        /// <param name="selectedItems"></param>
        /// <param name="type"></param>
        /// <param name="customheader"></param>
        public StreamAndProductFilterBuilder(List<SelectListItem> selectedItems, FilterType type, string customheader = null)
        {
            // This must run before the XAML-named elements below are touched, because it is what
            // creates pullToRefreshContent, MyFilterListView and HeaderLabel.
            InitializeComponent();


            // Each cell is a frame holding a grid with an 80-unit image row above a 40-unit name
            // row.
            var template = new DataTemplate(() =>
            {
                var productImage = new Tellenex.Xam.Controls.TintedImage
                {
                    Aspect=Aspect.AspectFit,
                    HeightRequest=75,
                    WidthRequest=75,
                    Source = (ImageSource)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue(null),
                    TintColor = (Color)Application.Current.Resources["ImageTintcolor"]
                };
                // Both images bind visibility to the same BrandIcon value through one converter
                // and differ only in the "False"/"True" parameter, so the converter decides
                // whether the tinted generic product image or the brand image appears.
                productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SelectListItem.BrandIcon), converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "False"));

                var brandImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest=75,
                    WidthRequest=75
                };
                brandImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SelectListItem.BrandIcon), converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "True"));
                // The brand image's source is built from BrandIcon by the "FromResource"
                // converter.
                brandImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding(nameof(SelectListItem.BrandIcon), converter: (IValueConverter)FindResource("FromResource")));

                var imageLayout = new StackLayout
                {
                    Children=
                    {
                        productImage,
                        brandImage
                    }
                };
                // Row indices are attached properties, so they can be set before the children are
                // placed in the grid: 0 is the 80-unit image row and 1 is the 40-unit name row.
                Grid.SetRow(imageLayout, 0);

                var nameLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit=Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily="Medium",
                    FontSize=15,
                    LineBreakMode=LineBreakMode.CharacterWrap,
                    HorizontalTextAlignment=TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, nameof(SelectListItem.Name));

                return new Frame
                {
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = 5,
                    BackgroundColor = (Color)Application.Current.Resources["FrameSelectedInListBackgroundColor"],
                    Content = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition{Height=80},
                            new RowDefinition{Height=40}
                        },
                        Children =
                        {
                            imageLayout,
                            nameLabel
                        }
                    }
                };
            });

            // These paths name QuickFilterService members and take effect once the service below
            // becomes the binding context.
            pullToRefreshContent.SetBinding(ItemsPullToRefresh.ItemsSourceProperty, nameof(QuickFilterService.AllItems));
            pullToRefreshContent.SetBinding(ItemsPullToRefresh.IsProcessingProperty, nameof(QuickFilterService.IsLoading));
            pullToRefreshContent.SetBinding(ItemsPullToRefresh.RefreshCommandProperty, nameof(QuickFilterService.DoLoadingCommand));

            // The same instance serves as the binding context and as the target of the selection
            // handler, so selections made in the list land in the data the page is bound to.
            Content.BindingContext = Service = new QuickFilterService(selectedItems, type);

            MyFilterListView.ItemTemplate = template;

            // A custom header takes precedence; otherwise the text depends on the filter type, and
            // a type with no case keeps whatever text the XAML set.
            if(customheader != null)
                HeaderLabel.Text = customheader;
            else
                switch (type)
                {
                    case FilterType.Stream:
                        HeaderLabel.Text = AppResources.StreamFilterHeader;
                        break;
                    case FilterType.Product:
                        HeaderLabel.Text = AppResources.NewsfeedSetupProductsTitle;
                        break;
                    case FilterType.SubProduct:
                        HeaderLabel.Text = AppResources.NewsfeedSetupSubProductsTitle;
                        break;
                    case FilterType.Brand:
                        HeaderLabel.Text = AppResources.NewsfeedSetupBrandsTitle;
                        break;
                    case FilterType.ProducerGroup:
                        HeaderLabel.Text = AppResources.NewsfeedSetupProducerGroupsTitle;
                        break;
                    default:
                        break;
                }

            Resume();
        }

        /// <summary>
        /// Gets or sets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        public QuickFilterService Service { get; set; }

        /// <summary>
        /// Looks in the page's own ResourceDictionary first and falls back to the application-wide
        /// dictionary, whose indexer throws KeyNotFoundException when the key is absent there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        #region Commands
        private async void OnButtonClicked(object sender, EventArgs e)
        {
            await PopNavigationAsync();
        }

        private async void OnFilterLoadCompleted(object sender, EventArgs e)
        {
            // The navigation is queued onto the UI thread, because page navigation has to run
            // there.
            Device.BeginInvokeOnMainThread(async () =>
                await PopNavigationAsync()
            );
        }

        private void OnFilterLoadingFailed(object sender, EventArgs e)
        {
            // Resume runs first, and then the error toast is queued on the UI thread with a
            // duration argument of 1.5.
            Resume();

            Device.BeginInvokeOnMainThread(async () =>
                await MessageService.ShowToast(ToastType.Rejoice, AppResources.ErrorLoadingData, 1.5));
        }

        #endregion

        #region Events
        /// <summary>
        /// Only the first added item is recorded, and the removal branch runs only when the event
        /// adds nothing. For example, an event carrying one added and one removed item applies just
        /// the addition.
        /// </summary>
        private void OnListViewSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                 Service.SelectedItems.Add(e.AddedItems.FirstOrDefault() as SelectListItem);
            }
            else if(e.RemovedItems.Count > 0) 
            {
                var prev = e.RemovedItems.FirstOrDefault() as SelectListItem;
                // The removed item's IsSelected flag is cleared whether or not it is tracked, and
                // it is removed from the service only when SelectedItems contains it.
                prev.IsSelected = false;

                if (Service.SelectedItems.Contains(prev))
                {
                    Service.SelectedItems.Remove(prev);
                }
            }
        }

        /// <summary>
        /// On load more
        /// </summary>
        void OnLoadMore(object sender, ItemVisibilityEventArgs e)
        {
        }
        #endregion
    }
}
