/*
 * Connects the MMHomeV2 page to its XAML at run time. The fields hold the page's content views,
 * the avatar, two tool buttons, and seven groups of StackLayout, tinted icon and label, three of
 * them with a badge. __InitComponentRuntime first loads the XAML for this type. Then it fills each
 * field by looking up an x:Name. The lookups only work after that load, because the load is what
 * creates the controls and registers their names.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    public partial class MMHomeV2
    {
        /// <summary>
        /// Six content views come first. Each field is filled from the x:Name that matches it
        /// exactly, and the string passed to FindByName is what must match the XAML, not the field
        /// name.
        /// </summary>
        private global::LanneVan.Pages.HomeStream.ContentViews.MyStream view_mystream;
        /// <summary>
        /// Holds a CustomerView_Home even though it is named view_cust_categories. Renaming it
        /// means changing the field and the lookup string together, and the lookup string must
        /// still match the XAML.
        /// </summary>
        private global::LanneVan.Pages.Customer.ContentViews.CustomerView_Home view_cust_categories;
        private global::LanneVan.Pages.Customer.ContentViews.CustomerView_Products view_cust_products;
        private global::LanneVan.Pages.Common.ContentViews.CommonView_More view_common_more;
        private global::LanneVan.Pages.Management.ContentViews.AdminView_Management view_admin_manage;
        private global::LanneVan.Pages.Customer.ContentViews.CustomerView_Stores view_cust_stores;
        /// <summary>
        /// The avatar and the two tool buttons stand apart from the grouped button sections below.
        /// </summary>
        private global::LanneVan.CustomControls.MMAvatar imgAvatar;
        private global::Tellenex.Xam.Controls.ToolButton btnSettingsButton;
        private global::Tellenex.Xam.Controls.ToolButton btnQRCode;
        /// <summary>
        /// From here the fields come in groups. Each StackLayout is followed by the TintedImage and
        /// Label that belong with it, for home, category view, products, cart, operation, store
        /// locations and more.
        /// </summary>
        private global::Xamarin.Forms.StackLayout btnHome;
        private global::Tellenex.Xam.Controls.TintedImage imgHome;
        private global::Tellenex.Xam.Controls.Label lblHome;
        private global::Xamarin.Forms.StackLayout btnCatView;
        private global::Tellenex.Xam.Controls.TintedImage imgCatView;
        private global::Tellenex.Xam.Controls.Label lblCatView;
        /// <summary>
        /// The field and the lookup string are both spelled "btnProducs", and the XAML x:Name must
        /// use that same spelling.
        /// </summary>
        private global::Xamarin.Forms.StackLayout btnProducs;
        private global::Tellenex.Xam.Controls.TintedImage imgProducts;
        private global::Tellenex.Xam.Controls.Label lblProducts;
        private global::Xamarin.Forms.StackLayout btnCart;
        private global::Tellenex.Xam.Controls.TintedImage imgCart;
        private global::Tellenex.Xam.Controls.Label lblCart;
        /// <summary>
        /// The Syncfusion badge for the cart group. The operation group has bedgeOps, and the more
        /// group has badgeMore, which is declared before that group's image.
        /// </summary>
        private global::Syncfusion.XForms.BadgeView.SfBadgeView badgeCartItems;
        private global::Xamarin.Forms.StackLayout btnOperation;
        private global::Tellenex.Xam.Controls.TintedImage imgOps;
        private global::Tellenex.Xam.Controls.Label lblOps;
        /// <summary>
        /// Spelled "bedgeOps" both here and in its FindByName string, so the XAML name must match
        /// that spelling.
        /// </summary>
        private global::Syncfusion.XForms.BadgeView.SfBadgeView bedgeOps;
        private global::Xamarin.Forms.StackLayout btnStoreLocations;
        private global::Tellenex.Xam.Controls.TintedImage imgStores;
        private global::Tellenex.Xam.Controls.Label lblStores;
        private global::Xamarin.Forms.StackLayout btnMore;
        private global::Syncfusion.XForms.BadgeView.SfBadgeView badgeMore;
        private global::Tellenex.Xam.Controls.TintedImage imgMore;
        private global::Tellenex.Xam.Controls.Label lblMore;

        /// <summary>
        /// Must run before any of these fields is used; until it runs, every one of them is null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Parses the XAML resource tied to MMHomeV2, builds the visual tree on this page and
            // registers every x:Name in its name scope.
            this.LoadFromXaml(typeof(MMHomeV2));
            // Each lookup casts the found element to the declared type, so the type in the XAML
            // must match the field's type.
            view_mystream = this.FindByName<global::LanneVan.Pages.HomeStream.ContentViews.MyStream>("view_mystream");
            view_cust_categories = this.FindByName<global::LanneVan.Pages.Customer.ContentViews.CustomerView_Home>("view_cust_categories");
            view_cust_products = this.FindByName<global::LanneVan.Pages.Customer.ContentViews.CustomerView_Products>("view_cust_products");
            view_common_more = this.FindByName<global::LanneVan.Pages.Common.ContentViews.CommonView_More>("view_common_more");
            view_admin_manage = this.FindByName<global::LanneVan.Pages.Management.ContentViews.AdminView_Management>("view_admin_manage");
            view_cust_stores = this.FindByName<global::LanneVan.Pages.Customer.ContentViews.CustomerView_Stores>("view_cust_stores");
            imgAvatar = this.FindByName<global::LanneVan.CustomControls.MMAvatar>("imgAvatar");
            btnSettingsButton = this.FindByName<global::Tellenex.Xam.Controls.ToolButton>("btnSettingsButton");
            btnQRCode = this.FindByName<global::Tellenex.Xam.Controls.ToolButton>("btnQRCode");
            btnHome = this.FindByName<global::Xamarin.Forms.StackLayout>("btnHome");
            imgHome = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgHome");
            lblHome = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblHome");
            btnCatView = this.FindByName<global::Xamarin.Forms.StackLayout>("btnCatView");
            imgCatView = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgCatView");
            lblCatView = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblCatView");
            btnProducs = this.FindByName<global::Xamarin.Forms.StackLayout>("btnProducs");
            imgProducts = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgProducts");
            lblProducts = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblProducts");
            btnCart = this.FindByName<global::Xamarin.Forms.StackLayout>("btnCart");
            imgCart = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgCart");
            lblCart = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblCart");
            // Each badge is looked up separately from its button and icon, so a badge can be
            // renamed or removed on its own in the XAML.
            badgeCartItems = this.FindByName<global::Syncfusion.XForms.BadgeView.SfBadgeView>("badgeCartItems");
            btnOperation = this.FindByName<global::Xamarin.Forms.StackLayout>("btnOperation");
            imgOps = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgOps");
            lblOps = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblOps");
            bedgeOps = this.FindByName<global::Syncfusion.XForms.BadgeView.SfBadgeView>("bedgeOps");
            btnStoreLocations = this.FindByName<global::Xamarin.Forms.StackLayout>("btnStoreLocations");
            imgStores = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgStores");
            lblStores = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblStores");
            btnMore = this.FindByName<global::Xamarin.Forms.StackLayout>("btnMore");
            badgeMore = this.FindByName<global::Syncfusion.XForms.BadgeView.SfBadgeView>("badgeMore");
            imgMore = this.FindByName<global::Tellenex.Xam.Controls.TintedImage>("imgMore");
            lblMore = this.FindByName<global::Tellenex.Xam.Controls.Label>("lblMore");
        }
    }
}
