/*
 * Lets the user change a product filter's category and publish-status selections through a dialog,
 * and clear the other chip groups. Each edit handler copies the current chips into a collection,
 * opens a dialog on it, and on OK rebuilds the matching filterView list from the result. It points
 * the chip control at that list and sets hasChanged when the selection differs. A category change
 * also prunes part types whose category is no longer selected.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductManagementFilterBuilder : ContentPage
    {
        private async void btnCategoriesEdit_Clicked(object sender, EventArgs e)
        {
            // The dialog gets a separate collection filled from the chips, not the chip source
            // itself.
            ObservableCollection<CategoriesModel> ViewData = new ObservableCollection<CategoriesModel>();

            CategoriesModel data;
            foreach (CategoriesModel item in (IEnumerable<CategoriesModel>)chipSelectedCategories.ItemsSource)
            {
                ViewData.Add(item);
            }

            //Load listed records
            var dialogResult = await ContentViewDialog.Show(new ContentViews.StreamInterestEditCV(ViewData), (string)MultiLanguage.Translate("Categories"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.OK"), "", false, false);

            // Cancelling leaves the filter and hasChanged untouched.
            if (dialogResult.Success == true)
            {
                // The cast throws InvalidCastException if the dialog returns anything other than a
                // List of categories.
                List<CategoriesModel> Result = (List<CategoriesModel>)dialogResult.ExpectedObject;

                // Except alone misses removals: with old {A, B} and result {A}, Except is empty,
                // but counts 2 and 1 differ, so the change is still flagged. Except compares with
                // the models' own equality.
                if (Result.Except(this.filterView.CategoryItemData).Count() > 0 || Result.Count != this.filterView.CategoryItemData.Count)
                {
                    this.hasChanged = true;
                }

                this.filterView.CategoryItemData.Clear();

                foreach (CategoriesModel item in (IEnumerable<CategoriesModel>)Result)
                {
                    // Each entry is rebuilt as a new object carrying only Name and ID.
                    data = new CategoriesModel()
                    {
                        Name = item.Name,
                        ID = item.ID,
                    };
                    this.filterView.CategoryItemData.Add(data);
                }

                // The chip control's source is reassigned to the rebuilt list.
                this.chipSelectedCategories.ItemsSource = this.filterView.CategoryItemData;

                //Check and confirm removed categories have no linked parts in selected part type filters
                bool isCategoryLinked = false;
                List<PartTypeModel> partItemsToBeRemoved = new List<PartTypeModel>();
                // A part type stays only if its CategoryID matches the ID of some selected
                // category. If no category is selected, the inner loop never runs and every part
                // type is marked for removal.
                foreach (PartTypeModel partItem in (IEnumerable<PartTypeModel>)this.chipSelectedPartTypes.ItemsSource)
                {
                    foreach (CategoriesModel item in (IEnumerable<CategoriesModel>)this.chipSelectedCategories.ItemsSource)
                    {
                        if (partItem.CategoryID == item.ID)
                        {
                            isCategoryLinked = true;
                            break;
                        }
                        else
                        {
                            isCategoryLinked = false;
                        }
                    }

                    if (isCategoryLinked == false)
                    {
                        // Parts are only collected here and removed afterwards, so nothing is
                        // removed while the chip source is still being enumerated.
                        partItemsToBeRemoved.Add(partItem);
                    }
                }

                //Remove items not linked to the selected categories
                foreach (var partItem in partItemsToBeRemoved)
                {
                    // Removal from PartItemData does not set hasChanged.
                    this.filterView.PartItemData.Remove(partItem);
                }
            }
        }

        /// <summary>
        /// Mirrors the category handler for publish statuses, without any dependent pruning.
        /// </summary>
        private async void btnStatusEdit_Clicked(object sender, EventArgs e)
        {
            ObservableCollection<PublishStatusModel> viewData = new ObservableCollection<PublishStatusModel>();

            PublishStatusModel data;
            foreach (PublishStatusModel item in (IEnumerable<PublishStatusModel>)chipSelectedStatus.ItemsSource)
            {
                viewData.Add(item);
            }

            //Load listed records
            var dialogResult = await ContentViewDialog.Show(new ContentViews.StreamInterestEditCV(viewData), (string)MultiLanguage.Translate("Publish Status"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.OK"), "", false, false);

            if (dialogResult.Success == true)
            {
                List<PublishStatusModel> Result = (List<PublishStatusModel>)dialogResult.ExpectedObject;

                // Same change test as for categories: different members or a different count mark
                // the filter as changed.
                if (Result.Except(this.filterView.StatusItemData).Count() > 0 || Result.Count != this.filterView.StatusItemData.Count)
                {
                    this.hasChanged = true;
                }

                this.filterView.StatusItemData.Clear();

                foreach (PublishStatusModel item in (IEnumerable<PublishStatusModel>)Result)
                {
                    data = new PublishStatusModel()
                    {
                        Name = item.Name,
                        ID = item.ID,
                    };
                    this.filterView.StatusItemData.Add(data);
                }

                // Reassigns the status chip control to the rebuilt list.
                this.chipSelectedStatus.ItemsSource = this.filterView.StatusItemData;
            }
        }

        /// <summary>
        /// Empties the part type, brand, model, sub-model and quality chips; categories and
        /// statuses are kept. hasChanged is set only when a group actually had items, so clearing
        /// an already empty filter does not mark it changed.
        /// </summary>
        private void btnClear_Clicked(object sender, EventArgs e)
        {
            if (this.chipSelectedPartTypes.ItemsSource.Count > 0)
            {
                this.chipSelectedPartTypes.ItemsSource.Clear();
                this.hasChanged = true;
            }

            if (this.chipSelectedBrands.ItemsSource.Count > 0)
            {
                this.chipSelectedBrands.ItemsSource.Clear();
                this.hasChanged = true;
            }

            if (this.chipSelectedModels.ItemsSource.Count > 0)
            {
                this.chipSelectedModels.ItemsSource.Clear();
                this.hasChanged = true;
            }

            if (this.chipSelectedSubModels.ItemsSource.Count > 0)
            {
                this.chipSelectedSubModels.ItemsSource.Clear();
                this.hasChanged = true;
            }

            if (this.chipSelectedQualities.ItemsSource.Count > 0)
            {
                this.chipSelectedQualities.ItemsSource.Clear();
                this.hasChanged = true;
            }
        }
    }
}
