/*
 * A popup that lists filter choices as buttons, with the current choice disabled. Tapping another
 * choice closes the popup and then reports the chosen FilterModel through OnFilterChanged. Cancel
 * only closes the popup and reports nothing.
 */
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LanneVan.Pages.PopUp
{
    public class FilterModel
    {
        public int ID { get; set; }
        public string Text { get; set; }
    }

    public class FilterPopUpPage : PopupPage
    {
        public delegate void FilterChangedHandler(FilterModel SelectedFilter);

        public event FilterChangedHandler OnFilterChanged;

        public FilterPopUpPage(List<FilterModel> filters, int selectedID, string title)
        {
            var list = new StackLayout { Padding = 10, BackgroundColor = Color.White };
            list.Children.Add(new Label { Text = title, FontSize = 18 });
            foreach (var filter in filters)
            {
                var button = new Button { Text = filter.Text, StyleId = "filter" + filter.ID, IsEnabled = filter.ID != selectedID };
                // Each lambda captures its own per-iteration loop variable, so every button
                // reports its own filter. The popup is popped before subscribers run.
                button.Clicked += async (s, e) =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    OnFilterChanged?.Invoke(filter);
                };
                list.Children.Add(button);
            }
            var cancel = new Button { Text = MultiLanguage.Translate("Button.Cancel") };
            cancel.Clicked += async (s, e) => await PopupNavigation.Instance.PopAsync();
            list.Children.Add(cancel);
            Content = new ScrollView { Content = list };
        }
    }
}
