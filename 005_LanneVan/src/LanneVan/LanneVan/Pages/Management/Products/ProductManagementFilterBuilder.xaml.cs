/*
 * A filter-editing page for product management that copies the current selections from the shared
 * ProductManagement.lstFilters into its own InterestBuilderModelView once, then lets the user
 * change part types, brands, models, sub models and qualities through ContentViewDialog pickers.
 * Selections depend on each other: dropping brands also drops models whose BrandID matches no
 * remaining brand, and dropping models also drops sub models whose ModelID matches no remaining
 * model. Flags and counters let the chip ChildRemoved handlers tell removals caused by rebuilding
 * a list apart from a user deselecting a chip. Save writes every chip list back to lstFilters and
 * sends "lstFilter_update" before leaving, Clear empties lstFilters and sends the same message,
 * and Cancel leaves without writing anything.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using P42.Utils;
using Syncfusion.SfImageEditor.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductManagementFilterBuilder : ContentPage
    {
        /// <summary>
        /// View model used as the page's BindingContext; its item collections are the working copy
        /// of the filter, and lstFilters is only written back on Save or Clear.
        /// </summary>
        private readonly InterestBuilderModelView filterView;
        /// <summary>
        /// Guards LoadData so the lists are filled only on the first appearance; later OnAppearing
        /// calls, such as after returning to this page, would otherwise append the same items
        /// again.
        /// </summary>
        private bool ItemsLoaded;

        /// <summary>
        /// While true, Brands_FlexLayout_ChildRemoved treats each removal as one caused by
        /// btnBrandsEdit_Clicked clearing BrandItemData, not as a user deselection, and skips the
        /// cascade.
        /// </summary>
        private bool isBrandEditClicked;
        private bool isModelEditClicked;
        /// <summary>
        /// Number of brand chips shown before the brands dialog opened, which is how many removal
        /// events Brands_FlexLayout_ChildRemoved absorbs before it clears isBrandEditClicked.
        /// ModelItemSourceCounter does the same for models.
        /// </summary>
        private int BrandItemSourceCounter;
        private int ModelItemSourceCounter;

        /// <summary>
        /// Set when an edit dialog returns at least one item not already in the matching list;
        /// Cancel asks for confirmation only when it is set.
        /// </summary>
        private bool hasChanged;

        public ProductManagementFilterBuilder()
        {
            InitializeComponent();

            filterView = new InterestBuilderModelView();
        }

        /// <summary>
        /// Runs as async void because it is a lifecycle override, so an exception thrown by
        /// LoadData is not returned to any caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }


        /// <summary>
        /// Contains no await and completes synchronously. Each filterView list is filled from the
        /// matching shared lstFilters list, and only then is the view model bound.
        /// </summary>
        private async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                // Create Collections
                filterView.PartItemData.AddRange(ProductManagement.lstFilters.Var_Parttypes);
                filterView.BrandItemData.AddRange(ProductManagement.lstFilters.Var_Brands);
                filterView.ModelItemData.AddRange(ProductManagement.lstFilters.Var_Models);
                filterView.SubModelItemData.AddRange(ProductManagement.lstFilters.Var_Submodels);
                filterView.ColorItemData.AddRange(ProductManagement.lstFilters.Var_Colors);
                filterView.QualityItemData.AddRange(ProductManagement.lstFilters.Var_Qualities);
                filterView.CategoryItemData.AddRange(ProductManagement.lstFilters.Var_Categories);
                filterView.StatusItemData.AddRange(ProductManagement.lstFilters.Status);

                // The binding is set after every collection is filled, so the chips first bind to
                // the complete saved selection.
                BindingContext = filterView;

                // Set only after binding, so a later appearance neither adds the items again nor
                // rebinds.
                ItemsLoaded = true;
            }
        }


        /// <summary>
        /// The current part type and category chips are copied into new collections before they are
        /// handed to the dialog, so changes made inside the dialog do not touch the bound lists
        /// unless OK is pressed.
        /// </summary>
        private async void btnPartsEdit_Clicked(object sender, EventArgs e)
        {
            ObservableCollection<CategoriesModel> val_categories = new ObservableCollection<CategoriesModel>();
            foreach (CategoriesModel val_category in chipSelectedCategories.ItemsSource)
            {
                val_categories.Add(val_category);
            }

            ObservableCollection<PartTypeModel> items = new ObservableCollection<PartTypeModel>();
            foreach (PartTypeModel item in chipSelectedPartTypes.ItemsSource)
            {
                items.Add(item);
            }

            // allowNoSelection is false. When the dialog succeeds, ExpectedObject holds the
            // selected list, and it is cast below to the list type that matches the item type
            // passed in.
            var result = await ContentViewDialog.Show(
                new StreamInterestEditCV(items, val_categories),
                MultiLanguage.Translate("Part Types"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.OK"),
                allowNoSelection: false);



            if (result.Success)
            {
                // The cast assumes StreamInterestEditCV returns a List of the same model type it
                // was given. A different type would throw an InvalidCastException here.
                var res = (List<PartTypeModel>)result.ExpectedObject;

                // Except compares using the model type's own equality and only looks for items in
                // the result that the current list lacks. A result that only removes items does
                // not set hasChanged. For example, current {A,B} with result {A} leaves the flag
                // unchanged, while result {A,C} sets it.
                if (res.Except(filterView.PartItemData).Count() > 0)
                {
                    hasChanged = true;
                }

                // The list is cleared and refilled with fresh copies holding Name, ID and
                // CategoryID, so the view model keeps no reference to the objects the dialog
                // returned.
                filterView.PartItemData.Clear();

                foreach (PartTypeModel part in res)
                {
                    var modelPartTypes = new PartTypeModel
                    {
                        Name = part.Name,
                        ID = part.ID,
                        CategoryID = part.CategoryID,
                    };

                    filterView.PartItemData.Add(modelPartTypes);
                }

                // Assigning the same collection again refreshes the chip control after the clear
                // and refill.
                chipSelectedPartTypes.ItemsSource = filterView.PartItemData;
            }
        }



        /// <summary>
        /// Editing brands can leave selected models and sub models with no parent, so after the new
        /// brands are stored this handler trims the models and then the sub models that no longer
        /// match.
        /// </summary>
        private async void btnBrandsEdit_Clicked(object sender, EventArgs e)
        {
            ObservableCollection<BrandModel> items = new ObservableCollection<BrandModel>();
            foreach (BrandModel brand in chipSelectedBrands.ItemsSource)
            {
                items.Add(brand);
            }
            // The count is taken before the dialog opens. With three brand chips, the handler
            // absorbs three removals: it counts 3 down to 2, then 2 down to 1, and at 1 it clears
            // the flag.
            BrandItemSourceCounter = chipSelectedBrands.ItemsSource.Count;

            var result = await ContentViewDialog.Show(
                new StreamInterestEditCV(items),
                MultiLanguage.Translate("Brands"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.OK"),
                allowNoSelection: false);



            if (result.Success)
            {

                // Set only after OK is pressed and only when chips existed. With zero brands, no
                // removal events are expected, so the flag stays false.
                isBrandEditClicked = BrandItemSourceCounter > 0;

                var res = (List<BrandModel>)result.ExpectedObject;

                if (res.Except(filterView.BrandItemData).Count() > 0)
                {
                    hasChanged = true;
                }

                filterView.BrandItemData.Clear();

                foreach (BrandModel brand in res)
                {
                    var modelBrand = new BrandModel
                    {
                        Name = brand.Name,
                        ID = brand.ID
                    };

                    filterView.BrandItemData.Add(modelBrand);
                }

                chipSelectedBrands.ItemsSource = filterView.BrandItemData;

                //rebuild models list
                var result_removed = false;
                // Models with no matching brand are first collected into this list and removed
                // afterwards, so the chip collection being enumerated is not changed during the
                // foreach.
                List<ModelModel> removeModelsList = new List<ModelModel>();
                foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                {
                    foreach (BrandModel currentbrand in chipSelectedBrands.ItemsSource)
                    {
                        // result_removed ends true when a brand with this model's BrandID is
                        // found, and the break stops the search. The model is collected only when
                        // no brand matches. If there are no brand chips, the inner loop never
                        // runs, the value stays false, and every model is collected.
                        if (currentmodel.BrandID == currentbrand.ID)
                        {
                            result_removed = true;
                            break;
                        }
                        else
                        {
                            result_removed = false;
                        }
                    }
                    if (!result_removed)
                    {
                        removeModelsList.Add(currentmodel);
                    }
                }


                //remove not relative models
                isModelEditClicked = true;
                // isModelEditClicked being true makes Models_FlexLayout_ChildRemoved only
                // decrement this counter during the removals below, instead of running its own sub
                // model cascade.
                ModelItemSourceCounter = 999999999; //need to define temporally static number in order to pass ModelItemSourceCounter variable test in the Models_FlexLayout_ChildRemoved event handler
                foreach (ModelModel removemodel in removeModelsList)
                {
                    filterView.ModelItemData.Remove(removemodel);
                }
                // The flag is cleared explicitly, so the large counter value stays until
                // btnModelsEdit_Clicked sets it again.
                isModelEditClicked = false;


                //rebuild submodels list
                result_removed = false;
                // result_removed is reset here, because otherwise the value left over from the
                // model pass would decide the first sub model whenever there are no model chips.
                List<SubModelModel> removeSubModelsList = new List<SubModelModel>();
                foreach (SubModelModel currentSubModelItem in chipSelectedSubModels.ItemsSource)
                {
                    foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                    {
                        if (currentmodel.ID == currentSubModelItem.ModelID)
                        {
                            result_removed = true;
                            break;
                        }
                        else
                        {
                            result_removed = false;
                        }
                    }
                    if (!result_removed)
                    {
                        removeSubModelsList.Add(currentSubModelItem);
                    }
                }

                //remove not relative Submodels
                foreach (SubModelModel removeSubModel in removeSubModelsList)
                {
                    filterView.SubModelItemData.Remove(removeSubModel);
                }

                // Only the sub model chips are reassigned here, while
                // Brands_FlexLayout_ChildRemoved also reassigns the model chips after the same
                // trim.
                chipSelectedSubModels.ItemsSource = filterView.SubModelItemData;
            }
        }

        /// <summary>
        /// Fires for each chip removed from the brand layout. Outside a brands edit, it runs the
        /// same model and sub model trim as btnBrandsEdit_Clicked, using the brands still shown.
        /// During an edit, it only counts the expected removals down.
        /// </summary>
        private void Brands_FlexLayout_ChildRemoved(object sender, ElementEventArgs e)
        {
            if (!isBrandEditClicked)
            {
                //in case of deselecting chip brand.
                chipSelectedBrands.ItemsSource = filterView.BrandItemData;

                //rebuild models list
                var result_removed = false;
                // The matching here is the same as in btnBrandsEdit_Clicked: a model stays only if
                // some brand chip has an ID equal to its BrandID. With no brand chips left, every
                // model is removed.
                List<ModelModel> removeModelsList = new List<ModelModel>();
                foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                {
                    foreach (BrandModel currentbrand in chipSelectedBrands.ItemsSource)
                    {
                        if (currentmodel.BrandID == currentbrand.ID)
                        {
                            result_removed = true;
                            break;
                        }
                        else
                        {
                            result_removed = false;
                        }
                    }
                    if (!result_removed)
                    {
                        removeModelsList.Add(currentmodel);
                    }
                }
                //remove not relative models
                isModelEditClicked = true;
                ModelItemSourceCounter = 999999999; //need to define temporally static number in order to pass ModelItemSourceCounter variable test in the Models_FlexLayout_ChildRemoved event handler
                foreach (ModelModel removemodel in removeModelsList)
                {
                    filterView.ModelItemData.Remove(removemodel);
                }
                isModelEditClicked = false;

                chipSelectedModels.ItemsSource = filterView.ModelItemData;


                //rebuild submodels list
                result_removed = false;
                List<SubModelModel> removeSubModelsList = new List<SubModelModel>();
                foreach (SubModelModel currentSubModelItem in chipSelectedSubModels.ItemsSource)
                {
                    foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                    {
                        if (currentmodel.ID == currentSubModelItem.ModelID)
                        {
                            result_removed = true;
                            break;
                        }
                        else
                        {
                            result_removed = false;
                        }
                    }
                    if (!result_removed)
                    {
                        removeSubModelsList.Add(currentSubModelItem);
                    }
                }
                //remove not relative Submodels
                foreach (SubModelModel removeSubModel in removeSubModelsList)
                {
                    filterView.SubModelItemData.Remove(removeSubModel);
                }
                chipSelectedSubModels.ItemsSource = filterView.SubModelItemData;
            }
            else
            {
                // The counter reaches 1 on the last expected removal, and that event clears the
                // flag, so the next removal is treated as a user deselection.
                if (BrandItemSourceCounter > 1)
                {
                    BrandItemSourceCounter--;
                }
                else
                {
                    isBrandEditClicked = false;
                }
            }
        }


        /// <summary>
        /// Models can only be picked after at least one brand is selected. The brand chips are
        /// passed to the dialog along with the current models.
        /// </summary>
        private async void btnModelsEdit_Clicked(object sender, EventArgs e)
        {

            if (chipSelectedBrands.ItemsSource.Count > 0)
            {
                ObservableCollection<BrandModel> items = new ObservableCollection<BrandModel>();
                foreach (BrandModel brand in chipSelectedBrands.ItemsSource)
                {
                    items.Add(brand);
                }

                ObservableCollection<ModelModel> val_models = new ObservableCollection<ModelModel>();
                foreach (ModelModel model in chipSelectedModels.ItemsSource)
                {
                    val_models.Add(model);
                }
                // Saved before the dialog opens, so that Models_FlexLayout_ChildRemoved absorbs
                // exactly this many removals when ModelItemData is cleared below.
                ModelItemSourceCounter = chipSelectedModels.ItemsSource.Count;


                var result = await ContentViewDialog.Show(
                    new StreamInterestEditCV(val_models, items),
                    MultiLanguage.Translate("Models"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.OK"),
                    allowNoSelection: false);



                if (result.Success)
                {
                    // When there were no model chips, clearing the list removes nothing, so the
                    // flag stays false.
                    isModelEditClicked = ModelItemSourceCounter > 0;
                    var res = (List<ModelModel>)result.ExpectedObject;

                    if (res.Except(filterView.ModelItemData).Count() > 0)
                    {
                        hasChanged = true;
                    }

                    filterView.ModelItemData.Clear();

                    foreach (ModelModel model in res)
                    {
                        // New copies keep BrandID, because the brand trim matches models to brands
                        // by BrandID.
                        var modelItem = new ModelModel
                        {
                            Name = model.Name,
                            ID = model.ID,
                            BrandID = model.BrandID,
                        };

                        filterView.ModelItemData.Add(modelItem);
                    }

                    chipSelectedModels.ItemsSource = filterView.ModelItemData;



                    //rebuild submodels list
                    var result_removed = false;
                    List<SubModelModel> removeSubModelsList = new List<SubModelModel>();
                    foreach (SubModelModel currentSubModelItem in chipSelectedSubModels.ItemsSource)
                    {
                        foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                        {
                            if (currentmodel.ID == currentSubModelItem.ModelID)
                            {
                                result_removed = true;
                                break;
                            }
                            else
                            {
                                result_removed = false;
                            }
                        }
                        if (!result_removed)
                        {
                            removeSubModelsList.Add(currentSubModelItem);
                        }
                    }

                    // The brand flag is saved, held false while sub models are removed, and then
                    // restored, so its value after this block is the same as before it.
                    var brandEditState = isBrandEditClicked;
                    isBrandEditClicked = false;
                    //remove not relative Submodels
                    foreach (SubModelModel removeSubModel in removeSubModelsList)
                    {
                        filterView.SubModelItemData.Remove(removeSubModel);
                    }
                    isBrandEditClicked = brandEditState;

                    chipSelectedSubModels.ItemsSource = filterView.SubModelItemData;
                }
            }
            else
            {
                // Shown instead of the dialog when no brand chip is selected. In that case nothing
                // changes.
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                   MultiLanguage.Translate("Dialog.Title.Warning"),
                   MultiLanguage.Translate("Dialog.WarningSelectBrand"),
                   MultiLanguage.Translate("Button.OK"));
            }

        }


        /// <summary>
        /// Fires for each chip removed from the model layout. Outside a models edit or brand
        /// cascade, it drops sub models whose ModelID matches no remaining model chip. Otherwise it
        /// only counts removals down, and the 999999999 value set by the brand cascade never
        /// reaches 1 in practice.
        /// </summary>
        private void Models_FlexLayout_ChildRemoved(object sender, ElementEventArgs e)
        {
            //in case of deselecting chip model.
            if (!isModelEditClicked)
            {
                //rebuild submodels list
                var result_removed = false;
                List<SubModelModel> removeSubModelsList = new List<SubModelModel>();
                foreach (SubModelModel currentSubModelItem in chipSelectedSubModels.ItemsSource)
                {
                    foreach (ModelModel currentmodel in chipSelectedModels.ItemsSource)
                    {
                        if (currentmodel.ID == currentSubModelItem.ModelID)
                        {
                            result_removed = true;
                            break;
                        }
                        else
                        {
                            result_removed = false;
                        }
                    }
                    if (!result_removed)
                    {
                        removeSubModelsList.Add(currentSubModelItem);
                    }
                }
                //remove not relative Submodels
                foreach (SubModelModel removeSubModel in removeSubModelsList)
                {
                    filterView.SubModelItemData.Remove(removeSubModel);
                }
                chipSelectedSubModels.ItemsSource = filterView.SubModelItemData;
            }
            else
            {
                // With two model chips before an edit, the first removal moves the counter from 2
                // to 1, and the second removal clears isModelEditClicked.
                if (ModelItemSourceCounter > 1)
                {
                    ModelItemSourceCounter--;
                }
                else
                {
                    isModelEditClicked = false;
                }
            }

        }


        /// <summary>
        /// Sub models require at least one model chip. The dialog gets the current sub models,
        /// models and brands, in that order, to choose from.
        /// </summary>
        private async void btnSubModelsEdit_Clicked(object sender, EventArgs e)
        {
            if (chipSelectedModels.ItemsSource.Count > 0)
            {
                ObservableCollection<BrandModel> items0 = new ObservableCollection<BrandModel>();
                foreach (BrandModel brand in chipSelectedBrands.ItemsSource)
                {
                    items0.Add(brand);
                }

                ObservableCollection<ModelModel> items1 = new ObservableCollection<ModelModel>();
                foreach (ModelModel model in chipSelectedModels.ItemsSource)
                {
                    items1.Add(model);
                }

                ObservableCollection<SubModelModel> items2 = new ObservableCollection<SubModelModel>();
                foreach (SubModelModel subModel in chipSelectedSubModels.ItemsSource)
                {
                    items2.Add(subModel);
                }

                var result = await ContentViewDialog.Show(
                    new StreamInterestEditCV(items2, items1, items0),
                    MultiLanguage.Translate("Sub Models"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.OK"),
                    allowNoSelection: false);

                if (result.Success)
                {
                    var res = (List<SubModelModel>)result.ExpectedObject;

                    if (res.Except(filterView.SubModelItemData).Count() > 0)
                    {
                        hasChanged = true;
                    }

                    // There is no further cascade after sub models, so nothing depends on this
                    // list beyond its own chips.
                    filterView.SubModelItemData.Clear();

                    foreach (SubModelModel subModel in res)
                    {
                        var modelSubModels = new SubModelModel
                        {
                            Name = subModel.Name,
                            ID = subModel.ID,
                            ModelID = subModel.ModelID,
                        };

                        filterView.SubModelItemData.Add(modelSubModels);
                    }


                    chipSelectedSubModels.ItemsSource = filterView.SubModelItemData;
                }
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                   MultiLanguage.Translate("Dialog.Title.Warning"),
                   MultiLanguage.Translate("Dialog.WarningSelectModel"),
                   MultiLanguage.Translate("Button.OK"));
            }
        }


        /// <summary>
        /// Qualities stand alone and have no dependent lists, so only the change flag and the
        /// copy-and-rebuild steps apply.
        /// </summary>
        private async void btnQualitiesEdit_Clicked(object sender, EventArgs e)
        {

            ObservableCollection<QualityTypeModel> items = new ObservableCollection<QualityTypeModel>();
            foreach (QualityTypeModel quality in chipSelectedQualities.ItemsSource)
            {
                items.Add(quality);
            }

            var result = await ContentViewDialog.Show(
                new StreamInterestEditCV(items),
                MultiLanguage.Translate("Product Qualities"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.OK"),
                allowNoSelection: false);


            if (result.Success)
            {
                var res = (List<QualityTypeModel>)result.ExpectedObject;

                if (res.Except(filterView.QualityItemData).Count() > 0)
                {
                    hasChanged = true;
                }

                filterView.QualityItemData.Clear();

                foreach (QualityTypeModel qualityModel in res)
                {
                    var qtyModel = new QualityTypeModel
                    {
                        Name = qualityModel.Name,
                        ID = qualityModel.ID
                    };

                    filterView.QualityItemData.Add(qtyModel);
                }
                chipSelectedQualities.ItemsSource = filterView.QualityItemData;
            }
        }



        /// <summary>
        /// Every shared list is emptied first and then refilled from the chips. A chip list with no
        /// items leaves its shared list empty, which clears that filter.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            ProductManagement.lstFilters.Var_Parttypes.Clear();
            ProductManagement.lstFilters.Var_Brands.Clear();
            ProductManagement.lstFilters.Var_Models.Clear();
            ProductManagement.lstFilters.Var_Submodels.Clear();
            ProductManagement.lstFilters.Var_Colors.Clear();
            ProductManagement.lstFilters.Var_Qualities.Clear();
            ProductManagement.lstFilters.Var_Categories.Clear();
            ProductManagement.lstFilters.Status.Clear();

            if (chipSelectedPartTypes.ItemsSource.Count > 0)
            {
                foreach (PartTypeModel item in chipSelectedPartTypes.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Parttypes.Add(item);
                }
            }

            if (chipSelectedBrands.ItemsSource.Count > 0)
            {
                foreach (BrandModel item in chipSelectedBrands.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Brands.Add(item);
                }
            }

            if (chipSelectedModels.ItemsSource.Count > 0)
            {
                foreach (ModelModel item in chipSelectedModels.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Models.Add(item);
                }
            }

            if (chipSelectedSubModels.ItemsSource.Count > 0)
            {
                foreach (SubModelModel item in chipSelectedSubModels.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Submodels.Add(item);
                }
            }

            // Colors are written back from the view model rather than from a chip control, so they
            // keep whatever LoadData loaded.
            foreach (var item in filterView.ColorItemData)
            {
                ProductManagement.lstFilters.Var_Colors.Add(item);
            }

            if (chipSelectedQualities.ItemsSource.Count > 0)
            {
                foreach (QualityTypeModel item in chipSelectedQualities.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Qualities.Add(item);
                }
            }

            if (chipSelectedCategories.ItemsSource.Count > 0)
            {
                foreach (CategoriesModel item in chipSelectedCategories.ItemsSource)
                {
                    ProductManagement.lstFilters.Var_Categories.Add(item);
                }
            }

            if (chipSelectedStatus.ItemsSource.Count > 0)
            {
                foreach (PublishStatusModel item in chipSelectedStatus.ItemsSource)
                {
                    ProductManagement.lstFilters.Status.Add(item);
                }
            }

            // Sent with App.Main as the sender so that subscribers listening for
            // "lstFilter_update" on that page can re-read lstFilters. It is sent before the page
            // is popped.
            MessagingCenter.Send((Page)App.Main, "lstFilter_update");

            await Navigation.PopAsync();
        }

        /// <summary>
        /// Leaves without writing to lstFilters. The confirmation is shown only when hasChanged is
        /// set, and the page stays open if the user does not confirm.
        /// </summary>
        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            if (hasChanged)
            {
                if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.CancelProductFilter"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// After confirmation, every shared filter list is cleared and subscribers are notified.
        /// The page's own collections are not reset because the page is popped straight away.
        /// </summary>
        private async void btnClear_Clicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.ClearProductFilter"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                ProductManagement.lstFilters.Var_Parttypes.Clear();
                ProductManagement.lstFilters.Var_Brands.Clear();
                ProductManagement.lstFilters.Var_Models.Clear();
                ProductManagement.lstFilters.Var_Submodels.Clear();
                ProductManagement.lstFilters.Var_Colors.Clear();
                ProductManagement.lstFilters.Var_Qualities.Clear();
                ProductManagement.lstFilters.Var_Categories.Clear();
                ProductManagement.lstFilters.Status.Clear();

                MessagingCenter.Send((Page)App.Main, "lstFilter_update");

                await Navigation.PopAsync();

            }
        }
    }
}
