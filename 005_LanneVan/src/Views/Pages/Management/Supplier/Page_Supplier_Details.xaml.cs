using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Resx;
using LanneVan.ViewModels.Management.Supplier;
using P42.Utils;
using Syncfusion.SfBadgeView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierDetails : ContentPage
    {
        #region -------------- Constructors ---------------
        #endregion

        #region -------------- Overrides ----------
        #endregion

        #region -------------- Actions -----------
        #endregion

        #region -------------- Methods -----------

        #endregion
    }
}
