/*
 * Sets up a Xamarin.Forms page by loading its compiled XAML and binding it to a fresh list view
 * model, and offers a template that shows each item's Name in a small label.
 */
using LanneVan.ViewModels.Management.HomeStream;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamListPage : ContentPage
    {
        public StreamListPage()
        {
            InitializeComponent();
            // Each page instance gets its own new view model, so XAML bindings resolve against
            // that instance.
            BindingContext = new StreamListPageViewModel();
        }

        private static DataTemplate CreateNameItemTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own label bound to
            // that item's Name.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    FontSize = 13
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                return nameLabel;
            });
        }
    }
}
