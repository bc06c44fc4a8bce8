#pragma warning disable 1591

namespace LanneVan.Pages {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages\\MMHomeV2.xaml")]
    public partial class MMHomeV2 : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery _1;
            _1 = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
            _1.AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(MMHomeV2)).Assembly.GetName();
            _1.ResourcePath = "Pages/MMHomeV2.xaml";
            _1.Instance = this;
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(_1)) {
                this.__InitComponentRuntime();
                return;
            }
            if (((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _2;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _3;
            global::Xamarin.Forms.RowDefinition _4;
            global::Xamarin.Forms.RowDefinition _5;
            global::Xamarin.Forms.RowDefinition _6;
            global::Xamarin.Forms.RowDefinition _7;
            global::LanneVan.Pages.HomeStream.ContentViews.MyStream view_mystream;
            global::LanneVan.Pages.Customer.ContentViews.CustomerView_Home view_cust_categories;
            global::LanneVan.Pages.Customer.ContentViews.CustomerView_Products view_cust_products;
            global::LanneVan.Pages.Common.ContentViews.CommonView_More view_common_more;
            global::LanneVan.Pages.Management.ContentViews.AdminView_Management view_admin_manage;
            global::LanneVan.Pages.Customer.ContentViews.CustomerView_Stores view_cust_stores;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _9;
            global::Xamarin.Forms.ColumnDefinition _10;
            global::Xamarin.Forms.ColumnDefinition _11;
            global::Xamarin.Forms.ColumnDefinition _12;
            global::Xamarin.Forms.ColumnDefinition _13;
            global::Syncfusion.XForms.AvatarView.AvatarCharacter _14;
            global::Syncfusion.XForms.AvatarView.ContentType _15;
            global::Xamarin.Forms.ImageSource _16;
            global::LanneVan.CustomControls.MMAvatar imgAvatar;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _17;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _18;
            MLExtension _19;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _20;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _21;
            global::Xamarin.Forms.Xaml.BindingExtension _22;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _23;
            global::Tellenex.Xam.Controls.ExtendedSearchBar _24;
            ImageMultiResourceExtension _25;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _26;
            global::Tellenex.Xam.Controls.ToolButton btnSettingsButton;
            ImageMultiResourceExtension _28;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension _29;
            global::Tellenex.Xam.Controls.ToolButton btnQRCode;
            global::Xamarin.Forms.Grid topGrid;
            global::Xamarin.Forms.Frame filterFrame;
            global::Xamarin.Forms.Grid grid;
            global::Xamarin.Forms.ColumnDefinition _31;
            global::Xamarin.Forms.ColumnDefinition _32;
            global::Xamarin.Forms.ColumnDefinition _33;
            global::Xamarin.Forms.ColumnDefinition _34;
            global::Xamarin.Forms.ColumnDefinition _35;
            global::Xamarin.Forms.ColumnDefinition _36;
            ImageMultiResourceExtension _38;
            global::Tellenex.Xam.Controls.TintedImage imgHome;
            MLExtension _39;
            global::Tellenex.Xam.Controls.Label lblHome;
            global::Xamarin.Forms.StackLayout btnHome;
            ImageMultiResourceExtension _40;
            global::Tellenex.Xam.Controls.TintedImage imgCatView;
            MLExtension _41;
            global::Tellenex.Xam.Controls.Label lblCatView;
            global::Xamarin.Forms.StackLayout btnCatView;
            ImageMultiResourceExtension _42;
            global::Tellenex.Xam.Controls.TintedImage imgProducts;
            MLExtension _43;
            global::Tellenex.Xam.Controls.Label lblProducts;
            global::Xamarin.Forms.StackLayout btnProducs;
            global::Xamarin.Forms.RowDefinition _46;
            global::Xamarin.Forms.RowDefinition _47;
            global::Xamarin.Forms.ColumnDefinition _48;
            ImageMultiResourceExtension _44;
            global::Tellenex.Xam.Controls.TintedImage imgCart;
            MLExtension _45;
            global::Tellenex.Xam.Controls.Label lblCart;
            global::Syncfusion.XForms.BadgeView.BadgeSetting _50;
            global::Xamarin.Forms.BoxView _51;
            global::Syncfusion.XForms.BadgeView.SfBadgeView badgeCartItems;
            global::Xamarin.Forms.Grid grid2;
            global::Xamarin.Forms.StackLayout btnCart;
            global::Xamarin.Forms.RowDefinition _58;
            global::Xamarin.Forms.RowDefinition _59;
            global::Xamarin.Forms.ColumnDefinition _60;
            ImageMultiResourceExtension _61;
            global::Tellenex.Xam.Controls.TintedImage imgOps;
            MLExtension _62;
            global::Tellenex.Xam.Controls.Label lblOps;
            global::Syncfusion.XForms.BadgeView.BadgeSetting _63;
            global::Xamarin.Forms.BoxView _64;
            global::Syncfusion.XForms.BadgeView.SfBadgeView bedgeOps;
            global::Xamarin.Forms.Grid grid3;
            global::Xamarin.Forms.StackLayout btnOperation;
            ImageMultiResourceExtension _76;
            global::Tellenex.Xam.Controls.TintedImage imgStores;
            MLExtension _77;
            global::Tellenex.Xam.Controls.Label lblStores;
            global::Xamarin.Forms.StackLayout btnStoreLocations;
            global::Syncfusion.XForms.BadgeView.BadgeSetting _65;
            ImageMultiResourceExtension _78;
            global::Tellenex.Xam.Controls.TintedImage imgMore;
            global::Syncfusion.XForms.BadgeView.SfBadgeView badgeMore;
            MLExtension _79;
            global::Tellenex.Xam.Controls.Label lblMore;
            global::Xamarin.Forms.StackLayout btnMore;
            global::Xamarin.Forms.Grid grid1;
            global::Xamarin.Forms.AbsoluteLayout stack_content;
            global::Xamarin.Forms.Internals.INameScope __namescope;
            __namescope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this);
            if ((__namescope == null)) {
                __namescope = new global::Xamarin.Forms.Internals.NameScope();
            }
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, __namescope);
            __namescope.RegisterName("view_mystream", view_mystream = new global::LanneVan.Pages.HomeStream.ContentViews.MyStream());
            if ((view_mystream.StyleId == null)) {
                view_mystream.StyleId = "view_mystream";
            }
            __namescope.RegisterName("view_cust_categories", view_cust_categories = new global::LanneVan.Pages.Customer.ContentViews.CustomerView_Home());
            if ((view_cust_categories.StyleId == null)) {
                view_cust_categories.StyleId = "view_cust_categories";
            }
            __namescope.RegisterName("view_cust_products", view_cust_products = new global::LanneVan.Pages.Customer.ContentViews.CustomerView_Products());
            if ((view_cust_products.StyleId == null)) {
                view_cust_products.StyleId = "view_cust_products";
            }
            __namescope.RegisterName("view_common_more", view_common_more = new global::LanneVan.Pages.Common.ContentViews.CommonView_More());
            if ((view_common_more.StyleId == null)) {
                view_common_more.StyleId = "view_common_more";
            }
            __namescope.RegisterName("view_admin_manage", view_admin_manage = new global::LanneVan.Pages.Management.ContentViews.AdminView_Management());
            if ((view_admin_manage.StyleId == null)) {
                view_admin_manage.StyleId = "view_admin_manage";
            }
            __namescope.RegisterName("view_cust_stores", view_cust_stores = new global::LanneVan.Pages.Customer.ContentViews.CustomerView_Stores());
            if ((view_cust_stores.StyleId == null)) {
                view_cust_stores.StyleId = "view_cust_stores";
            }
            __namescope.RegisterName("imgAvatar", imgAvatar = new global::LanneVan.CustomControls.MMAvatar());
            if ((imgAvatar.StyleId == null)) {
                imgAvatar.StyleId = "imgAvatar";
            }
            __namescope.RegisterName("btnSettingsButton", btnSettingsButton = new global::Tellenex.Xam.Controls.ToolButton());
            if ((btnSettingsButton.StyleId == null)) {
                btnSettingsButton.StyleId = "btnSettingsButton";
            }
            __namescope.RegisterName("btnQRCode", btnQRCode = new global::Tellenex.Xam.Controls.ToolButton());
            if ((btnQRCode.StyleId == null)) {
                btnQRCode.StyleId = "btnQRCode";
            }
            __namescope.RegisterName("btnHome", btnHome = new global::Xamarin.Forms.StackLayout());
            if ((btnHome.StyleId == null)) {
                btnHome.StyleId = "btnHome";
            }
            __namescope.RegisterName("imgHome", imgHome = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgHome.StyleId == null)) {
                imgHome.StyleId = "imgHome";
            }
            __namescope.RegisterName("lblHome", lblHome = new global::Tellenex.Xam.Controls.Label());
            if ((lblHome.StyleId == null)) {
                lblHome.StyleId = "lblHome";
            }
            __namescope.RegisterName("btnCatView", btnCatView = new global::Xamarin.Forms.StackLayout());
            if ((btnCatView.StyleId == null)) {
                btnCatView.StyleId = "btnCatView";
            }
            __namescope.RegisterName("imgCatView", imgCatView = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgCatView.StyleId == null)) {
                imgCatView.StyleId = "imgCatView";
            }
            __namescope.RegisterName("lblCatView", lblCatView = new global::Tellenex.Xam.Controls.Label());
            if ((lblCatView.StyleId == null)) {
                lblCatView.StyleId = "lblCatView";
            }
            __namescope.RegisterName("btnProducs", btnProducs = new global::Xamarin.Forms.StackLayout());
            if ((btnProducs.StyleId == null)) {
                btnProducs.StyleId = "btnProducs";
            }
            __namescope.RegisterName("imgProducts", imgProducts = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgProducts.StyleId == null)) {
                imgProducts.StyleId = "imgProducts";
            }
            __namescope.RegisterName("lblProducts", lblProducts = new global::Tellenex.Xam.Controls.Label());
            if ((lblProducts.StyleId == null)) {
                lblProducts.StyleId = "lblProducts";
            }
            __namescope.RegisterName("btnCart", btnCart = new global::Xamarin.Forms.StackLayout());
            if ((btnCart.StyleId == null)) {
                btnCart.StyleId = "btnCart";
            }
            __namescope.RegisterName("imgCart", imgCart = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgCart.StyleId == null)) {
                imgCart.StyleId = "imgCart";
            }
            __namescope.RegisterName("lblCart", lblCart = new global::Tellenex.Xam.Controls.Label());
            if ((lblCart.StyleId == null)) {
                lblCart.StyleId = "lblCart";
            }
            __namescope.RegisterName("badgeCartItems", badgeCartItems = new global::Syncfusion.XForms.BadgeView.SfBadgeView());
            if ((badgeCartItems.StyleId == null)) {
                badgeCartItems.StyleId = "badgeCartItems";
            }
            __namescope.RegisterName("btnOperation", btnOperation = new global::Xamarin.Forms.StackLayout());
            if ((btnOperation.StyleId == null)) {
                btnOperation.StyleId = "btnOperation";
            }
            __namescope.RegisterName("imgOps", imgOps = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgOps.StyleId == null)) {
                imgOps.StyleId = "imgOps";
            }
            __namescope.RegisterName("lblOps", lblOps = new global::Tellenex.Xam.Controls.Label());
            if ((lblOps.StyleId == null)) {
                lblOps.StyleId = "lblOps";
            }
            __namescope.RegisterName("bedgeOps", bedgeOps = new global::Syncfusion.XForms.BadgeView.SfBadgeView());
            if ((bedgeOps.StyleId == null)) {
                bedgeOps.StyleId = "bedgeOps";
            }
            __namescope.RegisterName("btnStoreLocations", btnStoreLocations = new global::Xamarin.Forms.StackLayout());
            if ((btnStoreLocations.StyleId == null)) {
                btnStoreLocations.StyleId = "btnStoreLocations";
            }
            __namescope.RegisterName("imgStores", imgStores = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgStores.StyleId == null)) {
                imgStores.StyleId = "imgStores";
            }
            __namescope.RegisterName("lblStores", lblStores = new global::Tellenex.Xam.Controls.Label());
            if ((lblStores.StyleId == null)) {
                lblStores.StyleId = "lblStores";
            }
            __namescope.RegisterName("btnMore", btnMore = new global::Xamarin.Forms.StackLayout());
            if ((btnMore.StyleId == null)) {
                btnMore.StyleId = "btnMore";
            }
            __namescope.RegisterName("badgeMore", badgeMore = new global::Syncfusion.XForms.BadgeView.SfBadgeView());
            if ((badgeMore.StyleId == null)) {
                badgeMore.StyleId = "badgeMore";
            }
            __namescope.RegisterName("imgMore", imgMore = new global::Tellenex.Xam.Controls.TintedImage());
            if ((imgMore.StyleId == null)) {
                imgMore.StyleId = "imgMore";
            }
            __namescope.RegisterName("lblMore", lblMore = new global::Tellenex.Xam.Controls.Label());
            if ((lblMore.StyleId == null)) {
                lblMore.StyleId = "lblMore";
            }
            this.view_mystream = view_mystream;
            this.view_cust_categories = view_cust_categories;
            this.view_cust_products = view_cust_products;
            this.view_common_more = view_common_more;
            this.view_admin_manage = view_admin_manage;
            this.view_cust_stores = view_cust_stores;
            this.imgAvatar = imgAvatar;
            this.btnSettingsButton = btnSettingsButton;
            this.btnQRCode = btnQRCode;
            this.btnHome = btnHome;
            this.imgHome = imgHome;
            this.lblHome = lblHome;
            this.btnCatView = btnCatView;
            this.imgCatView = imgCatView;
            this.lblCatView = lblCatView;
            this.btnProducs = btnProducs;
            this.imgProducts = imgProducts;
            this.lblProducts = lblProducts;
            this.btnCart = btnCart;
            this.imgCart = imgCart;
            this.lblCart = lblCart;
            this.badgeCartItems = badgeCartItems;
            this.btnOperation = btnOperation;
            this.imgOps = imgOps;
            this.lblOps = lblOps;
            this.bedgeOps = bedgeOps;
            this.btnStoreLocations = btnStoreLocations;
            this.imgStores = imgStores;
            this.lblStores = lblStores;
            this.btnMore = btnMore;
            this.badgeMore = badgeMore;
            this.imgMore = imgMore;
            this.lblMore = lblMore;
            this.SetValue(global::Xamarin.Forms.Page.TitleProperty, "LanneVan");
            _2 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _2.Key = "FooterMenuBackgroundColor";
            this.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, _2.Key);
            this.SetValue(global::Xamarin.Forms.NavigationPage.HasBackButtonProperty, false);
            this.SetValue(global::Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);
            stack_content = new global::Xamarin.Forms.AbsoluteLayout();
            grid = new global::Xamarin.Forms.Grid();
            grid.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0D, 0D, 1D, 1D));
            grid.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            _3 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _3.Key = "PageBackgroundColor";
            grid.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, _3.Key);
            grid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0D);
            _4 = new global::Xamarin.Forms.RowDefinition();
            _4.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("60"));
            grid.RowDefinitions.Add(_4);
            _5 = new global::Xamarin.Forms.RowDefinition();
            _5.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            grid.RowDefinitions.Add(_5);
            _6 = new global::Xamarin.Forms.RowDefinition();
            _6.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("1"));
            grid.RowDefinitions.Add(_6);
            _7 = new global::Xamarin.Forms.RowDefinition();
            _7.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("60"));
            grid.RowDefinitions.Add(_7);
            view_mystream.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_mystream.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("false"));
            grid.Children.Add(view_mystream);
            view_cust_categories.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_cust_categories.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            grid.Children.Add(view_cust_categories);
            view_cust_products.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_cust_products.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            grid.Children.Add(view_cust_products);
            view_common_more.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_common_more.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("true"));
            grid.Children.Add(view_common_more);
            view_admin_manage.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_admin_manage.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            grid.Children.Add(view_admin_manage);
            view_cust_stores.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            view_cust_stores.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            grid.Children.Add(view_cust_stores);
            filterFrame = new global::Xamarin.Forms.Frame();
            filterFrame.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            filterFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            _9 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _9.Key = "TopSearchBarBackgroundColor";
            filterFrame.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, _9.Key);
            filterFrame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, false);
            topGrid = new global::Xamarin.Forms.Grid();
            topGrid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10D));
            _10 = new global::Xamarin.Forms.ColumnDefinition();
            _10.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50"));
            topGrid.ColumnDefinitions.Add(_10);
            _11 = new global::Xamarin.Forms.ColumnDefinition();
            _11.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            topGrid.ColumnDefinitions.Add(_11);
            _12 = new global::Xamarin.Forms.ColumnDefinition();
            _12.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
            topGrid.ColumnDefinitions.Add(_12);
            _13 = new global::Xamarin.Forms.ColumnDefinition();
            _13.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
            topGrid.ColumnDefinitions.Add(_13);
            imgAvatar.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            _14 = Statics.GetAvatar;
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.AvatarCharacterProperty, _14);
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.BackgroundColorProperty, global::Xamarin.Forms.Color.FromRgba(207, 216, 220, 255));
            imgAvatar.SetValue(global::Syncfusion.XForms.Border.SfBorder.BorderColorProperty, global::Xamarin.Forms.Color.FromRgba(96, 125, 139, 255));
            imgAvatar.SetValue(global::Syncfusion.XForms.Border.SfBorder.BorderWidthProperty, 1D);
            imgAvatar.Clicked += new global::System.EventHandler(this.imgAvatar_Clicked);
            _15 = Statics.GetAvatarType;
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.ContentTypeProperty, _15);
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.CornerRadiusProperty, new global::Xamarin.Forms.Thickness(50D));
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.HeightRequestProperty, 40D);
            imgAvatar.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _16 = Statics.GetCustomAvatarImage;
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.ImageSourceProperty, _16);
            imgAvatar.SetValue(global::LanneVan.CustomControls.MMAvatar.ReceiveUpdatesProperty, true);
            imgAvatar.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            imgAvatar.SetValue(global::Syncfusion.XForms.AvatarView.SfAvatarView.WidthRequestProperty, 40D);
            topGrid.Children.Add(imgAvatar);
            _17 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _17.Key = "SearchFrameSearchBarTextColor";
            _18 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _18.Key = "SearchFrameSearchBarFocusBorderColor";
            _19 = new MLExtension();
            _19.Text = "Search";
            _20 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _20.Key = "SearchFrameSearchBarTextColor";
            _21 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _21.Key = "TopSearchBarSearchBackgroundColor";
            _22 = new global::Xamarin.Forms.Xaml.BindingExtension();
            _22.Path = "SearchCommand";
            _23 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _23.Key = "SearchFrameSearchBarTextColor";
            _24 = new global::Tellenex.Xam.Controls.ExtendedSearchBar();
            _24.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            _24.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            _24.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            _24.SetDynamicResource(global::Xamarin.Forms.SearchBar.CancelButtonColorProperty, _17.Key);
            _24.SetValue(global::Tellenex.Xam.Controls.ExtendedSearchBar.CornerRadiusProperty, 100);
            _24.SetValue(global::Tellenex.Xam.Controls.ExtendedSearchBar.EnableCustomStyleProperty, true);
            _24.SetDynamicResource(global::Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, _18.Key);
            _24.Focused += new global::System.EventHandler<global::Xamarin.Forms.FocusEventArgs>(this.ExtendedSearchBar_Focused);
            _24.SetValue(global::Xamarin.Forms.SearchBar.FontFamilyProperty, "Regular");
            _24.SetValue(global::Xamarin.Forms.SearchBar.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("16"));
            _24.SetValue(global::Xamarin.Forms.SearchBar.PlaceholderProperty, _19.ProvideValue(null));
            _24.SetDynamicResource(global::Xamarin.Forms.SearchBar.PlaceholderColorProperty, _20.Key);
            _24.SetDynamicResource(global::Tellenex.Xam.Controls.ExtendedSearchBar.RoundBackgroundColorProperty, _21.Key);
            _24.SetBinding(global::Xamarin.Forms.SearchBar.SearchCommandProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_22).ProvideValue(null));
            _24.SetValue(global::Tellenex.Xam.Controls.ExtendedSearchBar.StrokeColorProperty, global::Xamarin.Forms.Color.Transparent);
            _24.SetDynamicResource(global::Xamarin.Forms.SearchBar.TextColorProperty, _23.Key);
            topGrid.Children.Add(_24);
            btnSettingsButton.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
            btnSettingsButton.Clicked += new global::System.EventHandler(this.btnSettingsButton_Clicked);
            btnSettingsButton.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            btnSettingsButton.SetValue(global::Tellenex.Xam.Controls.ToolButton.IconProperty, global::Tellenex.Xam.Controls.Enums.ToolIcon.howler);
            btnSettingsButton.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("false"));
            _25 = new ImageMultiResourceExtension();
            _25.Source = "LanneVan.Resources.Images.ios.settings_128px";
            btnSettingsButton.SetValue(global::Tellenex.Xam.Controls.ToolButton.SourceProperty, _25.ProvideValue(null));
            _26 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _26.Key = "OptionButtonTintColor";
            btnSettingsButton.SetDynamicResource(global::Tellenex.Xam.Controls.ToolButton.TintColorProperty, _26.Key);
            btnSettingsButton.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            topGrid.Children.Add(btnSettingsButton);
            btnQRCode.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
            btnQRCode.Clicked += new global::System.EventHandler(this.btnQRCode_Clicked);
            btnQRCode.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            _28 = new ImageMultiResourceExtension();
            _28.Source = "LanneVan.Resources.Images.color.qr_code_128px";
            btnQRCode.SetValue(global::Tellenex.Xam.Controls.ToolButton.SourceProperty, _28.ProvideValue(null));
            _29 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            _29.Key = "OptionButtonTintColor";
            btnQRCode.SetDynamicResource(global::Tellenex.Xam.Controls.ToolButton.TintColorProperty, _29.Key);
            btnQRCode.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            topGrid.Children.Add(btnQRCode);
            filterFrame.Content = topGrid;
            grid.Children.Add(filterFrame);
            stack_content.Children.Add(grid);
            grid1 = new global::Xamarin.Forms.Grid();
            grid1.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5D, 0D, 5D, 0D));
            grid1.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0.5D, 1D, 1D, 0.1D));
            grid1.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            grid1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 60D);
            _31 = new global::Xamarin.Forms.ColumnDefinition();
            _31.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_31);
            _32 = new global::Xamarin.Forms.ColumnDefinition();
            _32.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_32);
            _33 = new global::Xamarin.Forms.ColumnDefinition();
            _33.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_33);
            _34 = new global::Xamarin.Forms.ColumnDefinition();
            _34.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_34);
            _35 = new global::Xamarin.Forms.ColumnDefinition();
            _35.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_35);
            _36 = new global::Xamarin.Forms.ColumnDefinition();
            _36.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.2*"));
            grid1.ColumnDefinitions.Add(_36);
            btnHome.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            btnHome.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnHome.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            imgHome.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgHome.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgHome.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _38 = new ImageMultiResourceExtension();
            _38.Source = "LanneVan.Resources.Images.ios.home_128px";
            imgHome.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _38.ProvideValue(null));
            imgHome.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            btnHome.Children.Add(imgHome);
            _39 = new MLExtension();
            _39.Text = "Home";
            lblHome.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblHome.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblHome.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblHome.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblHome.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblHome.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblHome.SetValue(global::Xamarin.Forms.Label.TextProperty, _39.ProvideValue(null));
            btnHome.Children.Add(lblHome);
            grid1.Children.Add(btnHome);
            btnCatView.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            btnCatView.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnCatView.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            imgCatView.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgCatView.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgCatView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _40 = new ImageMultiResourceExtension();
            _40.Source = "LanneVan.Resources.Images.ios.categorize_128px";
            imgCatView.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _40.ProvideValue(null));
            imgCatView.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            btnCatView.Children.Add(imgCatView);
            _41 = new MLExtension();
            _41.Text = "Categories";
            lblCatView.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblCatView.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblCatView.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblCatView.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblCatView.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblCatView.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblCatView.SetValue(global::Xamarin.Forms.Label.TextProperty, _41.ProvideValue(null));
            btnCatView.Children.Add(lblCatView);
            grid1.Children.Add(btnCatView);
            btnProducs.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            btnProducs.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnProducs.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            imgProducts.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgProducts.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgProducts.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _42 = new ImageMultiResourceExtension();
            _42.Source = "LanneVan.Resources.Images.ios.mobile_128px";
            imgProducts.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _42.ProvideValue(null));
            imgProducts.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            btnProducs.Children.Add(imgProducts);
            _43 = new MLExtension();
            _43.Text = "Products";
            lblProducts.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblProducts.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblProducts.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblProducts.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblProducts.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblProducts.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblProducts.SetValue(global::Xamarin.Forms.Label.TextProperty, _43.ProvideValue(null));
            btnProducs.Children.Add(lblProducts);
            grid1.Children.Add(btnProducs);
            btnCart.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
            btnCart.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnCart.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            grid2 = new global::Xamarin.Forms.Grid();
            grid2.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            _46 = new global::Xamarin.Forms.RowDefinition();
            _46.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
            grid2.RowDefinitions.Add(_46);
            _47 = new global::Xamarin.Forms.RowDefinition();
            grid2.RowDefinitions.Add(_47);
            _48 = new global::Xamarin.Forms.ColumnDefinition();
            _48.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            grid2.ColumnDefinitions.Add(_48);
            imgCart.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            imgCart.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgCart.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgCart.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _44 = new ImageMultiResourceExtension();
            _44.Source = "LanneVan.Resources.Images.ios.shopping_cart_128px_empty";
            imgCart.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _44.ProvideValue(null));
            imgCart.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            grid2.Children.Add(imgCart);
            _45 = new MLExtension();
            _45.Text = "Cart";
            lblCart.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            lblCart.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblCart.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblCart.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblCart.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblCart.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblCart.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblCart.SetValue(global::Xamarin.Forms.Label.TextProperty, _45.ProvideValue(null));
            grid2.Children.Add(lblCart);
            badgeCartItems.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            badgeCartItems.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            badgeCartItems.SetValue(global::Syncfusion.XForms.BadgeView.SfBadgeView.BadgeTextProperty, "0");
            badgeCartItems.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            _50 = new global::Syncfusion.XForms.BadgeView.BadgeSetting();
            _50.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeIconProperty, global::Syncfusion.XForms.BadgeView.BadgeIcon.None);
            _50.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgePositionProperty, global::Syncfusion.XForms.BadgeView.BadgePosition.TopRight);
            _50.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeTypeProperty, global::Syncfusion.XForms.BadgeView.BadgeType.None);
            _50.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.OffsetProperty, new global::Xamarin.Forms.PointTypeConverter().ConvertFromInvariantString("-8,-2"));
            badgeCartItems.SetValue(global::Syncfusion.XForms.BadgeView.SfBadgeView.BadgeSettingsProperty, _50);
            _51 = new global::Xamarin.Forms.BoxView();
            _51.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 100D);
            _51.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _51.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _51.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 100D);
            badgeCartItems.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, _51);
            grid2.Children.Add(badgeCartItems);
            btnCart.Children.Add(grid2);
            grid1.Children.Add(btnCart);
            btnOperation.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 4);
            btnOperation.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnOperation.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("false"));
            btnOperation.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            grid3 = new global::Xamarin.Forms.Grid();
            grid3.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            grid3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _58 = new global::Xamarin.Forms.RowDefinition();
            _58.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
            grid3.RowDefinitions.Add(_58);
            _59 = new global::Xamarin.Forms.RowDefinition();
            grid3.RowDefinitions.Add(_59);
            _60 = new global::Xamarin.Forms.ColumnDefinition();
            _60.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            grid3.ColumnDefinitions.Add(_60);
            imgOps.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            imgOps.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgOps.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgOps.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _61 = new ImageMultiResourceExtension();
            _61.Source = "LanneVan.Resources.Images.ios.workflow_128px";
            imgOps.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _61.ProvideValue(null));
            imgOps.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            grid3.Children.Add(imgOps);
            _62 = new MLExtension();
            _62.Text = "Admin";
            lblOps.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            lblOps.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblOps.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblOps.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblOps.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblOps.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblOps.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblOps.SetValue(global::Xamarin.Forms.Label.TextProperty, _62.ProvideValue(null));
            grid3.Children.Add(lblOps);
            bedgeOps.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            bedgeOps.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            bedgeOps.SetValue(global::Syncfusion.XForms.BadgeView.SfBadgeView.BadgeTextProperty, "0");
            bedgeOps.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            bedgeOps.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            bedgeOps.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _63 = new global::Syncfusion.XForms.BadgeView.BadgeSetting();
            _63.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeIconProperty, global::Syncfusion.XForms.BadgeView.BadgeIcon.None);
            _63.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgePositionProperty, global::Syncfusion.XForms.BadgeView.BadgePosition.TopRight);
            _63.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeTypeProperty, global::Syncfusion.XForms.BadgeView.BadgeType.None);
            _63.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.OffsetProperty, new global::Xamarin.Forms.PointTypeConverter().ConvertFromInvariantString("-8,-2"));
            bedgeOps.SetValue(global::Syncfusion.XForms.BadgeView.SfBadgeView.BadgeSettingsProperty, _63);
            _64 = new global::Xamarin.Forms.BoxView();
            _64.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 100D);
            _64.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _64.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _64.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 100D);
            bedgeOps.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, _64);
            grid3.Children.Add(bedgeOps);
            btnOperation.Children.Add(grid3);
            grid1.Children.Add(btnOperation);
            btnStoreLocations.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 4);
            btnStoreLocations.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnStoreLocations.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            imgStores.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgStores.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgStores.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _76 = new ImageMultiResourceExtension();
            _76.Source = "LanneVan.Resources.Images.ios.online_store_128px";
            imgStores.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _76.ProvideValue(null));
            imgStores.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            btnStoreLocations.Children.Add(imgStores);
            _77 = new MLExtension();
            _77.Text = "Stores";
            lblStores.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblStores.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblStores.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblStores.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblStores.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblStores.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblStores.SetValue(global::Xamarin.Forms.Label.TextProperty, _77.ProvideValue(null));
            btnStoreLocations.Children.Add(lblStores);
            grid1.Children.Add(btnStoreLocations);
            btnMore.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 5);
            btnMore.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D));
            btnMore.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            badgeMore.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            badgeMore.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            badgeMore.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 60D);
            _65 = new global::Syncfusion.XForms.BadgeView.BadgeSetting();
            _65.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeIconProperty, global::Syncfusion.XForms.BadgeView.BadgeIcon.Dot);
            _65.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgePositionProperty, global::Syncfusion.XForms.BadgeView.BadgePosition.TopRight);
            _65.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.BadgeTypeProperty, global::Syncfusion.XForms.BadgeView.BadgeType.None);
            _65.SetValue(global::Syncfusion.XForms.BadgeView.BadgeSetting.OffsetProperty, new global::Xamarin.Forms.PointTypeConverter().ConvertFromInvariantString("-2,10"));
            badgeMore.SetValue(global::Syncfusion.XForms.BadgeView.SfBadgeView.BadgeSettingsProperty, _65);
            imgMore.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            imgMore.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30D);
            imgMore.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            _78 = new ImageMultiResourceExtension();
            _78.Source = "LanneVan.Resources.Images.ios.more_128px";
            imgMore.SetValue(global::Tellenex.Xam.Controls.TintedImage.SourceProperty, _78.ProvideValue(null));
            imgMore.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 30D);
            badgeMore.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, imgMore);
            btnMore.Children.Add(badgeMore);
            _79 = new MLExtension();
            _79.Text = "More";
            lblMore.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D, -5D, 0D, 0D));
            lblMore.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.WidthOnly;
            lblMore.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Regular");
            lblMore.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("10"));
            lblMore.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblMore.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            lblMore.SetValue(global::Xamarin.Forms.Label.TextProperty, _79.ProvideValue(null));
            btnMore.Children.Add(lblMore);
            grid1.Children.Add(btnMore);
            stack_content.Children.Add(grid1);
            this.Content = stack_content;
        }
    }
}
