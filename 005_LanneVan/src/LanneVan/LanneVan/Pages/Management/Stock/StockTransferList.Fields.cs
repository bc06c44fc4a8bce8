/*
 * Declares the controls of the stock transfer list page. They are a search frame with a filter
 * text box, filter and sort buttons, two empty-state labels, and the Syncfusion list that holds
 * the items.
 */
namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferList
    {
        private global::Xamarin.Forms.Grid pnlSearchFrame;
        private global::Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private global::Tellenex.Xam.Controls.ToolButton btnFilter;
        private global::Tellenex.Xam.Controls.ToolButton btnSort;
        private global::Tellenex.Xam.Controls.Label lblEmpty;
        private global::Tellenex.Xam.Controls.Label lblEmptyFilter;
        private global::Syncfusion.ListView.XForms.SfListView lstItems;
    }
}
