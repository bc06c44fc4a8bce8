/*
 * Builds the orders page in code: a search row, empty-state labels and a bound list.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Orders
{
    public partial class OrderManagement
    {
        void InitializeComponent()
        {
            Title = MultiLanguage.Translate("Customer Orders");
            filterText = new ExtendedSearchBar { StyleId = "filterText", Placeholder = MultiLanguage.Translate("Search") };
            filterText.TextChanged += OnFilterTextChanged;
            btnFilter = new ToolButton { StyleId = "btnFilter", Icon = ToolIcon.Filter, WidthRequest = 40, HeightRequest = 40 };
            btnFilter.Clicked += btnFilter_Clicked;
            btnSort = new ToolButton { StyleId = "btnSort", Icon = ToolIcon.Sort, WidthRequest = 40, HeightRequest = 40 };
            btnSort.Clicked += btnSort_Clicked;
            lblEmpty = new Tellenex.Xam.Controls.Label { Text = MultiLanguage.Translate("Label.NoOrders"), IsVisible = false };
            lblEmptyOrderFilter = new Tellenex.Xam.Controls.Label { Text = MultiLanguage.Translate("Label.NoOrdersForFilter"), IsVisible = false };
            lstOrders = new SfListView { StyleId = "lstOrders", ItemSize = 90, SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single, LoadMoreOption = LoadMoreOption.Auto, ItemTemplate = new DataTemplate(LoadDataTemplate) };
            lstOrders.SetBinding(SfListView.ItemsSourceProperty, "ItemsMore");
            lstOrders.SetBinding(SfListView.IsBusyProperty, "IsRefreshing");
            lstOrders.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            pnlSearchFrame = new Grid { ColumnSpacing = 5 };
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            pnlSearchFrame.Children.Add(filterText, 0, 0);
            pnlSearchFrame.Children.Add(btnFilter, 1, 0);
            pnlSearchFrame.Children.Add(btnSort, 2, 0);
            Content = new StackLayout { Padding = new Thickness(5), Children = { pnlSearchFrame, lblEmpty, lblEmptyOrderFilter, lstOrders } };
        }
    }
}
