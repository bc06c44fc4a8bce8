/*
 * Xamarin.Forms page for managing orders; when an order preview is picked in a Syncfusion list, it
 * switches the order detail view status and then displays that order by its Id.
 */
using LanneVan.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderManagement : ContentPage
    {
        public OrderManagement()
        {
            InitializeComponent();
        }

        void OrdersListView_SelectionChanged(System.Object sender, Syncfusion.SfListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // A null selection, or one that is not an OrderPreviewModel, fails the pattern match
            // and is ignored.
            if ((sender as Syncfusion.SfListView.XForms.SfListView).SelectedItem is Models.OrderPreviewModel model)
            {
                SwitchOrderDetailViewStatus();
                DisplayOrderView(model.Id);
            }
        }
    }
}
