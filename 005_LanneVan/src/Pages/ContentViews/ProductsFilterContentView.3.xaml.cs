/*
 * Code-behind for a product filter popup view. It keeps three observable collections of filter
 * groups (categories, manufacturers, mobile options) and two lists of iPhone and iPad models. The
 * filter button either closes the popup or raises OnFilterMenuClicked with copies of those
 * collections. The load-more handler fetches a page of categories in the background, appends one
 * group per category and then rebuilds the other groups in a fixed order. The data templates,
 * built in code, share one grid layout whose label binds to each item's Name.
 */
using LanneVan.Controls;
using LanneVan.Models.Pagination.Response;
using LanneVan.Models.Response.Common;
using LanneVan.Models.Response.Products;
using LanneVan.Modules;
using LanneVan.Resources.Localization;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsFilterContentView : ContentView, Tellenex.Xam.Dialogs.Interfaces.IContentView
    {
        #region Event Handling
        

        /// <summary>
        /// If the topmost popup counts as the products page, the button only closes it; otherwise
        /// listeners get ToList copies, so later changes to the collections do not alter the event
        /// data, and the model lists pass as null when unset.
        /// </summary>
        public void FilterButton_OnClicked(Object sender, EventArgs e)
        {
            if (MasterDetailPagesModule.IsProductsPage(PopupNavigation.Instance.PopupStack.LastOrDefault()) == true)
            {
                // The returned task is not awaited, so the handler returns before the popup has
                // closed.
                PopupNavigation.Instance.PopAsync();
            }
            else
            {
                OnFilterMenuClicked?.Invoke
                (
                    this,
                    new FilterMenuClickedEventArgs
                    (
                        CategoryFilters.ToList(),
                        ManufacturerFilters.ToList(),
                        MobileOptionFilters.ToList(),
                        IPhoneModels?.ToList(),
                        IPadModels?.ToList()
                    )
                );
            }
        }

        public void OnCategoriesLoadMore(object sender, EventArgs e)
        {
            // The work runs on the thread pool, so the handler returns at once; any exception
            // inside is caught below and written to debug output.
            Task.Run(async () =>
            {
                try
                {
                Loading = true;

                // Paging parameters are restored from text saved in storage under the categories
                // key.
                var categoriesParameters = PaginationParameters.Deserialize(await Tellenex.Xam.Dialogs.StorageProvider.ReadTextAsync(SettingsService.CategoriesKey));

                // Ignore the SocialNetworks, Instagram and Social agenda
                var categoriesResult = await ApiService.Get(IApiService.Categories.GET_CATEGORIES_WITH_COUNTAndDIRECTORIES, "Products", categoriesParameters);

                // Both tuple items are checked: the second must be true and the first must be
                // non-null before the body is read.
                if (categoriesResult.Item2 == true && categoriesResult.Item1 != null)
                {
                    var content = await categoriesResult.Item1.Content.ReadAsStringAsync();

                    var categoryResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<PaginationResponse<List<WrapperCategoryPaginationResponse>>>(content);

                    // The count is taken before the loop and decides below whether the other
                    // groups are rebuilt.
                    var dataListCount = categoryResponse.Data.Count;

                    for (int i = 0; i < categoryResponse.Data.Count; i++)
                    {
                        // Each wrapper becomes a new group appended after any existing ones, so
                        // later pages extend the list. For example, wrappers A with 3 children and
                        // B with none add two groups, A holding 3 items and B empty.
                        var data = categoryResponse.Data[i];

                        // Load main importantCategories
                        CategoryFilters.Add
                        (
                            new Controls.FilterMultiItemGroup
                            {
                                Type = Models.Response.Common.Filters.FilterType.Checkbox,
                                Name = data.Main.Name,
                                Items = new List<IFilterItem>()
                            }
                        );

                        // Children always go into the group just added, which is the last one in
                        // the collection.
                        if (data.Children.Count > 0)
                        {
                            // Add category elements to the first main element
                            data.Children.ForEach
                            (
                                x => CategoryFilters[CategoryFilters.Count - 1].Items.Add( new Controls.Filter { Dicle = x} )
                            );
                        }
                    }

                    // Build the filters only if it's needed
                    if (dataListCount > 0)
                    {
                        // The rebuild runs only when this page held at least one category. The
                        // later loaders throw when their source is null, and the catch then ends
                        // the task, so every step after the throw is skipped.
                        LoadCategoryFilters();

                        LoadManufacturerFilters();

                        LoadMobileOptionFilters();

                        LoadIPhoneModels();

                        LoadIPadModels();

                        LoadDataTemplate();
                    }

                    Loading = false;
                }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
                finally
                {
                    // Loading is reset whether the fetch succeeds, fails or is skipped because the
                    // response was unsuccessful.
                    Loading = false;
                }
            });
        }

        /// <summary>
        /// The handler walks two parents up from the switch to the templated view and copies the
        /// toggle state onto its item. The casts throw if the visual tree has another shape.
        /// </summary>
        public void OnFilterSwitchChanged(object sender, Syncfusion.SfListView.XForms.SelectionChangedEventArgs e)
        {
            var switchSender = (Switch)sender;
            var filter = ((Tellenex.Xam.Controls.Core.TemplateViewWithData<FilterItem>)switchSender.Parent.Parent).Data;
            filter.IsSelected = switchSender.IsToggled;
        }

        public void CheckBoxFilter_OnStateChanged(Object sender, StateChangedEventArgs e)
        {
        }

        #region Setters Getters

        /// <summary>
        /// Set to true while the background category fetch runs and cleared in its finally block.
        /// </summary>
        public bool Loading { get; set; }

        /// <summary>
        /// May stay null; the filter button then passes null, and LoadIPhoneModels throws.
        /// </summary>
        public List<IFilterItem> IPhoneModels { get; set; }

        public List<IFilterItem> IPadModels { get; set; }

        /// <summary>
        /// Grows by one group per category on each loaded page.
        /// </summary>
        public ObservableCollection<Controls.FilterMultiItemGroup> CategoryFilters { get; set; }

        public ObservableCollection<Controls.FilterMultiItemGroup> ManufacturerFilters { get; set; }

        public ObservableCollection<Controls.FilterMultiItemGroup> MobileOptionFilters { get; set; }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// <para>Initialize GUI and popup.</para>
        /// </summary>
        public ProductsFilterContentView()
        {
            InitializeComponent();

            PopupContext.InitializeContent(this);

            // The collections are created here, so the ToList calls in the filter button handler
            // do not meet null.
            this.CategoryFilters = new ObservableCollection<Controls.FilterMultiItemGroup>();

            this.ManufacturerFilters = new ObservableCollection<Controls.FilterMultiItemGroup>();

            this.MobileOptionFilters = new ObservableCollection<Controls.FilterMultiItemGroup>();
        }

        #endregion

        #region Data Templates

        /// <summary>
        /// Group and item names use a 20-unit trailing column; each template is static, so all
        /// instances share it.
        /// </summary>
        private static readonly DataTemplate GroupNameTemplate = new DataTemplate(() => CreateNameGrid(20));

        /// <summary>
        /// The 40-unit trailing column holds the 40 by 40 check image placed in column 1.
        /// </summary>
        private static readonly DataTemplate CheckedItemTemplate = new DataTemplate(() =>
        {
            var grid = CreateNameGrid(40);

            var checkImage = new Forms9Patch.Image
            {
                Margin = new Thickness(0, 0, 10, 0),
                Fill = Forms9Patch.Fill.Fill,
                HeightRequest = 40,
                Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" }).ProvideValue(null),
                WidthRequest = 40
            };

            Grid.SetColumn(checkImage, 1);

            grid.Children.Add(checkImage);

            return grid;
        });

        private static readonly DataTemplate ItemNameTemplate = new DataTemplate(() => CreateNameGrid(20));

        /// <summary>
        /// Builds the two-column row used by every template. The label sits in column 0 and binds
        /// to "Name" on its binding context, so every item shown needs a Name property.
        /// </summary>
        private static Grid CreateNameGrid(double trailingColumnWidth)
        {
            var grid = new Grid();

            // A ColumnDefinition with no width defaults to star, so the label takes all the space
            // left after the fixed trailing column.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = trailingColumnWidth });

            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };

            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "Name");

            grid.Children.Add(nameLabel);

            return grid;
        }

        #endregion

        #region Methods

        public void LoadCategoryFilters()
        {
        }

        /// <summary>
        /// Needs Manufacturers to be non-null. Clearing first means repeated calls leave exactly
        /// one group, whose name is the literal text "ManufacturerFilters".
        /// </summary>
        public void LoadManufacturerFilters()
        {
            if (Manufacturers == null)
            {
                throw new ArgumentException("The parameter {0}, must not be null.", nameof(Manufacturers));
            }

            // If this callback is called more than one time, avoid duplicates
            if (ManufacturerFilters.Count > 0)
            {
                ManufacturerFilters.Clear();
            }

            ManufacturerFilters.Add
            (
                new Controls.FilterMultiItemGroup
                {
                    Type = Models.Response.Common.Filters.FilterType.Checkbox,
                    Name = nameof(ManufacturerFilters),
                    Items = Manufacturers.Select(x => (IFilterItem)x).ToList()
                }
            );
        }

        /// <summary>
        /// Works the same way as the manufacturer loader, but over MobileOptionCollection, and its
        /// single group is named "MobileOptionFilters".
        /// </summary>
        public void LoadMobileOptionFilters()
        {
            if (MobileOptionCollection == null)
            {
                throw new ArgumentException("The parameter {0}, must not be null.", nameof(MobileOptionCollection));
            }

            // If this callback is called more than one time, avoid duplicates
            if (MobileOptionFilters.Count > 0)
            {
                MobileOptionFilters.Clear();
            }

            MobileOptionFilters.Add
            (
                new Controls.FilterMultiItemGroup
                {
                    Type = Models.Response.Common.Filters.FilterType.Checkbox,
                    Name = nameof(MobileOptionFilters),
                    Items = MobileOptionCollection.Select(x => (IFilterItem)x).ToList()
                }
            );
        }

        /// <summary>
        /// Only checks that the list is set; nothing is added, so this call only matters when it
        /// throws.
        /// </summary>
        public void LoadIPhoneModels()
        {
            if (IPhoneModels == null)
            {
                throw new ArgumentException("The parameter {0}, must not be null.", nameof(IPhoneModels));
            }
        }

        /// <summary>
        /// Like the iPhone check, it stops the load-more steps after it, including
        /// LoadDataTemplate, when IPadModels is null.
        /// </summary>
        public void LoadIPadModels()
        {
            if (IPadModels == null)
            {
                throw new ArgumentException("The parameter {0}, must not be null.", nameof(IPadModels));
            }
        }

        #endregion
    }
}
