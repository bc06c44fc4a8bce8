/*
 * Handles the save and cancel buttons of a page that lists one kind of filter value at a time. On
 * save, flags set elsewhere on the page pick a single list. Each selected row is matched by ID
 * against that kind's source collection, and the matching source objects are published through
 * MessagingCenter under a key for that kind, with App.Main as the sender. Both buttons then pop
 * the page off the navigation stack, and cancel publishes nothing.
 */
using LanneVan.Models;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        #region EVENTS

        /// <summary>
        /// The else-if chain handles only the first flag that is true. If no flag is set, nothing
        /// is published, but the page is still popped.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Pase las selecciones a la lista

            if (isPartType)
            {
                var selections = new ObservableCollection<PartTypeModel>();

                // Selected rows are looked up by ID rather than added directly, so the published
                // list holds the instances from partsView.Items. Rows whose ID is not found there
                // are dropped. For example, selecting IDs 3 and 7 when only 3 exists in the source
                // yields one element.
                foreach (var item in lstPartTypes.SelectedItems)
                {
                    var items = partsView.Items.Where(x => x.ID == ((PartTypeModel)item).ID);
                    if (items.Count() > 0)
                    {
                        // When several source items share an ID, only the first is kept.
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                // An empty selection still sends an empty collection. A subscriber receives it
                // only if it uses the same sender type Page, the same argument type and the same
                // key. Send runs subscribers synchronously, before the pop below.
                MessagingCenter.Send<Page, ObservableCollection<PartTypeModel>>(App.Main, "productFilter_parts", selections);
            }
            else if (isBrand)
            {
                var selections = new ObservableCollection<BrandModel>();

                foreach (var item in lstBrands.SelectedItems)
                {
                    // The same lookup as for part types, against brandsView.Items. The cast throws
                    // if a selected row is not a BrandModel.
                    var items = brandsView.Items.Where(x => x.ID == ((BrandModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<BrandModel>>(App.Main, "productFilter_brands", selections);
            }
            else if (isModel)
            {
                var selections = new ObservableCollection<ModelModel>();

                foreach (var item in lstModels.SelectedItems)
                {
                    // Models are matched against modelsView.Items and published under their own
                    // key.
                    var items = modelsView.Items.Where(x => x.ID == ((ModelModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<ModelModel>>(App.Main, "productFilter_models", selections);
            }
            else if (isSubModel)
            {
                var selections = new ObservableCollection<SubModelModel>();

                foreach (var item in lstSubModels.SelectedItems)
                {
                    // Sub-models are matched against subModelsView.Items.
                    var items = subModelsView.Items.Where(x => x.ID == ((SubModelModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<SubModelModel>>(App.Main, "productFilter_subModels", selections);
            }
            else if (isQuality)
            {
                var selections = new ObservableCollection<QualityTypeModel>();

                foreach (var item in lstQualities.SelectedItems)
                {
                    // Qualities are matched against qualitiesView.Items.
                    var items = qualitiesView.Items.Where(x => x.ID == ((QualityTypeModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<QualityTypeModel>>(App.Main, "productFilter_qualities", selections);
            }
            else if (isCategory)
            {
                var selections = new ObservableCollection<CategoriesModel>();

                foreach (var item in lstCategories.SelectedItems)
                {
                    // Categories are matched against the shared static list
                    // Statics.VariablesList.Var_Categories instead of a view on this page, so
                    // subscribers get the objects held in that list.
                    var items = Statics.VariablesList.Var_Categories.Where(x => x.ID == ((CategoriesModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<CategoriesModel>>(App.Main, "productFilter_categories", selections);
            }
            else if (isStatus)
            {
                var selections = new ObservableCollection<PublishStatusModel>();

                foreach (var item in lstStatus.SelectedItems)
                {
                    // statusView is queried as a collection itself, not through an Items property.
                    var items = statusView.Where(x => x.ID == ((PublishStatusModel)item).ID);
                    if (items.Count() > 0)
                    {
                        var selected = items.FirstOrDefault();
                        selections.Add(selected);
                    }
                }

                MessagingCenter.Send<Page, ObservableCollection<PublishStatusModel>>(App.Main, "productFilter_status", selections);
            }

            // vuelve a la edición de stream

            await Navigation.PopAsync();
        }

        /// <summary>
        /// Pops without publishing, so subscribers get no filter message from this visit.
        /// </summary>
        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            // vuelve a la edición de stream
            await Navigation.PopAsync();
        }

        #endregion
    }
}
