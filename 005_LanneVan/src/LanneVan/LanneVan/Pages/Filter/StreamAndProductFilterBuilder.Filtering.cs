/*
 * Lets the user pick a filter set for one level of a product hierarchy (part types, brands,
 * models, sub-models, qualities, categories or publish status) and shows the current picks as
 * selected. Each constructor overload picks one level: it stores the caller's current selections,
 * creates the loader for that level, sets the matching is… flag and shows the matching panel.
 * Status and category lists are already at hand, so their constructors preselect at once. The
 * other levels wait for OnAppearing, which loads the full list, narrows part types, models and
 * sub-models by the parent level chosen earlier, and preselects by ID. Selections are matched by
 * ID with Single, so each selected ID must occur exactly once in the list it is looked up in.
 */
using LanneVan.Models;
using LanneVan.Views;
using P42.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        #region Private Properties
        /// <summary>
        /// Current selections passed in by the caller. Each constructor overwrites only the ones
        /// its level needs with the caller's own collection objects, and the rest stay empty. They
        /// supply the IDs to preselect and, for parent levels, the keys the filter methods narrow
        /// by.
        /// </summary>
        private ObservableCollection<PartTypeModel> PartItemData = new ObservableCollection<PartTypeModel>();
        private ObservableCollection<BrandModel> BrandItemData = new ObservableCollection<BrandModel>();
        private ObservableCollection<ModelModel> ModelItemData = new ObservableCollection<ModelModel>();
        private ObservableCollection<SubModelModel> SubModelItemData = new ObservableCollection<SubModelModel>();
        private ObservableCollection<QualityTypeModel> QualityItemData = new ObservableCollection<QualityTypeModel>();
        private ObservableCollection<CategoriesModel> CategoriesItemData = new ObservableCollection<CategoriesModel>();
        private ObservableCollection<PublishStatusModel> StatusItemData = new ObservableCollection<PublishStatusModel>();
        /// <summary>
        /// Loaders for the full list of each level. Only those the chosen constructor creates are
        /// non-null, and their Items are read only after RefreshData has been awaited in
        /// OnAppearing.
        /// </summary>
        private PartTypesModelView partsView;
        private BrandsModelView brandsView;
        private ModelsModelView modelsView;
        private Products_SubModelsView subModelsView;
        private ProductQualityModelsView qualitiesView;
        /// <summary>
        /// Fixed two-entry list built by the status constructor and used as the status list's
        /// ItemsSource.
        /// </summary>
        private List<PublishStatusModel> statusView { get; set; }

        /// <summary>
        /// Results of narrowing a level by its parent selection. FilteredPartTypesItems is replaced
        /// on each FilterToCategory call, and FilteredSubModelsItems is cleared at the start of
        /// FilterToModel.
        /// </summary>
        public ObservableCollection<ModelModel> FilteredModelsItems = new ObservableCollection<ModelModel>();
        public ObservableCollection<SubModelModel> FilteredSubModelsItems = new ObservableCollection<SubModelModel>();
        public ObservableCollection<PartTypeModel> FilteredPartTypesItems = new ObservableCollection<PartTypeModel>();

        /// <summary>
        /// Mode flags: each constructor sets exactly one, which decides the only branch OnAppearing
        /// runs.
        /// </summary>
        private bool isPartType;
        private bool isBrand;
        private bool isModel;
        private bool isSubModel;
        private bool isQuality;
        private bool isCategory;
        private bool isStatus;
        #endregion

        #region Constructor
        /// <summary>
        /// Part-type mode keeps the chosen categories so FilterToCategory can limit part types to
        /// them. The list source and preselection are set later, in OnAppearing.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<PartTypeModel> ItemData, ObservableCollection<CategoriesModel> CategoryData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Part Types");
            partsView = new PartTypesModelView(false);
            PartItemData = ItemData;
            CategoriesItemData = CategoryData;
            isPartType = true;
            pnlPartType.IsVisible = true;
        }
        /// <summary>
        /// Brand mode binds the list to brandsView.Items before anything is loaded. The rows arrive
        /// when RefreshData runs in OnAppearing, which then preselects.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<BrandModel> ItemData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Brands");
            brandsView = new BrandsModelView(false);
            BrandItemData = ItemData;
            isBrand = true;
            pnlBrand.IsVisible = true;
            lstBrands.ItemsSource = brandsView.Items;
        }
        /// <summary>
        /// Model mode keeps the chosen brands as the filter FilterToBrand narrows by.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<ModelModel> ItemData, ObservableCollection<BrandModel> BrandData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Models");
            modelsView = new ModelsModelView(false);
            ModelItemData = ItemData;
            BrandItemData = BrandData;
            isModel = true;
            pnlModel.IsVisible = true;
        }
        /// <summary>
        /// Sub-model mode also creates the models loader, because when only brands are chosen
        /// FilterToModel goes from brand to model to sub-model.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<SubModelModel> ItemData, ObservableCollection<ModelModel> ModelData, ObservableCollection<BrandModel> BrandData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Sub Models");
            subModelsView = new Products_SubModelsView(false);
            modelsView = new ModelsModelView(false);
            BrandItemData = BrandData;
            ModelItemData = ModelData;
            SubModelItemData = ItemData;
            isSubModel = true;
            pnlSubModel.IsVisible = true;
        }
        /// <summary>
        /// Quality mode sets the loader as the list's BindingContext instead of its ItemsSource.
        /// Preselection waits for OnAppearing.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<QualityTypeModel> ItemData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Qualities");
            qualitiesView = new ProductQualityModelsView(false);
            QualityItemData = ItemData;
            isQuality = true;
            pnlQuality.IsVisible = true;
            lstQualities.BindingContext = qualitiesView;
        }
        /// <summary>
        /// Status mode needs no loading: the two choices are built here and preselected
        /// immediately.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<PublishStatusModel> ItemData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Status");
            statusView = new List<PublishStatusModel>() {
                new PublishStatusModel()
                {
                    ID = 1,
                    Name = "Published",
                    StatusIcon = "LanneVan.Resources.Images.Variants.Status.s-icon"
                },
                new PublishStatusModel()
                {
                    ID = 0,
                    Name = "Unpublished",
                    StatusIcon = "LanneVan.Resources.Images.Variants.Status.s-icon"
                }
            };
            StatusItemData = ItemData;
            isStatus = true;
            pnlStatus.IsVisible = true;

            lstStatus.ItemsSource = statusView;
            foreach (var item1 in ItemData)
            {
                // The incoming items are other instances, so each is mapped to the entry with the
                // same ID. An ID other than 1 or 0 makes Single throw.
                lstStatus.SelectedItems.Add(statusView.Single(x => x.ID == item1.ID));
            }


        }
        /// <summary>
        /// Category mode reads the categories already held in Statics.VariablesList.Var_Categories,
        /// so it can preselect here without waiting for OnAppearing.
        /// </summary>
        public StreamAndProductFilterBuilder(ObservableCollection<CategoriesModel> ItemData)
        {
            InitializeComponent();
            Title = MultiLanguage.Translate("Categories");
            CategoriesItemData = ItemData;
            isCategory = true;
            pnlCategory.IsVisible = true;
            var LocalList = new ObservableCollection<CategoriesModel>();
            // Admins see every category, other users only those with IsHidden false. IsAdmin must
            // have a value, because .Value is read directly.
            if (App.LoggedUser.Account.IsAdmin.Value)
            {
                foreach (var item in Statics.VariablesList.Var_Categories)
                {
                    LocalList.Add(item);
                }
                lstCategories.ItemsSource = LocalList;
            }
            else
            {
                foreach (var item in Statics.VariablesList.Var_Categories)
                {
                    if (item.IsHidden == false)
                    {
                        LocalList.Add(item);
                    }
                }
                lstCategories.ItemsSource = LocalList;
            }


            // Each selected ID must occur exactly once in the list actually shown (LocalList), or
            // Single throws.
            foreach (var item1 in ItemData)
            {
                lstCategories.SelectedItems.Add(LocalList.Single(x => x.ID == item1.ID));
            }
        }
        #endregion
        #region Override Methods
        /// <summary>
        /// Each branch awaits RefreshData before reading Items, because filtering and preselection
        /// look items up in the loaded lists.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (isPartType)
            {
                await partsView.RefreshData();
                await FilterToCategory();
            }
            if (isBrand)
            {
                await brandsView.RefreshData();
                foreach (var item1 in BrandItemData)
                {
                    lstBrands.SelectedItems.Add(brandsView.Items.Single(x => x.ID == item1.ID));
                }
            }
            if (isModel)
            {
                await modelsView.RefreshData();
                await FilterToBrand();
            }
            if (isSubModel)
            {
                await subModelsView.RefreshData();
                // Models are loaded as well because FilterToModel maps chosen brands to their
                // models.
                await modelsView.RefreshData();
                await FilterToModel();
            }
            if (isQuality)
            {
                await qualitiesView.RefreshData();
                foreach (var item1 in QualityItemData)
                {
                    lstQualities.SelectedItems.Add(qualitiesView.Items.Single(x => x.ID == item1.ID));
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Shows part types belonging to any chosen category, or all of them when none is chosen.
        /// Example: category ID 3 is chosen, P1 and P2 have CategoryID 3 and P5 has 4, and
        /// PartItemData holds P2 and P5. The list then shows P1 and P2, and only P2 is selected.
        /// </summary>
        private async Task FilterToCategory()
        {
            if (CategoriesItemData.Count > 0)
            {
                FilteredPartTypesItems = new ObservableCollection<PartTypeModel>();
                foreach (var item in CategoriesItemData)
                {
                    // Matches are appended category by category, in the order the categories
                    // appear in CategoriesItemData.
                    var partType = partsView.Items.Where(x => x.CategoryID == item.ID).ToList();
                    FilteredPartTypesItems.AddRange(partType);
                }

            }
            else
            {
                // With no category chosen, the filtered list is the loader's own Items collection,
                // not a copy.
                FilteredPartTypesItems = partsView.Items;
            }
            if (FilteredPartTypesItems.Count > 0)
            {
                lstPartTypes.ItemsSource = FilteredPartTypesItems;
                // Only earlier picks still inside the filtered list are preselected; picks from
                // other categories are left out of the selection shown.
                foreach (var item1 in PartItemData.Where(p => FilteredPartTypesItems.Any(x => x.ID == p.ID)))
                {
                    lstPartTypes.SelectedItems.Add(FilteredPartTypesItems.Single(x => x.ID == item1.ID));
                }
            }
            else if (CategoriesItemData.Count > 0)
            {
                // Categories were chosen but none has part types, so the panel is swapped for a
                // notice instead of showing an empty list.
                pnlPartType.IsVisible = false;
                lblNoPartType.IsVisible = true;
            }
            else
            {
                lstPartTypes.ItemsSource = partsView.Items;
                foreach (var item1 in PartItemData)
                {
                    lstPartTypes.SelectedItems.Add(partsView.Items.Single(x => x.ID == item1.ID));
                }
            }


        }
        /// <summary>
        /// Lists the models of the chosen brands, or every model when no brand is chosen. Example:
        /// brand ID 5 is chosen and models M1 and M2 have BrandID 5, so the list shows M1 and M2
        /// and the models in ModelItemData are preselected.
        /// </summary>
        private async Task FilterToBrand()
        {
            foreach (var item in BrandItemData)
            {
                var models = modelsView.Items.Where(x => x.BrandID == item.ID).ToList();
                FilteredModelsItems.AddRange(models);
            }
            if (FilteredModelsItems.Count > 0)
            {
                lstModels.ItemsSource = FilteredModelsItems;
                foreach (var item1 in ModelItemData)
                {
                    // Selected objects are taken from modelsView.Items. The filtered list holds
                    // those same instances, since Where yields the original elements, so they
                    // match the rows shown.
                    lstModels.SelectedItems.Add(modelsView.Items.Single(x => x.ID == item1.ID));
                }
            }
            else if (BrandItemData.Count > 0)
            {
                // Brands were chosen but none has models, so a notice replaces the list.
                pnlModel.IsVisible = false;
                lblNoModels.IsVisible = true;
            }
            else
            {
                lstModels.ItemsSource = modelsView.Items;
                foreach (var item1 in ModelItemData)
                {
                    lstModels.SelectedItems.Add(modelsView.Items.Single(x => x.ID == item1.ID));
                }
            }
        }
        /// <summary>
        /// Narrows sub-models by the most specific parent chosen. Chosen models win, and brands are
        /// used only when no model is chosen. Example: brand ID 5 and no models, models 11 and 12
        /// have BrandID 5, and sub-models S1 (ModelID 11) and S2 (ModelID 12) give a list of S1 and
        /// S2.
        /// </summary>
        private async Task FilterToModel()
        {
            // The list is a field refilled on every call, so it is emptied first.
            FilteredSubModelsItems.Clear();
            if (BrandItemData.Count > 0)
            {
                if (ModelItemData.Count <= 0)
                {
                    foreach (var item in BrandItemData)
                    {
                        foreach (var models in modelsView.Items.Where(x => x.BrandID == item.ID).ToList())
                        {
                            var subs = subModelsView.Items.Where(x => x.ModelID == models.ID).ToList();
                            FilteredSubModelsItems.AddRange(subs);
                        }
                    }
                }
            }
            if (ModelItemData.Count > 0)
            {
                foreach (var item in ModelItemData)
                {
                    var subs = subModelsView.Items.Where(x => x.ModelID == item.ID).ToList();
                    FilteredSubModelsItems.AddRange(subs);
                }
            }
            // The notice shown depends on which filter produced nothing: lblNoSubModels when
            // models were chosen, lblNoBrandSubModels when only brands were.
            if (FilteredSubModelsItems.Count > 0)
            {
                lstSubModels.ItemsSource = FilteredSubModelsItems;
                foreach (var item1 in SubModelItemData)
                {
                    // Each selected sub-model must be in the filtered list, or Single throws.
                    lstSubModels.SelectedItems.Add(FilteredSubModelsItems.Single(x => x.ID == item1.ID));
                }
            }
            else if (ModelItemData.Count > 0)
            {
                pnlSubModel.IsVisible = false;
                lblNoSubModels.IsVisible = true;
            }
            else if (BrandItemData.Count > 0)
            {
                pnlSubModel.IsVisible = false;
                lblNoBrandSubModels.IsVisible = true;
            }
            else
            {
                // Reached when neither brands nor models are chosen, so the whole sub-model list
                // is shown.
                lstSubModels.ItemsSource = subModelsView.Items;
                foreach (var item1 in SubModelItemData)
                {
                    lstSubModels.SelectedItems.Add(subModelsView.Items.Single(x => x.ID == item1.ID));
                }
            }
        }

        #endregion
    }
}
