/*
 * Loads the page's XAML at runtime and then looks up each named element, assigning it to the
 * matching page field. The nested LoadMoreTemplate builds a grid holding a red load-more
 * indicator, which both runs and shows only while the bound IsRefreshing value is true.
 * ItemTemplate only carries an array of parent values and the owning page.
 */
using Tellenex.Xam.Controls;

using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockManagementProductFilterList : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // The XAML must be loaded before the lookups below, because FindByName searches the
            // element tree that this call builds.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(StockManagementProductFilterList));
            btnNew = this.FindByName<ToolbarItem>("btnNew");
            pnlSearchFrame = this.FindByName<Grid>("pnlSearchFrame");
            filterText = this.FindByName<ExtendedSearchBar>("filterText");
            btnFilter = this.FindByName<ToolButton>("btnFilter");
            btnSort = this.FindByName<ToolButton>("btnSort");
            lblEmpty = this.FindByName<Tellenex.Xam.Controls.Label>("lblEmpty");
            lstItems = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstItems");
        }

        private sealed class LoadMoreTemplate
        {
            internal object[] parentValues;
            internal StockManagementProductFilterList root;
            public LoadMoreTemplate() { }

            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                var indicator = new Syncfusion.ListView.XForms.LoadMoreIndicator();
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRefreshing"));
                // IsVisible is bound to the same value as IsRunning, so the indicator is hidden
                // whenever refreshing stops, not just idle.
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing"));
                indicator.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                indicator.SetValue(ActivityIndicator.ColorProperty, Color.Red);
                grid.Children.Add(indicator);
                return grid;
            }
        }

        private sealed partial class ItemTemplate
        {
            internal object[] parentValues;
            internal StockManagementProductFilterList root;
            public ItemTemplate() { }
        }
    }
}
