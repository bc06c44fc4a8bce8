/*
 * Fills six multi-select lists from the cached variable lists and preselects the entries in the
 * current product filter. Entries are matched by ID. Clear only resets the on-screen selections.
 * Save writes a new filter to Statics.ProductFilters, keeps the existing color filter, notifies
 * subscribers and closes the page. Cancel closes the page without changing the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder
    {
        /// <summary>
        /// Makes sure the lists are filled only once, so coming back to this page does not undo
        /// selections the user has not saved.
        /// </summary>
        private bool ItemsLoaded;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!ItemsLoaded)
            {
                // Awaited first, so the Statics lists below are read only after this call has
                // finished.
                await Utils.CacheVariables(false);
                // Null models fall back to new instances. Fill handles null lists by showing an
                // empty list.
                VariablesModel variables = Statics.VariablesList ?? new VariablesModel();
                VariablesModel filters = Statics.ProductFilters ?? new VariablesModel();

                Fill(lstCategories, variables.Var_Categories, filters.Var_Categories, x => x.ID);
                Fill(lstPartTypes, variables.Var_Parttypes, filters.Var_Parttypes, x => x.ID);
                Fill(lstBrands, variables.Var_Brands, filters.Var_Brands, x => x.ID);
                Fill(lstModels, variables.Var_Models, filters.Var_Models, x => x.ID);
                Fill(lstSubModels, variables.Var_Submodels, filters.Var_Submodels, x => x.ID);
                Fill(lstQualities, variables.Var_Qualities, filters.Var_Qualities, x => x.ID);

                ItemsLoaded = true;
            }
        }

        /// <summary>
        /// Matches by ID because the filter entries and the list items are separate objects. A
        /// saved brand with ID 7 selects the list's brand with ID 7.
        /// </summary>
        private static void Fill<T>(SfListView list, List<T> items, List<T> selected, Func<T, int> id)
        {
            list.ItemsSource = items ?? new List<T>();
            list.SelectedItems.Clear();
            if (items != null && selected != null)
            {
                foreach (T item in items.Where(x => selected.Any(s => id(s) == id(x))))
                {
                    list.SelectedItems.Add(item);
                }
            }
        }

        private static List<T> Selected<T>(SfListView list)
        {
            // OfType drops any selected item that is not of type T.
            return list.SelectedItems.OfType<T>().ToList();
        }

        private void btnClear_Clicked(object sender, EventArgs e)
        {
            // Only the on-screen selections change. Statics.ProductFilters stays the same until
            // Save.
            foreach (SfListView list in new[] { lstCategories, lstPartTypes, lstBrands, lstModels, lstSubModels, lstQualities })
            {
                list.SelectedItems.Clear();
            }
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            Statics.ProductFilters = new VariablesModel
            {
                Var_Categories = Selected<CategoriesModel>(lstCategories),
                Var_Parttypes = Selected<PartTypeModel>(lstPartTypes),
                Var_Brands = Selected<BrandModel>(lstBrands),
                Var_Models = Selected<ModelModel>(lstModels),
                Var_Submodels = Selected<SubModelModel>(lstSubModels),
                Var_Qualities = Selected<QualityTypeModel>(lstQualities),
                Var_Colors = Statics.ProductFilters?.Var_Colors ?? new List<ColorModel>()
            };

            // Sent after Statics.ProductFilters has been replaced, so subscribers read the new
            // filter.
            MessagingCenter.Send<Page>(this, "productfilter_update");
            await Navigation.PopAsync();
        }
    }
}
