/*
 * Code-behind for a tender step page that lists ReserveResultItem entries in a Syncfusion list,
 * adjusts its look per platform and language, and hands most button actions to the shared
 * CommonButtons singleton. The constructor takes the view model from the XAML binding context,
 * gives it RunFirst as a command and starts LoadData on a background task. RunFirst later swaps in
 * a NextCommand backed by CommonButtons. List selection changes in multiple mode are passed item
 * by item to the view model. A collapsible info panel is animated open and shut, with the
 * _infoClosed flag keeping a repeated close from running again.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.GeneralHandlers;
using LanneVan.Models.Management;
using LanneVan.Pages.Management.Orders;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CommonButtons = LanneVan.Pages.Management.Common.CommonButtons;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        #region Fields

        /// <summary>
        /// Read from the BindingContext that the XAML sets, so it is only available after
        /// InitializeComponent has run.
        /// </summary>
        private AddTenderViewModel _viewModel;

        #endregion Fields

        #region Constructors

        public AddTenderStep2()
        {
            InitializeComponent();

            // Persian is laid out right to left, so it gets a mirrored background image.
            if (Global.Language == Language.Persian)
            {
                BackgroundImageSource = "BackRtlImage.png";
            }

            //Initialize Page Dynamic components
            _viewModel = (AddTenderViewModel)BindingContext;

            SearchEntry.Placeholder = (MultiLanguage)HandlersBase.GetStringResource("General", "Search");
            // Only Android gets the rounded corner radius of 20 on these buttons.
            if (Device.RuntimePlatform == Device.Android)
            {
                CheckButton.CornerRadius = 20;
                CancelButton.CornerRadius = 20;
                ClearButton.CornerRadius = 20;
                NextButton.CornerRadius = 20;
                RemoveButton.CornerRadius = 20;
                FinishButton.CornerRadius = 20;
            }

            NextButton.Text =(MultiLanguage) HandlersBase.GetStringResource("Task", "NextStep");
            CancelButton.Text = (MultiLanguage)HandlersBase.GetStringResource("Task", "Cancel");

            // Lets the view model call back into the page; RunFirst replaces NextCommand, so
            // NextCommand changes only after the view model runs this command.
            _viewModel.RunFirstCommand = new Command(RunFirst);

            NonReserveItemsListView.BindingContext = _viewModel;
            if (NonReserveItemsListView != null)
            {
                NonReserveItemsListView.LayoutTransitionDuration = 500;
                NonReserveItemsListView.ItemSize = 80;
                NonReserveItemsListView.ItemSpacing = new Thickness(0.0, 2.0, 0.0, 0.0);
                NonReserveItemsListView.SelectionBackgroundColor = Color.FromHex("#EEF0F4");

                // iOS and UWP share one item template and widen InfCol to 5 star units; every
                // other platform uses the Android template.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.UWP)
                {
                    NonReserveItemsListView.ItemTemplate = (DataTemplate)Resources["iOSTemplate"];
                    InfCol.Width = new GridLength(5,GridUnitType.Star);
                }
                else
                {
                    NonReserveItemsListView.ItemTemplate = (DataTemplate)Resources["AndroidTemplate"];
                }
                NonReserveItemsListView.SelectionChanged += NonReserveItemsListView_SelectionChanged;
                // LoadData runs on a thread-pool thread, so the constructor returns before the
                // list has any data.
                Task.Run(new Action(_viewModel.LoadData));
            }
            // With no barcode value yet, the Next command's can-execute state is checked again
            // against the current view model.
            if(String.IsNullOrEmpty(_viewModel.BarcodeValue))
                _viewModel.NextCommand.CheckCanExecute();
        }

        #endregion Constructors

        private void RunFirst()
        {
            // The view model's selection mode is copied onto the list only on UWP.
            if(Device.RuntimePlatform == Device.UWP)
                NonReserveItemsListView.SelectionMode = _viewModel.ItemsSelectionMode;

            _viewModel.IsVisibleLoadNextGroup = false;
            _viewModel.NextCommand = new Command(NextClicked, CanNextClicked);
        }

        #region Properties / Indexers

        #endregion Properties / Indexers

        #region Events and Handlers

        #endregion Events and Handlers

        private Thickness _defaultInfoCollapsedPadding = new Thickness(0, 5, 0, 5);
        private Thickness _defaultInfoExpandedPadding = new Thickness(0, 5, 0, 20);
        private bool _infoClosed = false;

        /// <summary>
        /// Collapses the info panel: content fades out and shrinks to zero height while the grid
        /// moves down to y 40 with height 33, all in 100 ms. The animations are not awaited, so
        /// HeightRequest and the -30 list shift apply at once while the animation plays. The
        /// _infoClosed guard makes a second call a no-op.
        /// </summary>
        private void CloseInfoPanel()
        {
            if (_infoClosed)
            {
                return;
            }

            _infoClosed = true;
            
            InfoContentView.FadeTo(0, 100, Easing.CubicInOut);
            InfoGrid.LayoutTo(new Rectangle(0.0, 40.0, InfoGrid.Width, 33), 100, Easing.CubicInOut);
            InfoContentView.LayoutTo(new Rectangle(0.0, 0, InfoGrid.Width, 0), 100, Easing.CubicInOut);
            InfoContentView.HeightRequest = 0;
            NonReserveItemsListView.TranslationY = -30;

                    _defaultInfoExpandedPadding = new Thickness(0, 0, 0, 0);
        }
        /// <summary>
        /// Reverses CloseInfoPanel with no guard: grid back to y 0 with height 40, content at y 40
        /// with height 33, list shift cleared.
        /// </summary>
        private void OpenInfoPanel()
        {
            _infoClosed = false;

            InfoContentView.FadeTo(1, 100, Easing.CubicInOut);
            InfoGrid.LayoutTo(new Rectangle(0.0, 0.0, InfoGrid.Width, 40), 100, Easing.CubicInOut);
            InfoContentView.LayoutTo(new Rectangle(0.0, 40.0, InfoGrid.Width, 33), 100, Easing.CubicInOut);
            InfoContentView.HeightRequest = 33;
            NonReserveItemsListView.TranslationY = 0;

            _defaultInfoExpandedPadding = new Thickness(0, 5, 0, 20);
        }

        /// <summary>
        /// NextCommand's execute and can-execute both go to CommonButtons, so the rules for moving
        /// on are held there.
        /// </summary>
        private void NextClicked()
        {
            CommonButtons.Instance.NextHandler();
        }
        private bool CanNextClicked()
        {
            return CommonButtons.Instance.CanNext();
        }

        #region AddSalesInvoice

        private void ClearSearchClicked(object sender, EventArgs e)
        {
            CommonButtons.Instance.ClearSearchClicked();
        }
        /// <summary>
        /// Asks for confirmation; on Yes the view model is disposed before the page leaves, and
        /// navigation goes to the root when the push mode is Home, otherwise back one page, with no
        /// animation in either case.
        /// </summary>
        private async void CancelClicked(object sender, EventArgs e)
        {
            if (await DisplayAlert((MultiLanguage)HandlersBase.GetStringResource("General", "Message"),
                (MultiLanguage)HandlersBase.GetStringResource("General", "AreYouSureCancel"),
                (MultiLanguage)HandlersBase.GetStringResource("General", "Yes"),
                (MultiLanguage)HandlersBase.GetStringResource("General", "No")))
            {
                _viewModel.Dispose();
                if (Global.NavigationPushMode == NavigationPushMode.Home)
                {
                    await Navigation.PopToRootAsync(false);
                }
                else
                {
                    await Navigation.PopAsync(false);
                }
            }
        }


        #endregion AddSalesInvoice


        #region AddCustomer
        /// <summary>
        /// Return key moves focus to the Entry stored in ReturnCommandParameter, chaining fields
        /// together; if no Entry is stored there, the current field just loses focus.
        /// </summary>
        private void First_Completed(object sender, EventArgs e)
        {
            if (sender is Entry entry)
            {
                if (entry.ReturnCommandParameter is Entry target)
                {
                    target.Focus();
                }
                else entry.Unfocus();
            }
        }
        /// <summary>
        /// When a field is left empty, its linked next field is unfocused as well.
        /// </summary>
        private void First_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                if (String.IsNullOrEmpty(entry.Text))
                {
                    ((Entry)entry.ReturnCommandParameter).Unfocus();
                }
            }
        }
        #endregion

        /// <summary>
        /// A button whose ClassId is "Filter" disables the search entry, and any other button
        /// enables it; the info panel is reopened in both cases.
        /// </summary>
        public void ClearSearchButtonClicked(object sender, EventArgs e)
        {
            if (sender is Button btn)
            {
                SearchEntry.IsEnabled = btn.ClassId != "Filter";
                OpenInfoPanel();
            }
        }

        /// <summary>
        /// The button stays disabled while CommonButtons handles the cancel, and CloseInfoPanel is
        /// passed in so the shared handler can collapse this page's panel.
        /// </summary>
        private void CancelButtonClicked(object sender, EventArgs e)
        {
            if (sender is Button btn)
            {
                btn.IsEnabled = false;
                CommonButtons.Instance.CancelButtonClicked(btn, SearchEntry, CloseInfoPanel);
                btn.IsEnabled = true;
            }
        }

        private void ScanButtonClicked(object sender, EventArgs e)
        {
            // The page name tells the shared scan handler which page started the scan.
            CommonButtons.Instance.ScanButtonClicked("AddTenderStep2");
        }
        private void SearchButtonClicked(object sender, EventArgs e)
        {
            CommonButtons.Instance.SearchButtonClicked(SearchEntry);
        }
        /// <summary>
        /// After finishing, the create command's can-execute state is checked again so its button
        /// reflects the new state.
        /// </summary>
        private void FinishButtonClicked(object sender, EventArgs e)
        {
            CommonButtons.Instance.FinishButtonClicked();
            _viewModel.CreateCommand.CheckCanExecute();
        }
        private void SearchButtonKeyUp(object sender, EventArgs e)
        {
            // The check button is enabled only while the search entry has text.
            CheckButton.IsEnabled = !String.IsNullOrEmpty(SearchEntry.Text);
        }
        /// <summary>
        /// Pressing Enter in the search entry acts the same as the search button.
        /// </summary>
        private void SearchEntryCompleted(object sender, EventArgs e)
        {
            CommonButtons.Instance.SearchButtonClicked(SearchEntry);
        }
        public void OpenQuantityBox(object sender, EventArgs e)
        {
            CommonButtons.Instance.OpenQuantityBox();
        }

        /// <summary>
        /// Shows Finish only when nothing is left: on the first pass ReserveList is counted,
        /// otherwise NotCompeletedReserveList. For example, IsFirst true with 0 reserve items and 0
        /// barcodes shows Finish, while 0 reserve items and 2 barcodes shows Next.
        /// </summary>
        public void UpdateNextAndFinishButton()
        {
            int itemCounts = _viewModel.IsFirst ? _viewModel.ReserveList.Count : _viewModel.NotCompeletedReserveList.Count;

            if (itemCounts ==0 && _viewModel.BarcodeList.Count == 0)
            {
                NextButton.IsVisible = false;
                FinishButton.IsVisible = true;
            }
            else
            {
                NextButton.IsVisible = true;
                FinishButton.IsVisible = false;
            }
        }

        private void NonReserveItemsListView_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Selection is passed on only in multiple mode and when the quantity box is not opened
            // automatically.
            if (NonReserveItemsListView.SelectionMode == Syncfusion.ListView.XForms.SelectionMode.Multiple && !_viewModel.AutoOpenQuantityBox)
            {
                // A single tap adds exactly one item, the current one.
                if(e.AddedItems.Contains(e.CurrentSelection) && e.AddedItems.Count == 1) // Current item is selected
                {
                    _viewModel.SetItemSelected((ReserveResultItem)e.CurrentSelection);
                }
                else if (e.RemovedItems.Contains(e.CurrentSelection)) // Current item is unselected
                {
                    _viewModel.SetItemUnselected((ReserveResultItem)e.CurrentSelection);                   
                }
                else // A range selected or unselected
                {
                    // Range changes are applied item by item, for example a range that adds 3
                    // items and removes 1 gives three SetItemSelected calls and one
                    // SetItemUnselected call.
                    foreach (var selectedItem in e.AddedItems)
                    {
                        _viewModel.SetItemSelected((ReserveResultItem)selectedItem);
                    }
                    foreach (var selectedItem in e.RemovedItems)
                    {
                      _viewModel.SetItemUnselected((ReserveResultItem)selectedItem);
                    }
                }
            }
        }

        ~AddTenderStep2() => GC.Collect();


    }
}
