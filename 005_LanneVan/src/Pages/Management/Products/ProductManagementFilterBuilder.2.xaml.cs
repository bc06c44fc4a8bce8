/*
 * Builds, in code, a filter page with seven sections: part types, brands, models, sub models,
 * qualities, categories and publish status. Each section is a frame holding a title, an edit
 * button and a chip group of the chosen items. Each edit button opens a ReorderableListDialog over
 * items from ProductsDataManager, seeded with the current selection; when the dialog callback's
 * flag is true, the returned items become the section's stored selection. Models are offered only
 * from the selected brands, and sub models only from the selected models. OnAppearing refills
 * empty sections from the ids in the last applied ProductFilter; Apply rebuilds that filter from
 * the chip groups, and both Apply and Cancel end in FilterCallback.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using P42.Utils;
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductManagementFilterBuilder : ContentPage
    {

        #region Members

        /// <summary>
        /// The filter last built by Apply, starting as null here. OnAppearing reads its id lists to
        /// refill empty sections, and Cancel leaves it unchanged.
        /// </summary>
        ProductFilter? _filter = null;

        #endregion

        #region Layout

        ToolbarItem btnClear;
        /// <summary>
        /// Each section has a frame, an edit button and a chip group, all set from CreateSection's
        /// return value and out parameters. For categories the selection is stored on the frame's
        /// BindingContext; for the other six it is stored on the chip group's.
        /// </summary>
        Frame pnlPartTypes;
        Tellenex.Xam.Controls.ToolButton btnPartsEdit;
        SfChipGroup chipSelectedPartTypes;
        Frame pnlBrands;
        Tellenex.Xam.Controls.ToolButton btnBrandsEdit;
        SfChipGroup chipSelectedBrands;
        Frame pnlModels;
        Tellenex.Xam.Controls.ToolButton btnModelsEdit;
        SfChipGroup chipSelectedModels;
        Frame pnlSubModels;
        Tellenex.Xam.Controls.ToolButton btnSubModelsEdit;
        SfChipGroup chipSelectedSubModels;
        Frame pnlQualities;
        Tellenex.Xam.Controls.ToolButton btnQualitiesEdit;
        SfChipGroup chipSelectedQualities;
        Frame pnlCategories;
        Tellenex.Xam.Controls.ToolButton btnCategoriesEdit;
        SfChipGroup chipSelectedCategories;
        Frame pnlStatus;
        Tellenex.Xam.Controls.ToolButton btnStatusEdit;
        SfChipGroup chipSelectedStatus;
        Tellenex.Xam.Controls.Button btnSave;
        Tellenex.Xam.Controls.Button btnCancel;

        /// <summary>
        /// Builds the whole page in code: a Clear toolbar item, a scrollable grid of sections made
        /// by CreateSection, and a bottom row with Cancel on the left and Apply on the right. Every
        /// layout field is assigned here, so this must run before any handler or OnAppearing
        /// touches them. The sections grid defines eight Auto rows, but only rows 0 to 6 receive a
        /// section.
        /// </summary>
        void InitializeComponent()
        {
            Title = Localize("Dialog.Title.ProductFilter");
            NavigationPage.SetHasBackButton(this, false);

            btnClear = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Text = Localize("Clear")
            };
            btnClear.Clicked += btnClear_Clicked;
            ToolbarItems.Add(btnClear);

            var sections = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 10
            };
            for (int i = 0; i < 8; i++)
                sections.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            pnlPartTypes = CreateSection(0, 18, "Part Types", "PartItemData",
                btnPartsEdit_Clicked, null, out btnPartsEdit, out chipSelectedPartTypes);
            sections.Children.Add(pnlPartTypes);

            pnlBrands = CreateSection(1, 18, "Brands", "BrandItemData",
                btnBrandsEdit_Clicked, Brands_FlexLayout_ChildRemoved, out btnBrandsEdit, out chipSelectedBrands);
            sections.Children.Add(pnlBrands);

            pnlModels = CreateSection(2, 18, "Models", "ModelItemData",
                btnModelsEdit_Clicked, Models_FlexLayout_ChildRemoved, out btnModelsEdit, out chipSelectedModels);
            sections.Children.Add(pnlModels);

            pnlSubModels = CreateSection(3, 18, "Sub Models", "SubModelItemData",
                btnSubModelsEdit_Clicked, null, out btnSubModelsEdit, out chipSelectedSubModels);
            sections.Children.Add(pnlSubModels);

            pnlQualities = CreateSection(4, 16, "Product Qualities", "QualityItemData",
                btnQualitiesEdit_Clicked, null, out btnQualitiesEdit, out chipSelectedQualities);
            sections.Children.Add(pnlQualities);

            pnlCategories = CreateSection(5, 16, "Categories", "CategoryItemData",
                btnCategoriesEdit_Clicked, null, out btnCategoriesEdit, out chipSelectedCategories);
            sections.Children.Add(pnlCategories);

            pnlStatus = CreateSection(6, 16, "Publish Status", "StatusItemData",
                btnStatusEdit_Clicked, null, out btnStatusEdit, out chipSelectedStatus);
            sections.Children.Add(pnlStatus);

            var sectionsScroller = new ScrollView { Content = sections };
            Grid.SetRow(sectionsScroller, 0);
            Grid.SetColumnSpan(sectionsScroller, 2);

            var root = new Grid
            {
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(40) }
                }
            };
            root.Children.Add(sectionsScroller);

            btnSave = new Tellenex.Xam.Controls.Button
            {
                CommandParameter = "1",
                FontSize = 18,
                HeightRequest = 40,
                Text = Localize("Button.Apply")
            };
            btnSave.Clicked += btnSave_Clicked;
            Grid.SetRow(btnSave, 2);
            Grid.SetColumn(btnSave, 1);
            root.Children.Add(btnSave);

            btnCancel = new Tellenex.Xam.Controls.Button
            {
                CommandParameter = "2",
                FontSize = 18,
                HeightRequest = 40,
                Text = Localize("Button.Cancel")
            };
            btnCancel.Clicked += btnCancel_Clicked;
            Grid.SetRow(btnCancel, 2);
            Grid.SetColumn(btnCancel, 0);
            root.Children.Add(btnCancel);

            Content = new ScrollView
            {
                Padding = new Thickness(5),
                Content = root
            };
        }

        /// <summary>
        /// Builds one section and returns it as a Frame already placed in the given row of the
        /// outer sections grid. The edit button and chip group come back through out parameters so
        /// the caller can keep them in fields. titleKey is localized for the title, and itemsPath
        /// is the binding path for the chips' items. chipRemoved, when not null, is attached to the
        /// chips' FlexLayout.
        /// </summary>
        Frame CreateSection(int row, double fontSize, string titleKey, string itemsPath,
            EventHandler editClicked, EventHandler<ElementEventArgs> chipRemoved,
            out Tellenex.Xam.Controls.ToolButton editButton, out SfChipGroup chipGroup)
        {
            // Two rows by two columns: the title takes the star column of the top row beside a
            // fixed 25-unit column for the edit button, and the chips span the bottom row.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(25) }
                }
            };

            var title = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = fontSize,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Localize(titleKey),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 0);
            grid.Children.Add(title);

            // The plus image is loaded through LoadImage from its resource id, and the 25 by 25
            // size request matches the fixed second column.
            editButton = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest = 25,
                Source = LoadImage("LanneVan.Resources.Images.ios.plus_128px"),
                WidthRequest = 25
            };
            editButton.Clicked += editClicked;
            // Set as a dynamic resource rather than a fixed color, so the tint follows the
            // OptionButtonTintColor resource entry and updates if that entry is replaced.
            editButton.SetDynamicResource(Tellenex.Xam.Controls.ToolButton.TintColorProperty, "OptionButtonTintColor");
            Grid.SetRow(editButton, 0);
            Grid.SetColumn(editButton, 1);
            grid.Children.Add(editButton);

            // The chips wrap onto new rows from the start edge instead of overflowing sideways, so
            // a long selection makes the section taller.
            var chipLayout = new FlexLayout
            {
                Padding = new Thickness(2, 1, 1, 1),
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start,
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.Start,
                JustifyContent = FlexJustify.Start,
                VerticalOptions = LayoutOptions.Center,
                Wrap = FlexWrap.Wrap
            };
            // Only brands and models pass a handler; the other five sections pass null and get no
            // ChildRemoved subscription.
            if (chipRemoved != null)
                chipLayout.ChildRemoved += chipRemoved;

            chipGroup = new SfChipGroup
            {
                ChipPadding = new Thickness(8, 8, 0, 0),
                DisplayMemberPath = "Name",
                IsEnabled = true
            };
            // Items are read by evaluating itemsPath against the chip group's BindingContext,
            // which the handlers replace with a new object whenever the selection changes.
            // DisplayMemberPath makes each chip show the item's Name.
            chipGroup.SetBinding(SfChipGroup.ItemsSourceProperty, new Binding(itemsPath));
            chipGroup.Type = SfChipsType.Input;
            chipGroup.ChipLayout = chipLayout;
            Grid.SetRow(chipGroup, 1);
            Grid.SetColumnSpan(chipGroup, 2);
            grid.Children.Add(chipGroup);

            var frame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
            // The row is set on the frame rather than the inner grid, because the frame is the
            // child that is added to the outer sections grid.
            Grid.SetRow(frame, row);
            return frame;
        }

        /// <summary>
        /// Runs the localization markup extension from code with no service provider. The result is
        /// cast to string, so the extension must return a string for the key.
        /// </summary>
        static string Localize(string key)
            => (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);

        /// <summary>
        /// Uses the same approach for images: the image markup extension is invoked directly and
        /// its result is cast to ImageSource.
        /// </summary>
        static ImageSource LoadImage(string source)
            => (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);

        #endregion

        #region Events and Handlers

        /// <summary>
        /// Restores selections from the last applied filter. Each of the seven blocks runs only
        /// when its section has no selection yet (a null BindingContext or an empty list) and the
        /// filter holds ids for it, so choices made on the page survive when it appears again. With
        /// _filter null, a test such as _filter?.CategoryIds.Count &gt; 0 compares null with 0, is
        /// false, and restores nothing.
        /// </summary>
        protected override void OnAppearing()
        {
            // Categories keep their selection on the panel as a ProductCategoryList, so this check
            // expects the panel's BindingContext to be null or of that type.
            if ((pnlCategories.BindingContext == null || ((ProductCategoryList)pnlCategories.BindingContext).Count == 0) &&
                _filter?.CategoryIds.Count > 0)
            {
                // Ids are resolved one at a time, and any id the data manager cannot find is
                // skipped. For example, ids 3, 7 and 9 with 7 unknown give a list of two
                // categories.
                List<ProductCategory> list = new List<ProductCategory>();
                foreach (var id in _filter.CategoryIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetProductCateogry(id, out ProductCategory? category)
                        && category != null)
                        list.Add(category);
                pnlCategories.BindingContext = new ProductCategoryList(list);
                // Copies the restored list onto chipSelectedCategories, where the chips show it
                // and Apply reads it.
                ApplyCategoryChips();
            }
            // The other six sections store their selection in the chip group itself as a Pair
            // whose B holds the items; A is an empty string in every Pair built in this class.
            if ((chipSelectedStatus.BindingContext == null || ((Pair<string, List<StatusItem>>)chipSelectedStatus.BindingContext).B.Count == 0) &&
                _filter?.StatusIds.Count > 0)
            {
                List<StatusItem> list = new List<StatusItem>();
                foreach (var id in _filter.StatusIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetStatusItem(id, out StatusItem? statusItem)
                        && statusItem != null)
                        list.Add(statusItem);
                chipSelectedStatus.BindingContext = new Pair<string, List<StatusItem>>("", list);
                ApplyStatusChips();
            }
            if ((chipSelectedQualities.BindingContext == null || ((Pair<string, List<QualityItem>>)chipSelectedQualities.BindingContext).B.Count == 0) &&
                _filter?.QualityIds.Count > 0)
            {
                List<QualityItem> list = new List<QualityItem>();
                foreach (var id in _filter.QualityIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetQualityItem(id, out QualityItem? item)
                        && item != null)
                        list.Add(item);
                chipSelectedQualities.BindingContext = new Pair<string, List<QualityItem>>("", list);
                ApplyQualityChips();
            }
            if ((chipSelectedPartTypes.BindingContext == null || ((Pair<string, List<PartItem>>)chipSelectedPartTypes.BindingContext).B.Count == 0) &&
                _filter?.PartItemIds.Count > 0)
            {
                List<PartItem> list = new List<PartItem>();
                foreach (var partId in _filter.PartItemIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetPartItem(partId, out PartItem? item)
                        && item != null)
                        list.Add(item);
                chipSelectedPartTypes.BindingContext = new Pair<string, List<PartItem>>("", list);
                ApplyPartTypeChips();
            }
            if ((chipSelectedBrands.BindingContext == null || ((Pair<string, List<BrandItem>>)chipSelectedBrands.BindingContext).B.Count == 0) &&
                _filter?.BrandIds.Count > 0)
            {
                List<BrandItem> list = new List<BrandItem>();
                foreach (var id in _filter.BrandIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetBrandItem(id, out BrandItem? brandItem)
                        && brandItem != null)
                        list.Add(brandItem);
                chipSelectedBrands.BindingContext = new Pair<string, List<BrandItem>>("", list);
                ApplyBrandChips();
            }
            // Models and sub models are restored straight from their ids, without being checked
            // against the restored brands or models.
            if ((chipSelectedModels.BindingContext == null || ((Pair<string, List<ModelItem>>)chipSelectedModels.BindingContext).B.Count == 0) &&
                _filter?.ModelIds.Count > 0)
            {
                List<ModelItem> list = new List<ModelItem>();
                foreach (var id in _filter.ModelIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetModelItem(id, out ModelItem? modelItem)
                        && modelItem != null)
                        list.Add(modelItem);
                chipSelectedModels.BindingContext = new Pair<string, List<ModelItem>>("", list);
                ApplyModelChips();
            }
            if ((chipSelectedSubModels.BindingContext == null || ((Pair<string, List<SubModelItem>>)chipSelectedSubModels.BindingContext).B.Count == 0) &&
                _filter?.SubModelIds.Count > 0)
            {
                List<SubModelItem> list = new List<SubModelItem>();
                foreach (var id in _filter.SubModelIds)
                    if (APP.Z.Managers.DataAccess.Managers.ProductsDataManager.TryGetSubModelItem(id, out SubModelItem? subModelItem)
                        && subModelItem != null)
                        list.Add(subModelItem);
                chipSelectedSubModels.BindingContext = new Pair<string, List<SubModelItem>>("", list);
                ApplySubModelChips();
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Clears the selections by nulling the BindingContexts, resetting both the category panel
        /// and its chip copy. _filter is not touched, so if the page appears again before Apply,
        /// OnAppearing refills the now empty sections from it.
        /// </summary>
        void btnClear_Clicked(object sender, EventArgs e)
        {
            pnlCategories.BindingContext = null;
            chipSelectedStatus.BindingContext = null;
            chipSelectedPartTypes.BindingContext = null;
            chipSelectedQualities.BindingContext = null;
            chipSelectedCategories.BindingContext = null;
            chipSelectedBrands.BindingContext = null;
            chipSelectedModels.BindingContext = null;
            chipSelectedSubModels.BindingContext = null;
        }

        /// <summary>
        /// Offers every part item from the data manager, with no narrowing by other sections, and
        /// preselects the current selection.
        /// </summary>
        void btnPartsEdit_Clicked(object sender, EventArgs e)
        {
            var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.PartItems;
            // When a Pair is stored, its list itself is passed as the preselection; when none is
            // stored, an empty list is passed.
            List<PartItem> preselect = chipSelectedPartTypes.BindingContext == null
                ? new List<PartItem>()
                : ((Pair<string, List<PartItem>>)chipSelectedPartTypes.BindingContext).B;
            var pool = new ObservableRangeCollection<PartItem>(items);
            // The push is not awaited, so the handler returns at once; the selection changes
            // later, inside the callback.
            NavigationService.PushDialogAsync(new ReorderableListDialog<PartItem>(
                "PartTypes",
                false,
                pool,
                ItemTapped,
                preselect,
                (b, mco) =>
                {
                    // When the flag is true, a new list made from the dialog's items replaces the
                    // selection; when it is false, the old selection stays. Either way,
                    // ApplyPartTypeChips then rewraps whatever is stored.
                    if (b)
                        chipSelectedPartTypes.BindingContext = new Pair<string, List<PartItem>>(
                            "",
                            new List<PartItem>(mco));
                    ApplyPartTypeChips();
                },
    dialogTitle: Language.Resources.Dialog.Title.PartTypes));
        }

        /// <summary>
        /// Follows the same flow as the part types editor, over all brand items. The stored brand
        /// Pair is what makes the models editor usable.
        /// </summary>
        void btnBrandsEdit_Clicked(object sender, EventArgs e)
        {
            var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.BrandItems;
            List<BrandItem> preselect = chipSelectedBrands.BindingContext == null
                ? new List<BrandItem>()
                : ((Pair<string, List<BrandItem>>)chipSelectedBrands.BindingContext).B;
            var pool = new ObservableRangeCollection<BrandItem>(items);
            NavigationService.PushDialogAsync(new ReorderableListDialog<BrandItem>(
                "Brands",
                false,
                pool,
                ItemTapped,
                preselect,
                (b, mco) =>
                {
                    if (b)
                        chipSelectedBrands.BindingContext = new Pair<string, List<BrandItem>>(
                            "",
                            new List<BrandItem>(mco));
                    ApplyBrandChips();
                },
                dialogTitle: Language.Resources.Dialog.Title.Brands));
        }

        /// <summary>
        /// Does nothing while no brand Pair is stored, for example after Clear. A Pair with an
        /// empty list still opens the dialog, but with an empty pool.
        /// </summary>
        void btnModelsEdit_Clicked(object sender, EventArgs e)
        {
            if (chipSelectedBrands.BindingContext is Pair<string, List<BrandItem>>pair)
            {
                var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.ModelItems;
                List<ModelItem> filteredItemSource = new List<ModelItem>();
                // Keeps each model whose BrandId matches any selected brand, comparing every model
                // with every brand. For example, selected brands with Id 1 and 2 and models with
                // BrandId 1, 3 and 2 keep the first and third model. A brand listed twice adds its
                // models twice.
                foreach (var modelItem in items)
                    foreach (var brandItem in pair.B)
                        if (modelItem.BrandId == brandItem.Id)
                            filteredItemSource.Add(modelItem);
                List<ModelItem> preselect = chipSelectedModels.BindingContext == null
                    ? new List<ModelItem>()
                    : ((Pair<string, List<ModelItem>>)chipSelectedModels.BindingContext).B;
                var pool = new ObservableRangeCollection<ModelItem>(filteredItemSource);
                NavigationService.PushDialogAsync(new ReorderableListDialog<ModelItem>(
                    "Models",
                    false,
                    pool,
                    ItemTapped,
                    preselect,
                    (b, mco) =>
                    {
                        if (b)
                            chipSelectedModels.BindingContext = new Pair<string, List<ModelItem>>(
                                "",
                                new List<ModelItem>(mco));
                        ApplyModelChips();
                    },
                    dialogTitle: Language.Resources.Dialog.Title.Models));
            }
        }

        /// <summary>
        /// Applies the same gating one level down: the dialog opens only while a model Pair is
        /// stored, and it offers the sub models whose ModelId matches a selected model.
        /// </summary>
        void btnSubModelsEdit_Clicked(object sender, EventArgs e)
        {
            if (chipSelectedModels.BindingContext is Pair<string, List<ModelItem>>pair)
            {
                var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.SubModelItems;
                List<SubModelItem> filteredItemSource = new List<SubModelItem>();
                foreach (var subModelItem in items)
                    foreach (var modelItem in pair.B)
                        if (subModelItem.ModelId == modelItem.Id)
                            filteredItemSource.Add(subModelItem);
                List<SubModelItem> preselect = chipSelectedSubModels.BindingContext == null
                    ? new List<SubModelItem>()
                    : ((Pair<string, List<SubModelItem>>)chipSelectedSubModels.BindingContext).B;
                var pool = new ObservableRangeCollection<SubModelItem>(filteredItemSource);
                NavigationService.PushDialogAsync(new ReorderableListDialog<SubModelItem>(
                    "Models",
                    false,
                    pool,
                    ItemTapped,
                    preselect,
                    (b, mco) =>
                    {
                        if (b)
                            chipSelectedSubModels.BindingContext = new Pair<string, List<SubModelItem>>(
                                "",
                                new List<SubModelItem>(mco));
                        ApplySubModelChips();
                    },
    dialogTitle: Language.Resources.Dialog.Title.Models));
            }
        }

        /// <summary>
        /// Follows the same flow as the part types editor, over all quality items.
        /// </summary>
        void btnQualitiesEdit_Clicked(object sender, EventArgs e)
        {
            var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.QualityItems;
            List<QualityItem> preselect = chipSelectedQualities.BindingContext == null
                ? new List<QualityItem>()
                : ((Pair<string, List<QualityItem>>)chipSelectedQualities.BindingContext).B;
            var pool = new ObservableRangeCollection<QualityItem>(items);
            NavigationService.PushDialogAsync(new ReorderableListDialog<QualityItem>(
                "Qualities",
                false,
                pool,
                ItemTapped,
                preselect,
                (b, mco) =>
                {
                    if (b)
                        chipSelectedQualities.BindingContext = new Pair<string, List<QualityItem>>(
                            "",
                            new List<QualityItem>(mco));
                    ApplyQualityChips();
                },
    dialogTitle: Language.Resources.Dialog.Title.Qualities));
        }

        /// <summary>
        /// Categories differ from the other editors: the ProductCategoryList stored on
        /// pnlCategories is itself the preselection, and the callback stores a new
        /// ProductCategoryList there before ApplyCategoryChips copies it onto the chip group.
        /// </summary>
        void btnCategoriesEdit_Clicked(object sender, EventArgs e)
        {
            var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.ProductCategories;
            ObservableRangeCollection<ProductCategory> preselect = pnlCategories.BindingContext == null
                ? new ObservableRangeCollection<ProductCategory>()
                : ((ProductCategoryList)pnlCategories.BindingContext);
            var pool = new ObservableRangeCollection<ProductCategory>(items);
            NavigationService.PushDialogAsync(new ReorderableListDialog<ProductCategory>(
                "PartTypes",
                false,
                pool,
                ItemTapped,
                preselect,
                (b, mco) =>
                {
                    if (b)
                        pnlCategories.BindingContext = new ProductCategoryList(
                           new List<ProductCategory>(mco));
                    ApplyCategoryChips();
                },
    dialogTitle: Language.Resources.Dialog.Title.PartTypes));
        }

        /// <summary>
        /// Follows the same flow as the part types editor, over all status items.
        /// </summary>
        void btnStatusEdit_Clicked(object sender, EventArgs e)
        {
            var items = APP.Z.Managers.DataAccess.Managers.ProductsDataManager.StatusItems;
            List<StatusItem> preselect = chipSelectedStatus.BindingContext == null
                ? new List<StatusItem>()
                : ((Pair<string, List<StatusItem>>)chipSelectedStatus.BindingContext).B;
            var pool = new ObservableRangeCollection<StatusItem>(items);
            NavigationService.PushDialogAsync(new ReorderableListDialog<StatusItem>(
                "Status",
                false,
                pool,
                ItemTapped,
                preselect,
                (b, mco) =>
                {
                    if (b)
                        chipSelectedStatus.BindingContext = new Pair<string, List<StatusItem>>(
                            "",
                            new List<StatusItem>(mco));
                    ApplyStatusChips();
                },
    dialogTitle: Language.Resources.Dialog.Title.Status));
        }

        #endregion

        /// <summary>
        /// Copies the panel's category list into a new Pair on the chip group, the form that the
        /// chips and Apply read. Without a ProductCategoryList on the panel, the chip group keeps
        /// its current value.
        /// </summary>
        void ApplyCategoryChips()
        {
            if(pnlCategories.BindingContext is ProductCategoryList productCategoryList)
                chipSelectedCategories.BindingContext = new Pair<string, List<ProductCategory>>("", new List<ProductCategory>(productCategoryList));
        }

        /// <summary>
        /// Wraps the stored list in a new Pair, so the BindingContext is set to a different object
        /// than before while the list inside stays the same. Without a stored Pair it does nothing.
        /// The next four methods do the same for their sections.
        /// </summary>
        void ApplyStatusChips()
        {
            if (chipSelectedStatus.BindingContext is Pair<string, List<StatusItem>> pair)
                chipSelectedStatus.BindingContext = new Pair<string, List<StatusItem>>("", pair.B);
        }
        void ApplyQualityChips()
        {
            if (chipSelectedQualities.BindingContext is Pair<string, List<QualityItem>> pair)
                chipSelectedQualities.BindingContext = new Pair<string, List<QualityItem>>("", pair.B);
        }
        void ApplyPartTypeChips()
        {
            if (chipSelectedPartTypes.BindingContext is Pair<string, List<PartItem>> pair)
                chipSelectedPartTypes.BindingContext = new Pair<string, List<PartItem>>("", pair.B);
        }
        void ApplyBrandChips()
        {
            if (chipSelectedBrands.BindingContext is Pair<string, List<BrandItem>> pair)
                chipSelectedBrands.BindingContext = new Pair<string, List<BrandItem>>("", pair.B);
        }
        void ApplyModelChips()
        {
            if (chipSelectedModels.BindingContext is Pair<string, List<ModelItem>> pair)
                chipSelectedModels.BindingContext = new Pair<string, List<ModelItem>>("", pair.B);
        }

        void ApplySubModelChips()
        {
            if (chipSelectedSubModels.BindingContext is Pair<string, List<SubModelItem>> pair)
                chipSelectedSubModels.BindingContext = new Pair<string, List<SubModelItem>>("", pair.B);
        } 

        /// <summary>
        /// Builds a new ProductFilter, discarding the previous one. Each section adds the Id of
        /// every stored item in list order, and a section with no Pair adds nothing. Categories are
        /// read from chipSelectedCategories, so only a list that ApplyCategoryChips has copied
        /// there counts.
        /// </summary>
        void btnSave_Clicked(object sender, EventArgs e)
        {
            _filter = new ProductFilter();
            if (chipSelectedCategories.BindingContext is Pair<string, List<ProductCategory>> pair1)
            {
                foreach (var cat in pair1.B)
                    _filter.CategoryIds.Add(cat.Id);
            }
            if (chipSelectedStatus.BindingContext is Pair<string, List<StatusItem>>pair2)
            {
                foreach (var status in pair2.B)
                    _filter.StatusIds.Add(status.Id);
            }
            if (chipSelectedQualities.BindingContext is Pair<string, List<QualityItem>>pair3)
            {
                foreach (var status in pair3.B)
                    _filter.QualityIds.Add(status.Id);
            }
            if (chipSelectedPartTypes.BindingContext is Pair<string, List<PartItem>>pair4)
            {
                foreach (var status in pair4.B)
                    _filter.PartItemIds.Add(status.Id);
            }
            if (chipSelectedBrands.BindingContext is Pair<string, List<BrandItem>>pair5)
            {
                foreach (var status in pair5.B)
                    _filter.BrandIds.Add(status.Id);
            }
            if (chipSelectedModels.BindingContext is Pair<string, List<ModelItem>>pair6)
            {
                foreach (var status in pair6.B)
                    _filter.ModelIds.Add(status.Id);
            }
            if (chipSelectedSubModels.BindingContext is Pair<string, List<SubModelItem>> pair7)
            {
                foreach (var status in pair7.B)
                    _filter.SubModelIds.Add(status.Id);
            }

            // FilterCallback receives true only after every id list has been filled.
            FilterCallback(true);
        }

        /// <summary>
        /// Cancel passes false to FilterCallback and leaves _filter and the sections unchanged.
        /// </summary>
        void btnCancel_Clicked(object sender, EventArgs e)
        {
            FilterCallback(false);
        }

        #region private methods
        /// <summary>
        /// A no-op given to every ReorderableListDialog as its tap handler, so taps inside the
        /// dialogs cause no action on this page.
        /// </summary>
        private void ItemTapped(DataTemplateLoader o, SelectionChangedEventArgs p)
        {
            return;
        }
        #endregion
    }
}
