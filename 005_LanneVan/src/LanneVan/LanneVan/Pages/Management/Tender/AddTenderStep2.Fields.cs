/*
 * Declares the controls of the second tender step. These are tabs for the selected products, the
 * tender's products and other products found by search, each with an empty-state label or add
 * button, plus the view holding the selected products.
 */
using LanneVan.Views;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2
    {
        /// <summary>
        /// Unlike the other fields here, it is created together with the page, so it exists before
        /// any control is set up.
        /// </summary>
        private AdminTenderProductsModelView tenderSelectedProductsView = new AdminTenderProductsModelView(false);
        private global::Syncfusion.XForms.TabView.SfTabView tvTenderProducts;
        private global::Tellenex.Xam.Controls.Label lblNoTenderProducts;
        private global::Syncfusion.ListView.XForms.SfListView lstSelectedTenderProducts;
        private global::Forms9Patch.StateButton btnContinue;
        private global::Tellenex.Xam.Controls.Label lblNoOrders;
        private global::Syncfusion.ListView.XForms.SfListView lstTenderProducts;
        private global::Forms9Patch.StateButton btnAddToSelectedList;
        private global::Xamarin.Forms.Grid pnlSearchFrame;
        private global::Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private global::Tellenex.Xam.Controls.ToolButton btnSort;
        private global::Syncfusion.ListView.XForms.SfListView lstOtherProducts;
        private global::Forms9Patch.StateButton btnAddToSelectedList2;
    }
}
