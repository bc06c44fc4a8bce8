/*
 * Supplies a list item template for the stream list page that shows each bound item's Name as a
 * 13-point text label.
 */
using LanneVan.Helpers;
using LanneVan.Models;
using LanneVan.Models.CommercialOffer;
using LanneVan.Models.Communication;
using LanneVan.Models.Context;
using LanneVan.Models.Exceptions;
using LanneVan.Models.Notes;
using LanneVan.Models.Proposal;
using LanneVan.Models.Proposal.Item;
using LanneVan.Popups;
using Newtonsoft.Json;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
using Device = LanneVan.Helpers.Device;

namespace LanneVan.Pages.Management.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamListPage : ContentPage
    {
        private static DataTemplate CreateNameLabelTemplate()
        {
            // The factory runs each time the template creates content, so every item gets its own
            // Label.
            return new DataTemplate(() =>
            {
                var label = new Label { FontSize = 13 };
                // The "Name" path resolves against each item's binding context, so any item type
                // exposing Name works.
                label.SetBinding(Label.TextProperty, "Name");
                return label;
            });
        }
    }
}
