/*
 * A Xamarin.Forms page that shows part types from a PartTypesModelView in a Syncfusion list view,
 * with sorting, name filtering, editing and adding. Each time the page appears it reloads the data
 * behind a loading dialog, binds the page to the model view, switches between the list and the
 * empty label, and then applies a sort. The sort is either the one the user already chose or the
 * first default sortable field. The sortData field persists across reloads, so a chosen sort is
 * reapplied when the page appears again. Editing replaces one item in place, matched by ID, while
 * adding reloads everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantProductTypes : ContentPage
    {
        /// <summary>
        /// Set on each text change and read by SearchItems; while it is null, every item passes the
        /// filter.
        /// </summary>
        SearchBar searchBar;
        public VariantProductTypes()
        {
            InitializeComponent();
            // Created once per page instance and refreshed by LoadData on every appearance.
            modelView = new Views.PartTypesModelView(false);
            // Subscribed here rather than in OnAppearing so that repeated appearances do not
            // attach the handler more than once.
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        PartTypesModelView modelView;

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs again whenever the page returns to view, so the list is reloaded
            // each time.
            await LoadData();
        }

        private async System.Threading.Tasks.Task LoadData()
        {
            Tellenex.Xam.Dialogs.Pages.LoadingDialogPage loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            BindingContext = modelView;

            await loader.Cancel();

            //listViewEmpty
            if (modelView.Items.Count > 0)
            {
                lstItems.IsVisible = true;
                lblEmpty.IsVisible = false;
            }
            else
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = true;
            }


            // Rebuilt on every load; DoSort passes this list to the sort dialog as the choices.
            sortList = Utils.GetSortableFields(typeof(PartTypeModel));
            // A sort chosen earlier is kept across reloads; only while sortData is still null does
            // the code fall back to a default field.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection directionItem = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    directionItem = ListSortDirection.Descending;
                }

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = sortData.FieldName,
                    Direction = directionItem
                });

            }
            else
            {
                // The first item flagged IsDefault wins. If none is flagged, no descriptor is
                // added and sortData stays null, so the next load tries again.
                foreach (SortItem item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });
                        sortData = item;
                        break;
                    }

                }
            }

            // Redraws the list so the new sort descriptors take effect.
            lstItems.RefreshView();
        }
        SortItem sortData { get; set; }

        #region Sort
        List<SortItem> sortList = new List<SortItem>();
        private async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is passed so the dialog opens on the existing choice; a null
            // result means the user cancelled, and nothing changes.
            SortItem resultItem = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (resultItem != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = resultItem;

                // The icon shows the direction only when the sort's Text is "Name" or "Category".
                // For example, Name descending gives the Descending icon, while any other field
                // gets the generic sorting icon.
                if ((sortData.Text == "Name" || sortData.Text == "Category") && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.Ascending;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "Category") && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.Descending;
                }
                else
                {
                    btnSort.Icon = ToolIcon.Sorting;
                }

                // Clearing first leaves exactly one sort descriptor on the list.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection directionItem = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    directionItem = ListSortDirection.Descending;
                }

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = sortData.FieldName,
                    Direction = directionItem
                });

                lstItems.RefreshView();

                await Loader.Cancel();
            }
        }

        #endregion
        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            IList<object> addedItems = e.AddedItems;

            int selectedIndex = lstItems.DataSource.Items.IndexOf(addedItems[0]);


            // The selected model and 0 are passed into the edit view. A successful result carries
            // the edited PartTypeModel in ExpectedObject.
            var resultPageItem = await ContentViewDialog.Show(new AdminView_PartTypeVariantEdit(lstItems.SelectedItem as PartTypeModel, 0), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
            if (resultPageItem.Success)
            {
                PartTypeModel newImage = resultPageItem.ExpectedObject as PartTypeModel;

                // Single throws if no item, or more than one item, has the edited ID. Replacing
                // the item at its index updates the list without a full reload.
                var cnt = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == newImage.ID));
                modelView.Items[cnt] = newImage;
            }

            // Runs whether the dialog was saved or cancelled.
            lstItems.SelectedItem = -1;
        }


        public async void btnAddClicked(object sender, EventArgs e)
        {
            DialogResult resultPageItem =
                await ContentViewDialog.Show(new AdminView_PartTypeVariantEdit(0), MultiLanguage.Translate("New Item"),
                    MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
            if (resultPageItem.Success)
            {
                // A full reload, rather than an insert, also reapplies the sort and updates the
                // empty-label state.
                await LoadData();
            }
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Captures the search bar on every keystroke so the predicate reads the latest text.
            searchBar = sender as SearchBar;
                //Filter the data when the TextChanged event is trigged.
                if (lstItems.DataSource != null)
                {
                    //Assign the delegate to filter the data.
                    lstItems.DataSource.Filter = SearchItems;

                    //To refresh the DataSource every time after the Filter predicate is changed.
                    lstItems.DataSource.RefreshFilter();
                }
        }


        /// <summary>
        /// A case-insensitive substring match on Name. For example, "bol" matches "Bolt", and empty
        /// text matches every item, because Contains("") is true.
        /// </summary>
        bool SearchItems(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            if ((obj as PartTypeModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            else
            return false;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so placeholder values are passed.
            DoSort(new object(), new EventArgs());
        }
    }
}
