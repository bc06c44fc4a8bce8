/*
 * A filter page where the user picks a market and sees broadcaster, product type and stream type
 * lists built from shared singleton models. The constructor subscribes to change events on four
 * models, binds the lists and restores a stored market choice. Any model change reassigns all
 * three list sources. The stream/product toggle switches which title rows are visible, and the
 * market picker writes its choice back to FilterVariables.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models.Objects;
using LanneVan.Models.Variables;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        public StreamAndProductFilterBuilder()
        {
            MarketTypesModel.Instance.MarketTypesChanged += FillFilterOptions;
            BroadcasterModel.Instance.ListChanged += FillFilterOptions;
            ProductTypeModel.Instance.ListChanged += FillFilterOptions;
            StreamTypeModel.Instance.ListChanged += FillFilterOptions;
            
            InitializeComponent();

            MarketPicker.ItemsSource = MarketTypesModel.Instance.MarketTypes;
            BroadcasterList.ItemsSource = BroadcasterModel.Instance.WithFilterChange();
            ProductTypeList.ItemsSource = ProductTypeModel.Instance.WithFilterChange();
            StreamTypeList.ItemsSource = StreamTypeModel.Instance.WithFilterChange();

            // Restores only when a market is stored; matching with Equals selects the picker's own
            // list instance rather than the stored object.
            if (FilterVariables.Instance.MarketType != null)
                MarketPicker.SelectedItem = MarketTypesModel.Instance.MarketTypes.FirstOrDefault(m => m.Equals(FilterVariables.Instance.MarketType));

            StreamAndProductFilter.ValueChanged += ValueChanged;
            // Back navigation runs CloseSelfCommand instead of the default back action.
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior{Command = CloseSelfCommand});
        }

        private async void FillFilterOptions(object sender, EventArgs e)
        {
            BroadcasterList.ItemsSource = BroadcasterModel.Instance.WithFilterChange();
            ProductTypeList.ItemsSource = ProductTypeModel.Instance.WithFilterChange();
            StreamTypeList.ItemsSource = StreamTypeModel.Instance.WithFilterChange();

            // Only broadcaster changes wait, polling until the filter is showing.
            if (sender is BroadcasterModel)
                await WaitForDataLoadedAndCall();
        }

        private void MarketPicker_OnSelectionChanged(object sender, SyncfusionComboBoxSelectionChangedEventArgs args)
        {
            // A null value stores null; a non-MarketType value throws InvalidCastException.
            FilterVariables.Instance.MarketType = (MarketType) args.Value;
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            // Both flags set gives the basic filters, streams alone gives stream options, and
            // anything else (products only, or neither) gives broadcaster options.
            if (StreamAndProductFilter.IncludeProducts && StreamAndProductFilter.IncludeStreams)
                ShowBasicFilters();
            else if (StreamAndProductFilter.IncludeStreams)
                ShowJustStreamOptions();
            else
                ShowJustBroadcasterOptions();
        }

        /// <summary>
        /// Each layout method sets a different pair of Titles visible, leaves Titles[1] untouched,
        /// and hides all three lists.
        /// </summary>
        private void ShowBasicFilters()
        {
            Titles[0].IsVisible = Titles[2].IsVisible = true;
            Titles[3].IsVisible = Titles[4].IsVisible = Titles[5].IsVisible = false;
            BroadcasterList.IsVisible = ProductTypeList.IsVisible = StreamTypeList.IsVisible = false;
        }

        private void ShowJustStreamOptions()
        {
            Titles[3].IsVisible = Titles[4].IsVisible = true;
            Titles[0].IsVisible = Titles[2].IsVisible = Titles[5].IsVisible = false;
            BroadcasterList.IsVisible = ProductTypeList.IsVisible = StreamTypeList.IsVisible = false;
        }

        private void ShowJustBroadcasterOptions()
        {
            Titles[0].IsVisible = Titles[5].IsVisible = true;
            Titles[2].IsVisible = Titles[3].IsVisible = Titles[4].IsVisible = false;
            BroadcasterList.IsVisible = ProductTypeList.IsVisible = StreamTypeList.IsVisible = false;
        }

        private async Task WaitForDataLoadedAndCall()
        {
            // Checks every 10 ms; if ShowingFilter never becomes true, the returned task never
            // completes.
            while (FilterVariables.Instance.ShowingFilter == false)
                await Task.Delay(10);
        }
    }
}
