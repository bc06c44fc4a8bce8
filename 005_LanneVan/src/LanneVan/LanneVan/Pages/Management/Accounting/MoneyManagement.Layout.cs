/*
 * Builds the balance management page in code. At the top is a search row with a text box and
 * filter and sort buttons. Below it are two empty-state labels, both hidden at first. Then comes
 * an SfListView whose rows show an account's name, its debit formatted by the "Currency"
 * converter, and an options button that carries the account ID. DoSort asks the user for a field
 * and a direction, then makes that the list's only sort.
 */
using System;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Accounting
{
    public partial class MoneyManagement
    {
        ExtendedSearchBar filterText;
        ToolButton btnFilter;
        ToolButton btnSort;
        Tellenex.Xam.Controls.Label lblEmpty;
        Tellenex.Xam.Controls.Label lblEmptyFilter;
        SfListView lstItems;

        /// <summary>
        /// In the search row the text box takes the remaining width and each button gets 50 units.
        /// Every list item is 65 units high, and each row is built by CreateAccountRow.
        /// </summary>
        void InitializeComponent()
        {
            Title = MultiLanguage.Translate("Balance Management");
            filterText = new ExtendedSearchBar { StyleId = "filterText", Placeholder = MultiLanguage.Translate("Search") };
            filterText.TextChanged += OnFilterTextChanged;
            btnFilter = new ToolButton { Icon = ToolIcon.Filter, WidthRequest = 40, HeightRequest = 40 };
            btnFilter.Clicked += btnFilter_Clicked;
            btnSort = new ToolButton { Icon = ToolIcon.Sort, WidthRequest = 40, HeightRequest = 40 };
            btnSort.Clicked += btnSort_Clicked;
            lblEmpty = new Tellenex.Xam.Controls.Label { Text = MultiLanguage.Translate("Label.Empty"), IsVisible = false };
            lblEmptyFilter = new Tellenex.Xam.Controls.Label { Text = MultiLanguage.Translate("Label.EmptyFilter"), IsVisible = false };
            lstItems = new SfListView { StyleId = "lstItems", ItemSize = 65, ItemTemplate = new DataTemplate(CreateAccountRow) };
            var search = new Grid { ColumnSpacing = 5 };
            search.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            search.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            search.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            search.Children.Add(filterText, 0, 0);
            search.Children.Add(btnFilter, 1, 0);
            search.Children.Add(btnSort, 2, 0);
            Content = new StackLayout { Padding = new Thickness(5), Children = { search, lblEmpty, lblEmptyFilter, lstItems } };
        }

        /// <summary>
        /// Called once for each row that is created, so every row gets its own controls. The
        /// columns are: name in the remaining width, debit in 100 units, and the options button in
        /// 40.
        /// </summary>
        object CreateAccountRow()
        {
            var name = new Xamarin.Forms.Label { FontSize = 18, FontAttributes = FontAttributes.Bold };
            name.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            var debit = new Xamarin.Forms.Label { FontSize = 18, HorizontalTextAlignment = TextAlignment.End };
            debit.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Debit", converter: (IValueConverter)Application.Current.Resources["Currency"]));
            var options = new ToolButton { StyleId = "btnListOption", WidthRequest = 40, HeightRequest = 40, Icon = ToolIcon.Menu };
            // The row's ID is bound to CommandParameter, which is how the shared click handler can
            // tell which account's button was pressed.
            options.SetBinding(ToolButton.CommandParameterProperty, "ID");
            options.Clicked += btnListOption_Clicked;
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.Children.Add(name, 0, 0);
            grid.Children.Add(debit, 1, 0);
            grid.Children.Add(options, 2, 0);
            return new Frame { Padding = new Thickness(5, 2), CornerRadius = 5, HasShadow = false, Content = grid };
        }

        async void DoSort(object sender, EventArgs e)
        {
            // The sortable fields of AccountModel are read once, the first time sort is used, and
            // reused after that.
            if (sortList.Count == 0)
                sortList = Utils.GetSortableFields(typeof(AccountModel));
            SortItem result = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"),
                MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            // The current sort stays unchanged if the dialog gives no result or if the list has no
            // data source yet.
            if (result == null || lstItems.DataSource == null)
                return;
            sortData = result;
            // Cleared first so the new field replaces the previous sort instead of being added
            // after it.
            lstItems.DataSource.SortDescriptors.Clear();
            lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = sortData.IsDescending ? ListSortDirection.Descending : ListSortDirection.Ascending });
            // Redraws the list so the new sort shows right away.
            lstItems.RefreshView();
        }
    }
}
