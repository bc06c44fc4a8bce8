/*
 * Builds a data template whose instances are a grid holding a red, vertically centred load-more
 * indicator that spins and shows only while the bound IsBusy value is true.
 */
using Tellenex.Xam.Core.Helpers;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfRating.XForms;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Shop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSalePage : ContentPage
    {
        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs for each instantiation of the template, so every instance gets its
            // own grid and indicator.
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                var indicator = new LoadMoreIndicator();
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
                // IsVisible is bound to the same IsBusy path as IsRunning, so the indicator is
                // hidden entirely rather than left idle when nothing is loading.
                indicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
                indicator.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                indicator.SetValue(ActivityIndicator.ColorProperty, Color.Red);

                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
