/*
 * Presents a product filter panel with eight selectable lists (category, part type, brand, model,
 * sub-model, colour, quality, publish status) and two check-box handlers, each turning a choice
 * into a field-name/value entry in one shared filter list. The constructor creates the data views
 * and wires the eight summary labels so a tap opens the matching list tab. OnAppearing must then
 * run to fetch the data, put an "Any" entry with ID -1 at the top of each list, bind the lists and
 * attach their selection handlers. Every selection handler updates its label, passes the chosen
 * value to BuildFilters and returns to tab 0. BuildFilters adds, updates or removes the entry for
 * that field and exposes the list through ExpectedData, while the middle dialog button resets
 * everything to "Any".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;

using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;

using Tellenex.Xam.Dialogs.Pages;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_ProductsFilter : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        /// <summary>
        /// Null until the first BuildFilters call, after which it holds the same lstFilters
        /// instance, so later changes to that list, including the clear in ResetFilter, are visible
        /// through it without reassignment.
        /// </summary>
        public object ExpectedData { get; set; }


        AdminCategoryListModelView categoriesView;

        PartTypesModelView partsView;

        BrandsModelView brandsView;

        ModelsModelView modelsView;

        Products_SubModelsView subModelsView;

        ProductQualityModelsView qualityView;

        ColorModelsView colorView;

        /// <summary>
        /// Each on...Any field keeps the exact "Any" instance inserted into its list, so
        /// ResetFilter can reselect that same object rather than a new one.
        /// </summary>
        CategoriesModel onCategoryAny;

        PartTypeModel onPartAny;

        BrandModel onBrandAny;

        ModelModel onModelAny;

        SubModelModel onSubModelAny;

        ColorModel onColorAny;

        QualityTypeModel onQualityAny;

        PublishStatusModel onPublishAny;

        /// <summary>
        /// Guards LoadData so repeated OnAppearing calls do not refetch, insert a second "Any" row
        /// or attach the selection handlers again.
        /// </summary>
        bool itemsLoaded = false;

        /// <summary>
        /// Holds at most one entry per field name, because BuildFilters only adds a name that is
        /// not already present.
        /// </summary>
        List<CustomerProductsFilter> lstFilters = new List<CustomerProductsFilter>();

        public AdminView_ProductsFilter()
        {
            InitializeComponent();

            categoriesView = new AdminCategoryListModelView(false);

            partsView = new PartTypesModelView(false);

            brandsView = new BrandsModelView(false);

            modelsView = new ModelsModelView(false);

            subModelsView = new Products_SubModelsView(false);

            qualityView = new ProductQualityModelsView(false);

            colorView = new ColorModelsView(false);

            // Runs after InitializeComponent because it attaches gestures to, and reads state
            // into, controls that the XAML creates.
            HookHandles();
        }
        public async Task OnAppearing()
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            if (itemsLoaded == false)
            {
                // The loader is cancelled only at the end of the guarded block, after all seven
                // refreshes and the list bindings are done.
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                // The views are refreshed one after another, and each one must finish before its
                // Items gets the "Any" row below.
                await categoriesView.RefreshData();
                await partsView.RefreshData();
                await brandsView.RefreshData();
                await modelsView.RefreshData();
                await subModelsView.RefreshData();
                await qualityView.RefreshData();
                await colorView.RefreshData();

                // ID -1 is the sentinel that BuildFilters reads as "remove this field's filter";
                // it becomes the string "-1" on the way there.
                onCategoryAny = new CategoriesModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                // Index 0 puts "Any" at the top, above the rows that the refresh loaded.
                categoriesView.Items.Insert(0, onCategoryAny);

                lstCategories.ItemsSource = categoriesView.Items;
                // In this list and the part-type list the handler is attached before the default
                // selection is set; from the brand list on, the selection is set first.
                lstCategories.SelectionChanged += LstCategories_SelectionChanged;
                lstCategories.SelectedItem = onCategoryAny;


                onPartAny = new PartTypeModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                partsView.Items.Insert(0, onPartAny);

                lstPartTypes.ItemsSource = partsView.Items;
                lstPartTypes.SelectionChanged += lstPartTypes_OnSelectionChanged;
                lstPartTypes.SelectedItem = onPartAny;


                onBrandAny = new BrandModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                brandsView.Items.Insert(0, onBrandAny);

                lstBrands.ItemsSource = brandsView.Items;
                lstBrands.SelectedItem = onBrandAny;
                lstBrands.SelectionChanged += lstBrandsTypes_OnSelectionChanged;


                onModelAny = new ModelModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                modelsView.Items.Insert(0, onModelAny);

                lstModels.ItemsSource = modelsView.Items;
                lstModels.SelectedItem = onModelAny;
                lstModels.SelectionChanged += LstModels_SelectionChanged;


                onSubModelAny = new SubModelModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                subModelsView.Items.Insert(0, onSubModelAny);

                lstSubmodels.ItemsSource = subModelsView.Items;
                lstSubmodels.SelectedItem = onSubModelAny;
                lstSubmodels.SelectionChanged += LstSubmodels_SelectionChanged;


                onColorAny = new ColorModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                colorView.Items.Insert(0, onColorAny);

                lstColor.ItemsSource = colorView.Items;
                lstColor.SelectedItem = onColorAny;
                lstColor.SelectionChanged += LstColor_SelectionChanged;

                onQualityAny = new QualityTypeModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };
                qualityView.Items.Insert(0, onQualityAny);

                lstQuality.ItemsSource = qualityView.Items;
                lstQuality.SelectedItem = onQualityAny;
                lstQuality.SelectionChanged += LstQuality_SelectionChanged;

                // Publish status has no data view; its two fixed entries use IDs 0 and 1, which
                // LstPublish_SelectionChanged maps to "False" and "True".
                var statuses = new List<PublishStatusModel>();
                statuses.Add(new PublishStatusModel { ID = 0, Name = MultiLanguage.Translate("Unpublished") });
                statuses.Add(new PublishStatusModel { ID = 1, Name = MultiLanguage.Translate("Published") });

                onPublishAny = new PublishStatusModel
                {
                    ID = -1, Name = MultiLanguage.Translate("Any")
                };

                statuses.Insert(0, onPublishAny);

                lstPublish.ItemsSource = statuses;
                lstPublish.SelectedItem = onPublishAny;
                lstPublish.SelectionChanged += LstPublish_SelectionChanged;

                itemsLoaded = true;

                await activity.Cancel();
            }
        }


        /// <summary>
        /// Uses the first newly added item, finds its position in the list's data source and reads
        /// the model stored there. Example: picking a category with ID 3 calls
        /// BuildFilters("CategoryID", 3), while picking "Any" sends -1 and drops the CategoryID
        /// entry.
        /// </summary>
        private async void LstCategories_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Despite its name, the variable holds the items just added to the selection.
            var removedItems = e.AddedItems;
            int indexOfSelected = lstCategories.DataSource.Items.IndexOf(removedItems[0]);

            // A negative index means the item was not found in the data source, so the label and
            // filters stay unchanged, but the view still returns to tab 0.
            if (indexOfSelected >= 0)
            {
                var ctry = (CategoriesModel)lstCategories.DataSource.Items[indexOfSelected];
                lbtnCategories.Text = ctry.Name;

                await BuildFilters("CategoryID", ctry.ID);
            }

            // Tab 0 is where the summary labels sit, so each selection returns the user from the
            // list tab to the summary.
            tvFilters.SelectedIndex = 0;
        }

        /// <summary>
        /// Label taps open tabs 1 to 8 in the same order as the lists: categories, part types,
        /// brands, models, sub-models, colours, quality, publish.
        /// </summary>
        void HookHandles()
        {
            //Tapgesture
            lbtnCategories.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 1;
                            })
                });

            lbtnPartTypes.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 2;
                            })
                });

            lbtnBrands.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 3;
                            })
                });

            lbtnModels.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 4;
                            })
                });

            lbtnSubModels.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 5;
                            })
                });

            lbtnColors.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 6;
                            })
                });

            lbtnQuality.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 7;
                            })
                });

            lbtnPublish.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command =
                        new Command(
                            execute: () =>
                            {
                                tvFilters.SelectedIndex = 8;
                            })
                });
 
            // The initial state is set before the handler is attached, so loading the saved value
            // does not write it back.
            chkInstant.IsChecked = Settings.CustomerProductsPageInstantFilters;
            chkInstant.StateChanged += chkInstant_StateChanged;
        }

        private void chkInstant_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // Stores each change to the check box straight into the persisted setting.
            Settings.CustomerProductsPageInstantFilters = chkInstant.IsChecked.Value;
        }

        private async void lstPartTypes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstPartTypes.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var ctry = (PartTypeModel)lstPartTypes.DataSource.Items[indexOfSelected];

                lbtnPartTypes.Text = ctry.Name;

                // The part-type handler follows the same pattern as the category handler, with the
                // field name "PartTypeID".
                await BuildFilters("PartTypeID", ctry.ID);
            }
            tvFilters.SelectedIndex = 0;
        }

        private async void lstBrandsTypes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstBrands.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var ctry = (BrandModel)lstBrands.DataSource.Items[indexOfSelected];

                lbtnBrands.Text = ctry.Name;

                await BuildFilters("BrandID", ctry.ID);
            }

            tvFilters.SelectedIndex = 0;
        }

        private async void LstModels_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstModels.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var botType = (ModelModel)lstModels.DataSource.Items[indexOfSelected];

                lbtnModels.Text = botType.Name;

                await BuildFilters("ModelID", botType.ID);
            }

            tvFilters.SelectedIndex = 0;
        }

        private async void LstSubmodels_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstSubmodels.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var botType = (SubModelModel)lstSubmodels.DataSource.Items[indexOfSelected];

                lbtnSubModels.Text = botType.Name;

                await BuildFilters("SubModelID", botType.ID);
            }

            tvFilters.SelectedIndex = 0;
        }

        private async void LstColor_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstColor.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var botType = (ColorModel)lstColor.DataSource.Items[indexOfSelected];

                lbtnColors.Text = botType.Name;

                await BuildFilters("ColorID", botType.ID);
            }

            tvFilters.SelectedIndex = 0;
        }

        private async void LstQuality_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstQuality.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var ctry = (QualityTypeModel)lstQuality.DataSource.Items[indexOfSelected];

                lbtnQuality.Text = ctry.Name;

                await BuildFilters("QualityID", ctry.ID);
            }

            tvFilters.SelectedIndex = 0;
        }

        private async void LstPublish_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var removedItems = e.AddedItems;
            int indexOfSelected = lstPublish.DataSource.Items.IndexOf(removedItems[0]);

            if (indexOfSelected >= 0)
            {
                var ctry = (PublishStatusModel)lstPublish.DataSource.Items[indexOfSelected];

                lbtnPublish.Text = ctry.Name;

                // The ID starts as its string form, so "Any" gives "-1" and clears the filter; 0
                // and 1 are then replaced with "False" and "True".
                string publish = ctry.ID.ToString();

                if (ctry.ID == 0)
                    publish = "False";

                if (ctry.ID == 1)
                    publish = "True";

                await BuildFilters("IsPublished", publish);
            }
            tvFilters.SelectedIndex = 0;
        }

        /// <summary>
        /// Converts numeric IDs to strings so every filter value goes through the single string
        /// overload below.
        /// </summary>
        private async Task BuildFilters(string FieldName, int Value)
        {
            await BuildFilters(FieldName, Value.ToString());
        }

        private async void chkHunt_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // Sends only "True" or "False", never "-1", so once the IsHunt entry exists only
            // ResetFilter removes it.
            string value = chkHunts.IsChecked.Value ? "True" : "False";
            await BuildFilters("IsHunt", value);
        }


        /// <summary>
        /// Looks up the entry for FieldName and handles four cases: present with "-1" removes it,
        /// present with another value updates it, absent with another value adds it, and absent
        /// with "-1" changes nothing. Example: with [CategoryID=3], a call with ("BrandID","7")
        /// gives [CategoryID=3, BrandID=7], and a call with ("CategoryID","-1") then leaves
        /// [BrandID=7].
        /// </summary>
        private async Task BuildFilters(string FieldName, string Value)
        {
            tvFilters.SelectedIndex = 0;

            // Find returns null when no entry matches, and IndexOf(null) gives -1 because the list
            // only holds entries created below.
            int index = lstFilters.IndexOf(lstFilters.Find(x => x.FieldName == FieldName));

            if (index > -1)
            {
                //Remove
                if (Value == "-1")
                {
                    lstFilters.RemoveAt(index);
                }
                else
                {
                    //Update
                    lstFilters[index].Value = Value.ToString();
                }
            }
            else
            {
                //Add the new
                if (Value != "-1")
                {
                    CustomerProductsFilter addFilter = new CustomerProductsFilter();
                    addFilter.FieldName = FieldName;
                    addFilter.Value = Value.ToString();
                    lstFilters.Add(addFilter);
                }
            }

            // Reassigned on every call, including calls that leave the list unchanged.
            this.ExpectedData = lstFilters;
        }

        async Task ResetFilter()
        {
            tvFilters.SelectedIndex = 0;

            // The instant-filter setting is read before the check box is cleared, because the
            // check box's StateChanged handler writes each change back to the setting.
            bool instantFilters = Settings.CustomerProductsPageInstantFilters;

            chkInstant.IsChecked = false;

            // Each list goes back to its stored "Any" instance; if a selection handler runs, it
            // receives "-1" and removes that field's entry.
            lstCategories.SelectedItem = onCategoryAny;
            lstPartTypes.SelectedItem = onPartAny;
            lstBrands.SelectedItem = onBrandAny;
            lstModels.SelectedItem = onModelAny;
            lstSubmodels.SelectedItem = onSubModelAny;
            lstColor.SelectedItem = onColorAny;
            lstQuality.SelectedItem = onQualityAny;
            lstPublish.SelectedItem = onPublishAny;

            chkHunts.IsChecked = false;

            // These labels get the literal text "Any", whereas the list rows show the translated
            // "Any" from LoadData.
            lbtnCategories.Text = lbtnPartTypes.Text = lbtnBrands.Text = lbtnModels.Text = lbtnSubModels.Text = lbtnColors.Text = lbtnQuality.Text = 
                lbtnPublish.Text = "Any";

            // Restoring the check box from the saved copy makes its handler write the original
            // value back to the setting.
            chkInstant.IsChecked = instantFilters;

            // Cleared last, so any entries the resets above may have produced through the
            // selection or check-box handlers are discarded as well.
            lstFilters.Clear();
        }

        void btnBackOnFilterClicked(System.Object sender, System.EventArgs e)
        {
            tvFilters.SelectedIndex = 0;
        }

        public async Task<bool> DoSave()
        {
            return true;
        }

        public async Task<bool> OnAcceptButton()
        {
            return true;
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        /// <summary>
        /// Unlike the other three button hooks, which return true without doing anything, this one
        /// resets every filter and returns false.
        /// </summary>
        public async Task<bool> OnMiddleButton()
        {
            await ResetFilter();
            return false;
        }

        private async void ChkSSOPs_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // Works like chkHunt_StateChanged but for IsSelfOffer: only "True" or "False" is sent,
            // so the entry stays until ResetFilter clears the list.
            string value = chkSSOPs.IsChecked.Value ? "True" : "False";
            await BuildFilters("IsSelfOffer", value);
        }
    }
}
