/*
 * Declares the controls of the test details page. They are labels for the QR code, product name
 * and code, sample code, supplier, tester, test date, status and comments, plus a button to
 * continue the test.
 */
namespace LanneVan.Pages.Management.Tests
{
    public partial class TestDetails
    {
        private global::Tellenex.Xam.Controls.Label lblQRCode;
        private global::Tellenex.Xam.Controls.Label lblProductName;
        private global::Tellenex.Xam.Controls.Label lblProductCode;
        private global::Tellenex.Xam.Controls.Label lblSampleCode;
        private global::Tellenex.Xam.Controls.Label lblSupplierName;
        private global::Tellenex.Xam.Controls.Label lblTester;
        private global::Tellenex.Xam.Controls.Label lblTestDate;
        private global::Tellenex.Xam.Controls.Label lblTestStatus;
        private global::Tellenex.Xam.Controls.Label lblComments;
        private global::Forms9Patch.StateButton btnContinueTest;
    }
}
