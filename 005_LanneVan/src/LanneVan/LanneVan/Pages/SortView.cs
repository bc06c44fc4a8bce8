/*
 * Shows a page listing sort options. Tapping one sorts the first SfListView found in the owner
 * page's content by that item's field and direction, then closes this page.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages
{
    public class SortView : ContentPage
    {
        public SortView(List<SortItem> sortList, string key, Page owner)
        {
            Title = MultiLanguage.Translate("Dialog.Title.Sort");
            var list = new ListView() { ItemsSource = sortList, ItemTemplate = new DataTemplate(() => { var cell = new TextCell(); cell.SetBinding(TextCell.TextProperty, "LocalizedText"); return cell; }) };
            list.ItemTapped += async (s, e) =>
            {
                var item = (SortItem)e.Item;
                // If the owner is not a ContentPage or holds no SfListView with a data source,
                // nothing is sorted, but the page still closes.
                var target = (owner as ContentPage)?.Content?.Descendants().OfType<SfListView>().FirstOrDefault();
                if (target?.DataSource != null)
                {
                    target.DataSource.SortDescriptors.Clear();
                    target.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = item.FieldName, Direction = item.IsDescending ? ListSortDirection.Descending : ListSortDirection.Ascending });
                    target.RefreshView();
                }
                await Navigation.PopAsync();
            };
            Content = list;
        }
    }
}
