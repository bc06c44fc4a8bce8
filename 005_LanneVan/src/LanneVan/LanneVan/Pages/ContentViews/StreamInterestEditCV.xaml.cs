/*
 * Offers one kind of filter item (part types, brands, models, sub-models, qualities, categories or
 * publish status) as tap-to-toggle labels and returns the chosen items. The constructor overload
 * picked by the argument types sets one mode flag and stores the items already chosen. OnAppearing
 * loads that mode's items, narrows them by any parent choice, and adds one label per item to
 * flexVariants, coloured as selected when its ID matches a preselected item. labelButton flips the
 * colours on each tap, so the colour is the only record of selection. DoSave, run by
 * OnAcceptButton, maps the selected labels back to items by their text and stores them in
 * ExpectedData, so OnAppearing must run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Views;
using P42.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamInterestEditCV : ContentView, IContentView
    {
        /// <summary>
        /// Item sources, one per mode. Only the views that the chosen constructor creates are
        /// non-null, so each mode's code reads only its own view. Sub-model mode creates both
        /// subModelsView and modelsView because FilterToModel goes through models to reach
        /// sub-models by brand. Category and status modes create none of these views.
        /// </summary>
        PartTypesModelView partsView;
        BrandsModelView brandsView;
        ModelsModelView modelsView;
        Products_SubModelsView subModelsView;
        ProductQualityModelsView qualitiesView;
        /// <summary>
        /// After DoSave this holds a List of the mode's item type, for example
        /// List&lt;BrandModel&gt; in brand mode. It contains the items whose labels were selected,
        /// in label order.
        /// </summary>
        public object ExpectedData { get; set; }
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        /// <summary>
        /// Built with two fixed entries in the status constructor. Status mode lists these entries
        /// and looks names up in them instead of using a refreshed view.
        /// </summary>
        List<PublishStatusModel> statusView { get; set; }
        /// <summary>
        /// Mode flags. Each constructor sets exactly one of them, and OnAppearing and DoSave test
        /// them in the same order, so only one branch of each method runs.
        /// </summary>
        bool isPartType, isBrand, isModel, isSubModel, isQuality, isCategory, isStatus;
        /// <summary>
        /// Filled by FilterToBrand, FilterToModel and FilterToCategory from the refreshed views. In
        /// the dependent modes OnAppearing draws labels from these collections rather than from the
        /// full lists.
        /// </summary>
        public ObservableCollection<ModelModel> FilteredModelsItems { get; set; }
        public ObservableCollection<SubModelModel> FilteredSubModelsItems { get; set; }
        public ObservableCollection<PartTypeModel> FilteredPartTypesItems { get; set; }
        /// <summary>
        /// Items already chosen, passed in by the caller; each field takes the caller's collection
        /// reference. In part-type, model and sub-model modes, the parent collections (categories,
        /// brands, models) also decide which items are offered.
        /// </summary>
        ObservableCollection<PartTypeModel> PartItemData { get; set; }
        ObservableCollection<BrandModel> BrandItemData { get; set; }
        ObservableCollection<ModelModel> ModelItemData { get; set; }
        ObservableCollection<SubModelModel> SubModelItemData { get; set; }
        ObservableCollection<QualityTypeModel> QualityItemData { get; set; }
        ObservableCollection<CategoriesModel> CategoriesItemData { get; set; }
        ObservableCollection<PublishStatusModel> StatusItemData { get; set; }

        /// <summary>
        /// Part-type mode: ItemData is the current part-type selection, and CategoryData holds the
        /// chosen categories that restrict which part types are shown.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<PartTypeModel> ItemData, ObservableCollection<CategoriesModel> CategoryData)
        {
            InitializeComponent();
            partsView = new PartTypesModelView(false);
            PartItemData = new ObservableCollection<PartTypeModel>();
            FilteredPartTypesItems = new ObservableCollection<PartTypeModel>();
            CategoriesItemData = new ObservableCollection<CategoriesModel>();

            // These assignments replace the empty collections created above, so the fields refer
            // to the caller's collections. CategoriesItemData must not be null, because
            // FilterToCategory and OnAppearing read its Count.
            PartItemData = ItemData;
            CategoriesItemData = CategoryData;
            isPartType = true;
        }

        /// <summary>
        /// Brand mode: every brand is listed, and those in ItemData start out selected.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<BrandModel> ItemData)
        {
            InitializeComponent();
            brandsView = new BrandsModelView(false);
            BrandItemData = new ObservableCollection<BrandModel>();

            BrandItemData = ItemData;
            isBrand = true;
        }

        /// <summary>
        /// Model mode: only models belonging to a brand in BrandData are listed, and ItemData marks
        /// which of them start selected.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<ModelModel> ItemData, ObservableCollection<BrandModel> BrandData)
        {
            InitializeComponent();
            modelsView = new ModelsModelView(false);
            ModelItemData = new ObservableCollection<ModelModel>();
            BrandItemData = new ObservableCollection<BrandModel>();
            FilteredModelsItems = new ObservableCollection<ModelModel>();

            ModelItemData = ItemData;
            BrandItemData = BrandData;
            isModel = true;
        }

        /// <summary>
        /// Sub-model mode: BrandData and ModelData decide which sub-models FilterToModel offers,
        /// and ItemData marks which of them start selected.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<SubModelModel> ItemData, ObservableCollection<ModelModel> ModelData, ObservableCollection<BrandModel> BrandData)
        {
            InitializeComponent();
            subModelsView = new Products_SubModelsView(false);
            modelsView = new ModelsModelView(false);
            SubModelItemData = new ObservableCollection<SubModelModel>();
            ModelItemData = new ObservableCollection<ModelModel>();
            BrandItemData = new ObservableCollection<BrandModel>();
            FilteredSubModelsItems = new ObservableCollection<SubModelModel>();

            BrandItemData = BrandData;
            ModelItemData = ModelData;
            SubModelItemData = ItemData;
            isSubModel = true;
        }

        /// <summary>
        /// Quality mode: every quality from the refreshed view is listed, and ItemData marks the
        /// preselected ones.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<QualityTypeModel> ItemData)
        {
            InitializeComponent();
            qualitiesView = new ProductQualityModelsView(false);
            QualityItemData = new ObservableCollection<QualityTypeModel>();

            QualityItemData = ItemData;
            isQuality = true;
        }

        /// <summary>
        /// Status mode: the two choices are built here rather than loaded, and ItemData entries are
        /// matched to them by ID.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<PublishStatusModel> ItemData)
        {
            InitializeComponent();
            statusView = new List<PublishStatusModel>()
            {
                new PublishStatusModel()
                {
                    // OnAppearing compares these IDs with StatusItemData, and DoSave matches label
                    // text against these Names, so each name must stay distinct.
                    ID = 1,
                    Name = "Published"
                },
                new PublishStatusModel()
                {
                    ID = 0,
                    Name = "Unpublished"
                }
            };
            StatusItemData = new ObservableCollection<PublishStatusModel>();

            StatusItemData = ItemData;
            isStatus = true;
        }

        /// <summary>
        /// Category mode: categories come from Statics.VariablesList.Var_Categories rather than a
        /// loaded view, and ItemData marks the preselected ones.
        /// </summary>
        public StreamInterestEditCV(ObservableCollection<CategoriesModel> ItemData)
        {
            InitializeComponent();
            CategoriesItemData = new ObservableCollection<CategoriesModel>();

            CategoriesItemData = ItemData;
            isCategory = true;
        }

        /// <summary>
        /// Fills FilteredPartTypesItems with the part types in each chosen category, and partsView
        /// must already be refreshed. For example, chosen categories 3 and 5, with part types A and
        /// B in category 3 and none in 5, give A then B. A category listed twice adds its part
        /// types twice.
        /// </summary>
        void FilterToCategory()
        {
            if (CategoriesItemData.Count > 0)
            {
                foreach (var item in CategoriesItemData)
                {
                    var results = partsView.Items.Where(x => x.CategoryID == item.ID).ToList();
                    FilteredPartTypesItems.AddRange(results);
                }
            }
            else
            {
                // With no category chosen, every part type is offered. The field then points at
                // partsView.Items itself rather than at a filtered copy.
                FilteredPartTypesItems = partsView.Items;
            }
        }

        /// <summary>
        /// Fills FilteredModelsItems with the models of each chosen brand, grouped in brand order.
        /// With no brand chosen nothing is added, and OnAppearing then shows neither labels nor a
        /// message.
        /// </summary>
        void FilterToBrand()
        {
            foreach (var item in BrandItemData)
            {
                var results = modelsView.Items.Where(x => x.BrandID == item.ID).ToList();
                FilteredModelsItems.AddRange(results);
            }
        }

        /// <summary>
        /// Fills FilteredSubModelsItems, and chosen models take precedence over chosen brands. The
        /// brand path runs only when no model is chosen, so the two blocks never both add. For
        /// example, brand 7 chosen with no models, where brand 7 owns models 20 and 21, gives the
        /// sub-models of 20 then those of 21. With model 20 chosen instead, only the sub-models of
        /// 20 are added. With neither chosen, the list stays empty.
        /// </summary>
        void FilterToModel()
        {
            if (BrandItemData.Count > 0 && ModelItemData.Count <= 0)
            {
                foreach (var item in BrandItemData)
                {
                    // This needs modelsView refreshed as well as subModelsView, since a brand
                    // reaches its sub-models only through its models.
                    foreach (var models in modelsView.Items.Where(x => x.BrandID == item.ID).ToList())
                    {
                        var results = subModelsView.Items.Where(x => x.ModelID == models.ID).ToList();
                        FilteredSubModelsItems.AddRange(results);
                    }
                }
            }

            if (ModelItemData.Count > 0)
            {
                foreach (var item in ModelItemData)
                {
                    // With models chosen, only their sub-models are added, whatever brands are
                    // also chosen.
                    var results = subModelsView.Items.Where(x => x.ModelID == item.ID).ToList();
                    FilteredSubModelsItems.AddRange(results);
                }
            }
        }

        /// <summary>
        /// Rebuilds ExpectedData from the labels' current colours. Each child of flexVariants is
        /// cast to the Label type, which holds because OnAppearing adds only those. A label counts
        /// as selected only when its background equals the selected resource colour exactly. Its
        /// text is then matched to an item by Name, where the first match wins and text with no
        /// match is skipped. The shown branches always return true.
        /// </summary>
        public async Task<bool> DoSave()
        {
            #region Part Types
            if (isPartType)
            {
                var list = new List<PartTypeModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        // The Name is the only link from a label back to its item, so two items
                        // sharing a name both resolve to the first one.
                        var result = partsView.Items.Where(x => x.Name == item.Text);

                        if(result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                // ExpectedData is replaced even when nothing is selected, which leaves an empty
                // list.
                ExpectedData = list;
            }
            #endregion Part Types

            #region Brands
            else if (isBrand)
            {
                var list = new List<BrandModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        var result = brandsView.Items.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion Brands

            #region Models
            else if (isModel)
            {
                var list = new List<ModelModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        // The lookup searches all refreshed models, not only those of the chosen
                        // brands.
                        var result = modelsView.Items.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion Models

            #region SubModels
            else if (isSubModel)
            {
                var list = new List<SubModelModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        // The lookup searches every refreshed sub-model, not only the filtered
                        // ones. Equal names under different models therefore resolve to the first
                        // match in subModelsView.Items.
                        var result = subModelsView.Items.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion SubModels

            #region Qualities
            else if (isQuality)
            {
                var list = new List<QualityTypeModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        var result = qualitiesView.Items.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion Qualities

            #region Category
            else if (isCategory)
            {
                var list = new List<CategoriesModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        // The lookup uses the full static list, the same source from which
                        // OnAppearing drew the category labels.
                        var result = Statics.VariablesList.Var_Categories.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion Category

            #region Status
            else if (isStatus)
            {
                var list = new List<PublishStatusModel>();
                foreach (Tellenex.Xam.Controls.Label item in flexVariants.Children)
                {
                    if (item.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
                    {
                        // The lookup searches the two fixed status entries, so the returned items
                        // are those instances rather than the caller's objects from
                        // StatusItemData.
                        var result = statusView.Where(x => x.Name == item.Text);
                        if (result.Count() > 0)
                        {
                            var select = result.FirstOrDefault();
                            list.Add(select);
                        }
                    }
                }
                ExpectedData = list;
            }
            #endregion Status

            return true;
        }

        /// <summary>
        /// Accept runs DoSave and passes on its result.
        /// </summary>
        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        /// <summary>
        /// Builds the labels for the active mode. Each mode awaits its view's RefreshData before
        /// reading Items, and the dependent modes filter only after that refresh. Labels start in
        /// the normal colours and switch to the selected colours when the item's ID matches a
        /// preselected item. Each call adds labels to flexVariants without removing earlier ones.
        /// </summary>
        public async Task OnAppearing()
        {
            #region Part Types
            if (isPartType)
            {
                // The refresh must finish before FilterToCategory runs, because that method reads
                // partsView.Items.
                await partsView.RefreshData();
                FilterToCategory();

                if (FilteredPartTypesItems.Count > 0)
                {
                    foreach (var part in FilteredPartTypesItems)
                    {
                        var variant = new Tellenex.Xam.Controls.Label
                        {
                            InputTransparent = false,
                            CornerRadius = 15,
                            Padding = 5,
                            Margin = 3,
                            Text = part.Name,
                            BackgroundColor =
                                (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                            TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                        };
                        // Every label shares labelButton, which flips it between the two colour
                        // pairs.
                        variant.Clicked += labelButton;
                        // Matching is by ID, not by name, so a renamed item stays preselected. The
                        // break stops the search at the first match.
                        foreach (var item in PartItemData)
                        {
                            if (part.ID == item.ID)
                            {
                                variant.BackgroundColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                                variant.TextColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                                break;
                            }
                        }

                        flexVariants.Children.Add(variant);
                    }
                }
                else
                {
                    // The no-part-type message appears only when categories were chosen but none
                    // of them has part types. With no category chosen, FilterToCategory offers
                    // every part type instead.
                    if (CategoriesItemData.Count > 0)
                    {
                        // Hiding flexVariants and showing the message label replaces the empty
                        // label area with the message.
                        flexVariants.IsVisible = false;
                        lblNoPartType.IsVisible = true;
                    }
                }
            }
            #endregion Part Types

            #region Brands
            else if (isBrand)
            {
                // Brands are not filtered, so every refreshed brand gets a label.
                await brandsView.RefreshData();

                foreach (var brand in brandsView.Items)
                {
                    var variant = new Tellenex.Xam.Controls.Label
                    {
                        InputTransparent = false,
                        CornerRadius = 15,
                        Padding = 5,
                        Margin = 3,
                        Text = brand.Name,
                        BackgroundColor = (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                        TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                    };
                    variant.Clicked += labelButton;
                    foreach (var item in BrandItemData)
                    {
                        if (brand.ID == item.ID)
                        {
                            variant.BackgroundColor =
                                (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                            variant.TextColor =
                                (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                            break;
                        }
                    }

                    flexVariants.Children.Add(variant);
                }
            }
            #endregion Brands

            #region Models
            else if (isModel)
            {
                // The refresh must finish before FilterToBrand runs, because that method reads
                // modelsView.Items.
                await modelsView.RefreshData();
                FilterToBrand();

                if (FilteredModelsItems.Count > 0)
                {
                    foreach (var model in FilteredModelsItems)
                    {
                        var variant = new Tellenex.Xam.Controls.Label
                        {
                            InputTransparent = false,
                            CornerRadius = 15,
                            Padding = 5,
                            Margin = 3,
                            Text = model.Name,
                            BackgroundColor = (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                            TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                        };
                        variant.Clicked += labelButton;
                        foreach (var item in ModelItemData)
                        {
                            if (model.ID == item.ID)
                            {
                                variant.BackgroundColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                                variant.TextColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                                break;
                            }
                        }

                        flexVariants.Children.Add(variant);
                    }
                }
                else
                {
                    // The message is shown only when brands were chosen but own no models. With no
                    // brand chosen, the area is left empty and visible.
                    if (BrandItemData.Count > 0)
                    {
                        flexVariants.IsVisible = false;
                        lblNoModels.IsVisible = true;
                    }
                }
            }
            #endregion Models

            #region SubModels
            else if (isSubModel)
            {
                // Both views are refreshed before FilterToModel runs, because its brand path reads
                // modelsView.Items as well as subModelsView.Items.
                await subModelsView.RefreshData();
                await modelsView.RefreshData();
                FilterToModel();

                if (FilteredSubModelsItems.Count > 0)
                {
                    foreach (var subModel in FilteredSubModelsItems)
                    {
                        var variant = new Tellenex.Xam.Controls.Label
                        {
                            InputTransparent = false,
                            CornerRadius = 15,
                            Padding = 5,
                            Margin = 3,
                            Text = subModel.Name,
                            BackgroundColor = (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                            TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                        };
                        variant.Clicked += labelButton;
                        foreach (var item in SubModelItemData)
                        {
                            if (subModel.ID == item.ID)
                            {
                                variant.BackgroundColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                                variant.TextColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                                break;
                            }
                        }

                        flexVariants.Children.Add(variant);
                    }
                }
                else
                {
                    // The messages follow FilterToModel's precedence. Chosen models with no
                    // sub-models show lblNoSubModels. Otherwise, chosen brands whose models have
                    // no sub-models show lblNoBrandSubModels. With neither chosen, nothing is
                    // hidden.
                    if (ModelItemData.Count > 0)
                    {
                        flexVariants.IsVisible = false;
                        lblNoSubModels.IsVisible = true;
                    }
                    else if(BrandItemData.Count > 0)
                    {
                        flexVariants.IsVisible = false;
                        lblNoBrandSubModels.IsVisible = true;
                    }
                }
            }
            #endregion SubModels

            #region Qualities
            else if (isQuality)
            {
                // Qualities, like brands, are listed in full.
                await qualitiesView.RefreshData();
                foreach (var quality in qualitiesView.Items)
                {
                    var variant = new Tellenex.Xam.Controls.Label
                    {
                        InputTransparent = false,
                        CornerRadius = 15,
                        Padding = 5,
                        Margin = 3,
                        Text = quality.Name,
                        BackgroundColor = (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                        TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                    };
                    variant.Clicked += labelButton;

                    foreach (var item in QualityItemData)
                    {
                        if (quality.ID == item.ID)
                        {
                            variant.BackgroundColor =
                                (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                            variant.TextColor =
                                (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                            break;
                        }
                    }

                    flexVariants.Children.Add(variant);
                }
            }
            #endregion Qualities

            #region Categories
            else if (isCategory)
            {
                // Admins see every category, and other users see only those whose IsHidden is
                // false. App.LoggedUser must be set, and IsAdmin must hold a value because it is
                // read with .Value.
                if (App.LoggedUser.Account.IsAdmin.Value)
                {
                    foreach (var category in Statics.VariablesList.Var_Categories)
                    {
                        var variant = new Tellenex.Xam.Controls.Label
                        {
                            InputTransparent = false,
                            CornerRadius = 15,
                            Padding = 5,
                            Margin = 3,
                            Text = category.Name,
                            BackgroundColor =
                                (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                            TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                        };
                        variant.Clicked += labelButton;

                        foreach (var item in CategoriesItemData)
                        {
                            if (category.ID == item.ID)
                            {
                                variant.BackgroundColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                                variant.TextColor =
                                    (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                                break;
                            }
                        }

                        flexVariants.Children.Add(variant);
                    }
                }
                else
                {
                    foreach (var category in Statics.VariablesList.Var_Categories)
                    {
                        // Hidden categories get no label here, so a non-admin cannot select them.
                        // DoSave will not return a hidden category even if it was preselected.
                        if(category.IsHidden == false)
                        {
                            var variant = new Tellenex.Xam.Controls.Label
                            {
                                InputTransparent = false,
                                CornerRadius = 15,
                                Padding = 5,
                                Margin = 3,
                                Text = category.Name,
                                BackgroundColor =
                                    (Color) Application.Current.Resources["FilterBuilderButtonColor"],
                                TextColor = (Color) Application.Current.Resources["FilterBuilderButtonTextColor"],
                            };
                            variant.Clicked += labelButton;

                            foreach (var item in CategoriesItemData)
                            {
                                if (category.ID == item.ID)
                                {
                                    variant.BackgroundColor =
                                        (Color) Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                                    variant.TextColor =
                                        (Color) Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                                    break;
                                }
                            }

                            flexVariants.Children.Add(variant);
                        }
                    }
                }
            }
            #endregion Categories

            #region Status
            else if(isStatus)
            {
                // Status labels come from the fixed list, so they appear in the order Published,
                // then Unpublished.
                foreach (var status in statusView)
                {
                    var variant = new Tellenex.Xam.Controls.Label
                    {
                        InputTransparent = false,
                        CornerRadius = 15,
                        Padding = 5,
                        Margin = 3,
                        Text = status.Name,
                        BackgroundColor = (Color)Application.Current.Resources["FilterBuilderButtonColor"],
                        TextColor = (Color)Application.Current.Resources["FilterBuilderButtonTextColor"],
                    };
                    variant.Clicked += labelButton;

                    foreach (var item in StatusItemData)
                    {
                        // IDs 1 and 0 from the fixed list are compared with the IDs in
                        // StatusItemData.
                        if (status.ID == item.ID)
                        {
                            variant.BackgroundColor =
                                (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                            variant.TextColor =
                                (Color)Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
                            break;
                        }
                    }

                    flexVariants.Children.Add(variant);
                }
            }
            #endregion Status
        }

        /// <summary>
        /// Cancel leaves ExpectedData as it was and reports true.
        /// </summary>
        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        /// <summary>
        /// Toggles one label between the normal and selected colour pairs, and the background
        /// colour is the state that DoSave later reads. A background that matches neither resource
        /// colour is left unchanged.
        /// </summary>
        void labelButton(object sender, EventArgs e)
        {
            var label = (Tellenex.Xam.Controls.Label)sender;
            if (label.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderButtonColor"])
            {
                label.BackgroundColor = (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"];
                label.TextColor = (Color)Application.Current.Resources["FilterBuilderSelectedButtonTextColor"];
            }
            else if (label.BackgroundColor == (Color)Application.Current.Resources["FilterBuilderSelectedButtonColor"])
            {
                label.BackgroundColor = (Color)Application.Current.Resources["FilterBuilderButtonColor"];
                label.TextColor = (Color)Application.Current.Resources["FilterBuilderButtonTextColor"];
            }
        }
    }
}
