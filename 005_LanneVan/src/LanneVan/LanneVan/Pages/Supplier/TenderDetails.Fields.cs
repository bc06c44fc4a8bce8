/*
 * Declares the TenderDetails page's controls and builds its list item templates in code. Each Load
 * method is a static factory that returns a new row for each item. Row puts a label bound to a
 * name path beside a second label bound to a formatted detail; LoadOfferProductTemplate adds a
 * third label for the unit price.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderDetails
    {
        private global::Syncfusion.XForms.TabView.SfTabView tvTenderDetails;
        private Grid pnlTenderDetails;
        private global::Tellenex.Xam.Controls.Label lblSelectedTenderName;
        private global::Tellenex.Xam.Controls.Label lblTenderNote;
        private Frame pnlTenderNote;
        private global::Syncfusion.ListView.XForms.SfListView lstTenderProducts;
        private global::Tellenex.Xam.Controls.Label lblNoOffer;
        private global::Syncfusion.ListView.XForms.SfListView lstTenderProductsOffers;
        private Frame pnlTenderProductOffers;
        private global::Forms9Patch.StateButton btnCreateOffer;
        private global::Tellenex.Xam.Controls.Label lblNoOfferSelected;
        private global::Tellenex.Xam.Controls.Label lblOfferCode;
        private global::Tellenex.Xam.Controls.Label lblOfferDate;
        private global::Tellenex.Xam.Controls.Label lblOfferStatus;
        private global::Syncfusion.ListView.XForms.SfListView lstOfferProducts;
        private global::Forms9Patch.StateButton btnCancelOffer;
        private ScrollView pnlSelectedOfferDetails;

        private static object LoadTenderProductTemplate()
        {
            // "{0:0}" shows the count with no decimals, e.g. 12 becomes "12 Pieces".
            return Row("Name", new Binding("ItemCount", stringFormat: "{0:0} Pieces"));
        }

        private static object LoadTenderOfferTemplate()
        {
            return Row("OfferCode", new Binding("Status"));
        }

        private static object LoadOfferProductTemplate()
        {
            var row = Row("OrderName", new Binding("ItemCount", stringFormat: "{0:0} Pieces"));
            var price = new Label();
            // A "Currency" converter must exist in the application resources whenever a row is
            // built. Its output is then put into "{0}/piece".
            price.SetBinding(Label.TextProperty, new Binding("OfferPrice", converter: (IValueConverter)Application.Current.Resources["Currency"], stringFormat: "{0}/piece"));
            row.Children.Add(price);
            return row;
        }

        /// <summary>
        /// The name label binds to a plain path, while the detail label takes a ready Binding so
        /// callers can add a format or converter.
        /// </summary>
        private static StackLayout Row(string path, Binding detail)
        {
            var name = new Label();
            name.SetBinding(Label.TextProperty, path);
            var second = new Label();
            second.SetBinding(Label.TextProperty, detail);
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { name, second } };
        }
    }
}
