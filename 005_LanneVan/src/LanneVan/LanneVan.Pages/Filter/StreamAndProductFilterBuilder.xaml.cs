/*
 * Defines a Xamarin.Forms content page whose layout comes from its compiled XAML file; the partial
 * class adds no fields, and its only setup is one LoadComponent call.
 */
using LanneVan.Dialogs;
using LanneVan.Implementation;
using LanneVan.Models.View.Call;
using LanneVan.Navigation;
using LanneVan.PageLoader;
using LanneVan.RemoteDataContext;
using LanneVan.Shared.Extensions;
using LanneVan.Views.Call.Filter;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Filter\\StreamAndProductFilterBuilder.xaml")]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        /// <summary>
        /// Parameterless constructor, so the page can be created without arguments; it passes no
        /// data to LoadComponent.
        /// </summary>
        public StreamAndProductFilterBuilder()
        {
            LoadComponent();
        }
    }
}
