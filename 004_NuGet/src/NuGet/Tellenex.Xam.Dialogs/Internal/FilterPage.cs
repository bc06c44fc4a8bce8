/*
 * Builds a filter chooser dialog. An optional none entry with ID 0 goes first, each filter gets a
 * button that makes it current, and a label shows the current choice. The starting choice is the
 * item matching SelectedID, else the first item. Apply copies the current item into SelectedFilter
 * and finishes uncancelled, while Cancel never sets SelectedFilter.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class FilterPage : DialogPage
    {
        readonly Label lblSelected = new Label();
        FilterItem current;

        public FilterItem SelectedFilter { get; private set; }

        public FilterPage(List<FilterItem> Filters, int SelectedID, string Title, bool IncludeNone, string NoneText, string CancelButtonText, string ApplyButtonText)
        {
            var items = new List<FilterItem>();
            if (IncludeNone)
                items.Add(new FilterItem { ID = 0, Text = NoneText });
            if (Filters != null)
                items.AddRange(Filters);

            var layout = new StackLayout();
            if (!string.IsNullOrEmpty(Title))
                layout.Children.Add(new Label { Text = Title });
            foreach (var item in items)
            {
                var button = new Button { Text = item.Text };
                button.Clicked += (s, e) => Select(item);
                layout.Children.Add(button);
            }
            layout.Children.Add(lblSelected);
            // With IncludeNone and SelectedID 0, the none entry matches. With an empty item list,
            // both lookups give null and Select clears the label.
            Select(items.FirstOrDefault(x => x.ID == SelectedID) ?? items.FirstOrDefault());

            var btnCancel = new Button { Text = CancelButtonText };
            btnCancel.Clicked += async (s, e) => await Cancel();
            var btnApply = new Button { Text = ApplyButtonText };
            btnApply.Clicked += async (s, e) =>
            {
                SelectedFilter = current;
                await Finish(false);
            };
            layout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnCancel, btnApply } });
            Content = new ScrollView { Content = layout };
        }

        void Select(FilterItem item)
        {
            current = item;
            lblSelected.Text = item == null ? "" : "✓ " + item.Text;
        }
    }
}
