/*
 * An admin page that lists feedback items through a FeedbackModelView, which is also the page's
 * BindingContext. On its first appearance the page picks a sort, either the one already held in
 * sortData or the default sortable field, and then loads data behind a loader. Each row has an
 * options menu for viewing details, changing status or deleting. Every status change goes through
 * App.RestBridge and then reloads the view model. Typing in the search bar filters the loaded
 * items locally, while the sort and filter dialogs store their choices in sortModel and
 * feedbackFilter; ApplyFilters then hands both to the view model before refreshing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackList : ContentPage
	{
        #region Attributes

        /// <summary>
        /// The single view model behind the page. Every load first sets its SortData, Filter,
        /// IsAdmin or AccountID and then calls RefreshData, so items come back sorted and filtered
        /// by whatever is currently stored.
        /// </summary>
        private FeedbackModelView feedbackView = new FeedbackModelView(false);

        #endregion

        #region Private Attributes

        /// <summary>
        /// The current sort field, null until LoadData picks the default or DoSort returns a
        /// choice. It is passed back into the sort dialog so the dialog reopens on the current
        /// selection.
        /// </summary>
        private SortItem sortData { get; set; }

        /// <summary>
        /// Assigned in OnFilterTextChanged so that SearchItems, which only receives the item, can
        /// read the typed text.
        /// </summary>
        private Xamarin.Forms.SearchBar searchBar;

        /// <summary>
        /// The server-side filter that ApplyFilters hands to the view model; null means no filter
        /// is applied.
        /// </summary>
        private FeedbackFilterModel feedbackFilter { get; set; }

        /// <summary>
        /// The last result of the filter dialog; its ID preselects that option when the dialog is
        /// reopened.
        /// </summary>
        private FilterItem resFilter { get; set; }

        /// <summary>
        /// The sortable fields of FeedbackModel, filled in LoadData and offered in the sort dialog.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();

        /// <summary>
        /// The request form of sortData; it is rebuilt from sortData whenever that changes.
        /// </summary>
        SortRequest sortModel = new SortRequest();

        #endregion

        #region Common Methods

        public FeedbackList ()
		{
			InitializeComponent ();

            // Set before any load so the XAML bindings resolve against the view model that
            // RefreshData fills.
            BindingContext = feedbackView;

            this.lstTickets.SelectionChanged += LstTickets_SelectionChanged;

            NavStack.Clear(this, true);
		}

        /// <summary>
        /// Set only at the end of LoadData, so returning to this page, for example from
        /// FeedbackDetails, keeps the current list and sort. If an exception is thrown before that
        /// point, the flag stays false and the next appearance retries the load.
        /// </summary>
        bool ItemsLoaded { get; set; }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        async Task LoadData()
        {
            if (ItemsLoaded)
                return;

            sortList = Utils.GetSortableFields(typeof(FeedbackModel));
            // An existing sortData takes precedence. Otherwise the first field marked IsDefault is
            // used; if two fields are marked, the break keeps only the first.
            if (!(sortData is null))
            {
                sortModel = new SortRequest()
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };
                feedbackView.SortData = sortModel;
            }
            else
            {
                foreach (var d in sortList)
                {
                    if (d.IsDefault)
                    {
                        sortModel = new SortRequest()
                        {
                            ID = d.ID,
                            FieldName = d.FieldName,
                            IsDescending = d.IsDescending
                        };
                        feedbackView.SortData = sortModel;
                        sortData = d;
                        break;
                    }
                }
            }

            // The loader is shown only after the sort is settled, so it covers just the network
            // refresh.
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            feedbackView.IsAdmin = true;
            feedbackView.AccountID = App.AccountID;
            await feedbackView.RefreshData();
            RefreshEmptyStates();

            await activity.Cancel();

            ItemsLoaded = true;
        }

        /// <summary>
        /// Shows either the list or the "no tickets" label, never both. RefreshView re-lays out the
        /// ListView after its visibility changes.
        /// </summary>
        void RefreshEmptyStates()
        {
            if (feedbackView.Items.Count > 0)
            {
                lblNoTickets.IsVisible = false;
                lstTickets.IsVisible = true;
            }
            else
            {
                lblNoTickets.IsVisible = true;
                lstTickets.IsVisible = false;
            }
            lstTickets.RefreshView();
        }

        #endregion

        #region Events/Listeners

        /// <summary>
        /// The menu depends on the item's StatusID. For example, status 2 gives the actions 1, 2, 4
        /// and 5, status 1 gives 1, 3, 4 and 5, and any other status gives only 1 and 5.
        /// </summary>
        private async void btnOptions_Clicked(object sender, EventArgs e)
        {
            var btn = sender as Tellenex.Xam.Controls.ToolButton;
            FeedbackModel itemData = btn.BindingContext as FeedbackModel;
            List<Tellenex.Xam.Dialogs.ActionItem> items = new List<Tellenex.Xam.Dialogs.ActionItem>();
            items.Add(new Tellenex.Xam.Dialogs.ActionItem()
            {
                ID = 1,
                Text = MultiLanguage.Translate("Button.ViewDetails")
            });
            if (itemData.StatusID == 2)
            {
                items.Add(new Tellenex.Xam.Dialogs.ActionItem()
                {
                    ID = 2,
                    Text = MultiLanguage.Translate("Button.SetOpen")
                });
            }
            if (itemData.StatusID == 1)
            {
                items.Add(new Tellenex.Xam.Dialogs.ActionItem()
                {
                    ID = 3,
                    Text = MultiLanguage.Translate("Button.SetInProgress")
                });
            }
            if (itemData.StatusID == 1 || itemData.StatusID == 2)
            {
                items.Add(new Tellenex.Xam.Dialogs.ActionItem()
                {
                    ID = 4,
                    Text = MultiLanguage.Translate("Button.SetClosed")
                });
            }
            items.Add(new Tellenex.Xam.Dialogs.ActionItem()
            {
                ID = 5,
                Text = MultiLanguage.Translate("Button.Delete")
            });
            // A null result means the dialog was dismissed, in which case nothing changes.
            var res = await Tellenex.Xam.Dialogs.Action.Show(items, 0, "", "Cancel", false, null);
            if (!(res is null))
            {
                // Menu IDs 2, 3 and 4 send status values 1, 2 and 3. Delete also sends 3, but with
                // IsDelete set.
                switch (res.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new FeedbackDetails(itemData));
                        break;
                    case 2:
                        await SetFeedbackStatus(itemData.ID, 1, false);
                        break;
                    case 3:
                        await SetFeedbackStatus(itemData.ID, 2, false);
                        break;
                    case 4:
                        await SetFeedbackStatus(itemData.ID, 3, false);
                        break;
                    case 5:
                        // Deletion runs only after the user confirms it.
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.DeleteFeedBack"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
                        {
                            await SetFeedbackStatus(itemData.ID, 3, true);
                        }
                        break;
                }
                lstTickets.SelectedItem = -1;
            }
        }

        /// <summary>
        /// Sends one status change. Only on success does it show a toast and reload; on failure the
        /// loader is dismissed with no message. The reload reuses the view model's current SortData
        /// and Filter, so the user's sort and filter survive.
        /// </summary>
        async Task SetFeedbackStatus(int FeedbackID, int StatusID, bool IsDelete)
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            SetFeedbackStatusRequestArgs args = new SetFeedbackStatusRequestArgs()
            {
                FeedbackID = FeedbackID,
                StatusID = StatusID,
                IsDelete = IsDelete
            };
            var resp = await App.RestBridge.SetFeedbackStatus(args);
            if(resp.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.Succeeded"), false);
                await feedbackView.RefreshData();
                lstTickets.RefreshView();
            }
            await activity.Cancel();
        }

        private async void LstTickets_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            IList<object> selection = e.AddedItems;
            // AddedItems is empty when nothing new was selected, and returning here avoids
            // indexing an empty list.
            if (selection.Count == 0)
            {
                return;
            }
            var dataSource = lstTickets.DataSource;
            // The index is looked up in DataSource.Items, which reflects the current quick search
            // and sort, and the item is then read back from that same list.
            var indexOfInvoice = ((IList<object>)dataSource.Items).IndexOf(selection[0]);

            FeedbackModel model = (FeedbackModel)((IList<object>)lstTickets.DataSource.Items)[indexOfInvoice];

            await Navigation.PushAsync(new FeedbackDetails(model));
            lstTickets.SelectedItem = -1;
        }

        /// <summary>
        /// Filters only the items already loaded, without a server call. lblNoQuickSearchResults is
        /// shown when no item matches.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as Xamarin.Forms.SearchBar;
            if (lstTickets.DataSource != null)
            {
                this.lstTickets.DataSource.Filter = SearchItems;
                this.lstTickets.DataSource.RefreshFilter();

                if (lstTickets.DataSource.Items.Count == 0)
                    lblNoQuickSearchResults.IsVisible = true;
                else
                    lblNoQuickSearchResults.IsVisible = false;
            }
        }

        /// <summary>
        /// Filter predicate for the data source. Null text keeps every item. Otherwise it does a
        /// lowercase substring match on creator name, status, type and title, returning true on the
        /// first hit. For example, "bug" matches an item whose FeedbackType is "Bug Report", and an
        /// empty string keeps every item because Contains("") is true.
        /// </summary>
        private bool SearchItems(object obj)
        {
            if (searchBar is null || searchBar.Text is null)
            {
                return true;
            }
            FeedbackModel feedbackType = obj as FeedbackModel;

            if ((feedbackType.CreatorName.ToLower()).Contains(searchBar.Text.ToLower()))
            { return true; }
            else if ((feedbackType.FeedbackStatus.ToLower()).Contains(searchBar.Text.ToLower()))
            { return true; }
            else if ((feedbackType.FeedbackType.ToLower()).Contains(searchBar.Text.ToLower()))
            { return true; }
            else if ((feedbackType.Title.ToLower()).Contains(searchBar.Text.ToLower()))
            { return true; }
            return false;
        }


        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so placeholder sender and args are passed.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            var resPopUpEdit = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList,
                sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"), "Artan", "Azalan");

            // The dialog returns null on cancel, which leaves sort and icon unchanged.
            if (resPopUpEdit != null)
            {
                await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
                sortData = resPopUpEdit;
                sortModel = new SortRequest()
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };
                // Sends the new sortModel together with whatever feedbackFilter is currently
                // stored.
                await ApplyFilters();
                // The icon depends on the sorted field's Text and direction. Status or Type sorted
                // ascending gets one icon and sorted descending another; any other field gets the
                // generic icon in either direction.
                if((sortData.Text == "Status" || sortData.Text == "Type") && !sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortingStatusStandart;
                }
                else if ((sortData.Text == "Status" || sortData.Text == "Type") && sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortingStatusStandart1;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortingStandart;
                }
                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }
        }

        /// <summary>
        /// Six fixed options share one selection: IDs 1 to 3 filter by status and IDs 4 to 6 filter
        /// by type, so only one of the two can be active at a time.
        /// </summary>
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            List<FilterItem> fields = new List<FilterItem>();
            fields.Add(new FilterItem()
            {
                ID = 1,
                Text = MultiLanguage.Translate("Open")
            });
            fields.Add(new FilterItem()
            {
                ID = 2,
                Text = MultiLanguage.Translate("InProgress")
            });
            fields.Add(new FilterItem()
            {
                ID = 3,
                Text = MultiLanguage.Translate("Closed")
            });
            fields.Add(new FilterItem()
            {
                ID = 4,
                Text = MultiLanguage.Translate("Bug Report")
            });
            fields.Add(new FilterItem()
            {
                ID = 5,
                Text = MultiLanguage.Translate("Feature Request")
            });
            fields.Add(new FilterItem()
            {
                ID = 6,
                Text = MultiLanguage.Translate("General")
            });

            // Preselects the previous choice, or 0 when there is none.
            if (!(resFilter is null))
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(fields, resFilter.ID,
                    MultiLanguage.Translate("Filter"), true,
                    MultiLanguage.Translate("None"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(fields, 0,
                    MultiLanguage.Translate("Filter"), true,
                    MultiLanguage.Translate("None"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.Apply"));
            }

            // On cancel, resFilter becomes null, so the next dialog opens on 0 while
            // feedbackFilter keeps its last value.
            if(!(resFilter is null))
            {
                feedbackFilter = new FeedbackFilterModel();
                if (resFilter.ID > 0)
                {
                    // IDs 1 to 3 set StatusID to the ID, and IDs 4 to 6 set TypeID to the ID minus
                    // 3; the other field is set to 0 in each case. For example, ID 5 gives
                    // StatusID 0 and TypeID 2.
                    switch(resFilter.ID)
                    {
                        case 1:
                            feedbackFilter.StatusID = 1;
                            feedbackFilter.TypeID = 0;
                            break;
                        case 2:
                            feedbackFilter.StatusID = 2;
                            feedbackFilter.TypeID = 0;
                            break;
                        case 3:
                            feedbackFilter.StatusID = 3;
                            feedbackFilter.TypeID = 0;
                            break;
                        case 4:
                            feedbackFilter.StatusID = 0;
                            feedbackFilter.TypeID = 1;
                            break;
                        case 5:
                            feedbackFilter.StatusID = 0;
                            feedbackFilter.TypeID = 2;
                            break;
                        case 6:
                            feedbackFilter.StatusID = 0;
                            feedbackFilter.TypeID = 3;
                            break;
                    }
                    await ApplyFilters();
                    // An empty result under a filter shows lblEmptyFilter rather than
                    // lblNoTickets, which tells "no matches" apart from "no feedback at all".
                    if (feedbackView.Items.Count == 0)
                    {
                        this.lblNoTickets.IsVisible = false;
                        this.lblEmptyFilter.IsVisible = true;
                        this.lstTickets.IsVisible = false;
                    }
                    else
                    {
                        this.lblNoTickets.IsVisible = false;
                        this.lblEmptyFilter.IsVisible = false;
                        this.lstTickets.IsVisible = true;
                    }
                }
                else
                {
                    // An ID of 0 or less clears the filter, and the reload then shows the ordinary
                    // empty state if no items come back.
                    feedbackFilter = null;
                    await ApplyFilters();
                    if (feedbackView.Items.Count == 0)
                    {
                        this.lblEmptyFilter.IsVisible = false;
                        this.lblNoTickets.IsVisible = true;
                        this.lstTickets.IsVisible = false;
                    }
                    else
                    {
                        this.lblEmptyFilter.IsVisible = false;
                        this.lblNoTickets.IsVisible = false;
                        this.lstTickets.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes both the stored sort and the stored filter on every call, so a refresh from
        /// either dialog keeps the other dialog's choice.
        /// </summary>
        private async Task ApplyFilters()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            feedbackView.SortData = sortModel;
            feedbackView.Filter = feedbackFilter;
            await feedbackView.RefreshData();
            await activity.Cancel();
        }
        #endregion
    }
}
