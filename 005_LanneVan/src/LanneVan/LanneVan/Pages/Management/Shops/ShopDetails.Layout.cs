/*
 * Builds the shop details page in code as a four-tab view whose labels, chip group and employee
 * list bind to properties of the page's binding context, while several labels start empty and
 * several panels start hidden. Toolbar and button taps go to handlers of the partial class.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;

using Tellenex.Xam.Controls.Enums;

using LanneVan.Converters;

using Xamarin.Forms;

namespace LanneVan.Pages.Management.Shops
{
    public partial class ShopDetails : ContentPage
    {
        #region Controls

        private ToolbarItem btnToolbarItem;
        private SfTabView tvAccountDetails;
        private Tellenex.Xam.Controls.Label lblSupplierName;
        /// <summary>
        /// Shares row 0 with the name label but is end-aligned, so both texts sit on one line.
        /// </summary>
        private Tellenex.Xam.Controls.Label lblSupplierDebit;
        private Tellenex.Xam.Controls.Label lblSupplierTitle;
        private Tellenex.Xam.Controls.Label lblSupplierLevel;
        private Tellenex.Xam.Controls.Label lblSupplierAddress;
        private Tellenex.Xam.Controls.Label lblSupplierProvince;
        private Tellenex.Xam.Controls.Label lblSupplierBazaar;
        private Tellenex.Xam.Controls.Label lblSupplierPhone;
        private Tellenex.Xam.Controls.Label lblSupplierEmail;
        private Tellenex.Xam.Controls.Label lblSupplierWeChat;
        private Frame pnlCanAdd;
        private Frame pnlGroups;
        private SfChipGroup chipGroup;
        private Frame pnlInvite;
        private Tellenex.Xam.Controls.Label lblInviteText1;
        private Tellenex.Xam.Controls.Label lblInviteText2;
        private Forms9Patch.StateButton btnInviteToMM;
        private Tellenex.Xam.Controls.Label lblNoEmployees;
        /// <summary>
        /// Starts hidden while the empty-list label above it is shown, and its items bind to
        /// "Items".
        /// </summary>
        private SfListView lstEmployees;
        private Tellenex.Xam.Controls.Label lblNoProducts;
        private Tellenex.Xam.Controls.Label lblNoWeChatPhoto;
        private Tellenex.Xam.Controls.Image wechatImage;
        private Forms9Patch.StateButton btnPickImage;
        private Forms9Patch.StateButton btnCaptureImage;

        #endregion

        #region Layout

        /// <summary>
        /// Creates every control field, so those fields stay null until it runs.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("hideifnullconverter", new HideIfBindingNullConverter());

            Title = "Store Details";

            btnToolbarItem = new ToolbarItem();
            btnToolbarItem.Clicked += btnToolbarMenuClicked;
            btnToolbarItem.Order = ToolbarItemOrder.Primary;
            btnToolbarItem.Priority = 1;
            btnToolbarItem.Text = "Options";
            ToolbarItems.Add(btnToolbarItem);

            tvAccountDetails = new SfTabView();
            tvAccountDetails.DisplayMode = TabDisplayMode.Text;
            tvAccountDetails.VisibleHeaderCount = 4;

            // Details tab

            Grid detailsGrid = new Grid { Padding = new Thickness(5) };
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Frame supplierFrame = new Frame { CornerRadius = 5, HasShadow = false };

            Grid supplierGrid = new Grid();
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            for (int row = 0; row < 9; row++)
            {
                supplierGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            lblSupplierName = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "SemiBold",
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblSupplierName.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            Grid.SetRow(lblSupplierName, 0);
            Grid.SetColumnSpan(lblSupplierName, 2);
            supplierGrid.Children.Add(lblSupplierName);

            lblSupplierDebit = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "SemiBold",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = ""
            };
            Grid.SetRow(lblSupplierDebit, 0);
            Grid.SetColumnSpan(lblSupplierDebit, 2);
            supplierGrid.Children.Add(lblSupplierDebit);

            lblSupplierTitle = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblSupplierTitle.SetBinding(Xamarin.Forms.Label.TextProperty, "Title");
            Grid.SetRow(lblSupplierTitle, 1);
            Grid.SetColumnSpan(lblSupplierTitle, 2);
            supplierGrid.Children.Add(lblSupplierTitle);

            lblSupplierLevel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = ""
            };
            Grid.SetRow(lblSupplierLevel, 1);
            Grid.SetColumnSpan(lblSupplierLevel, 2);
            supplierGrid.Children.Add(lblSupplierLevel);

            BoxView addressBackground = new BoxView
            {
                Margin = new Thickness(-10, 0, -10, 0),
                Color = Color.FromHex("#F5F5F5")
            };
            Grid.SetRow(addressBackground, 3);
            Grid.SetColumn(addressBackground, 0);
            Grid.SetColumnSpan(addressBackground, 2);
            supplierGrid.Children.Add(addressBackground);

            Tellenex.Xam.Controls.Label lblAddressCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "Address",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblAddressCaption, 3);
            Grid.SetColumn(lblAddressCaption, 0);
            supplierGrid.Children.Add(lblAddressCaption);

            lblSupplierAddress = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierAddress, 3);
            Grid.SetColumn(lblSupplierAddress, 1);
            supplierGrid.Children.Add(lblSupplierAddress);

            Tellenex.Xam.Controls.Label lblProvinceCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "Province",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblProvinceCaption, 4);
            Grid.SetColumn(lblProvinceCaption, 0);
            supplierGrid.Children.Add(lblProvinceCaption);

            lblSupplierProvince = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierProvince, 4);
            Grid.SetColumn(lblSupplierProvince, 1);
            supplierGrid.Children.Add(lblSupplierProvince);

            BoxView bazaarBackground = new BoxView
            {
                Margin = new Thickness(-10, 0, -10, 0),
                Color = Color.FromHex("#F5F5F5")
            };
            Grid.SetRow(bazaarBackground, 5);
            Grid.SetColumn(bazaarBackground, 0);
            Grid.SetColumnSpan(bazaarBackground, 2);
            supplierGrid.Children.Add(bazaarBackground);

            Tellenex.Xam.Controls.Label lblBazaarCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "Bazaar",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblBazaarCaption, 5);
            Grid.SetColumn(lblBazaarCaption, 0);
            supplierGrid.Children.Add(lblBazaarCaption);

            lblSupplierBazaar = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierBazaar, 5);
            Grid.SetColumn(lblSupplierBazaar, 1);
            supplierGrid.Children.Add(lblSupplierBazaar);

            Tellenex.Xam.Controls.Label lblPhoneCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "Phone",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblPhoneCaption, 6);
            Grid.SetColumn(lblPhoneCaption, 0);
            supplierGrid.Children.Add(lblPhoneCaption);

            lblSupplierPhone = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierPhone, 6);
            Grid.SetColumn(lblSupplierPhone, 1);
            supplierGrid.Children.Add(lblSupplierPhone);

            BoxView emailBackground = new BoxView
            {
                Margin = new Thickness(-10, 0, -10, 0),
                Color = Color.FromHex("#F5F5F5")
            };
            Grid.SetRow(emailBackground, 7);
            Grid.SetColumn(emailBackground, 0);
            Grid.SetColumnSpan(emailBackground, 2);
            supplierGrid.Children.Add(emailBackground);

            Tellenex.Xam.Controls.Label lblEmailCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "Email",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmailCaption, 7);
            Grid.SetColumn(lblEmailCaption, 0);
            supplierGrid.Children.Add(lblEmailCaption);

            lblSupplierEmail = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierEmail, 7);
            Grid.SetColumn(lblSupplierEmail, 1);
            supplierGrid.Children.Add(lblSupplierEmail);

            Tellenex.Xam.Controls.Label lblWeChatCaption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = "WeChat",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblWeChatCaption, 8);
            Grid.SetColumn(lblWeChatCaption, 0);
            supplierGrid.Children.Add(lblWeChatCaption);

            lblSupplierWeChat = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 18,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblSupplierWeChat, 8);
            Grid.SetColumn(lblSupplierWeChat, 1);
            supplierGrid.Children.Add(lblSupplierWeChat);

            supplierFrame.Content = supplierGrid;
            detailsGrid.Children.Add(supplierFrame);

            pnlCanAdd = new Frame
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#8BC34A"),
                CornerRadius = 5,
                HasShadow = false
            };
            pnlCanAdd.SetBinding(VisualElement.IsVisibleProperty, "CanAddProducts");
            Grid.SetRow(pnlCanAdd, 1);
            pnlCanAdd.Content = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This shop can add his own products!"
            };
            detailsGrid.Children.Add(pnlCanAdd);

            pnlGroups = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false
            };
            Grid.SetRow(pnlGroups, 2);

            StackLayout groupsLayout = new StackLayout();
            groupsLayout.Children.Add(new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This shop added to this groups;"
            });

            chipGroup = new SfChipGroup
            {
                ChipBackgroundColor = Color.FromHex("#1E88E5"),
                ChipPadding = new Thickness(1),
                ChipTextColor = Color.FromHex("#FAFAFA"),
                ChipTextSize = 14,
                DisplayMemberPath = "Name",
                Type = SfChipsType.Action
            };
            chipGroup.SetBinding(SfChipGroup.ItemsSourceProperty, "AccountGroups");
            groupsLayout.Children.Add(chipGroup);

            pnlGroups.Content = groupsLayout;
            detailsGrid.Children.Add(pnlGroups);

            pnlInvite = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false
            };
            Grid.SetRow(pnlInvite, 3);

            StackLayout inviteLayout = new StackLayout();

            lblInviteText1 = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This shop does not have LanneVan account! "
            };
            inviteLayout.Children.Add(lblInviteText1);

            lblInviteText2 = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Shop invited but not joined yet!\nInvitation Code is : %s"
            };
            inviteLayout.Children.Add(lblInviteText2);

            btnInviteToMM = new Forms9Patch.StateButton
            {
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 18,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Invite to LanneVan",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.AspectFill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(ShopDetails).Assembly),
                        TintColor = Color.FromHex("#43A047")
                    }
                },
                DisabledState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 18,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Invite to LanneVan",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.AspectFill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(ShopDetails).Assembly),
                        TintColor = Color.FromHex("#607D8B")
                    }
                }
            };
            btnInviteToMM.Clicked += btnInviteToMM_Clicked;
            inviteLayout.Children.Add(btnInviteToMM);

            pnlInvite.Content = inviteLayout;
            detailsGrid.Children.Add(pnlInvite);

            ScrollView detailsScroll = new ScrollView { Content = detailsGrid };

            tvAccountDetails.Items.Add(new SfTabItem
            {
                Title = "Details",
                TitleFontSize = 16,
                Content = detailsScroll
            });

            // Employees tab

            StackLayout employeesLayout = new StackLayout();

            lblNoEmployees = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(10),
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "There is no employees added to this reseller.",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            employeesLayout.Children.Add(lblNoEmployees);

            lstEmployees = new SfListView
            {
                IsVisible = false,
                ItemSize = 75,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lstEmployees.SetBinding(SfListView.ItemsSourceProperty, "Items");

            EmployeeItemTemplate employeeItemTemplate = new EmployeeItemTemplate();
            employeeItemTemplate.root = this;
            lstEmployees.ItemTemplate = new DataTemplate(employeeItemTemplate.LoadDataTemplate);
            employeesLayout.Children.Add(lstEmployees);

            tvAccountDetails.Items.Add(new SfTabItem
            {
                Title = "Employees",
                TitleFontSize = 16,
                Content = employeesLayout
            });

            // Orders tab

            StackLayout ordersLayout = new StackLayout();

            lblNoProducts = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(10),
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Coming Up..",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ordersLayout.Children.Add(lblNoProducts);

            tvAccountDetails.Items.Add(new SfTabItem
            {
                Title = "Orders",
                TitleFontSize = 16,
                Content = ordersLayout
            });

            // Business card tab

            Grid businessCardGrid = new Grid();
            businessCardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            businessCardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            businessCardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            businessCardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            lblNoWeChatPhoto = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Business Card Image Not Found",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRowSpan(lblNoWeChatPhoto, 2);
            Grid.SetColumnSpan(lblNoWeChatPhoto, 2);
            businessCardGrid.Children.Add(lblNoWeChatPhoto);

            wechatImage = new Tellenex.Xam.Controls.Image
            {
                Margin = new Thickness(10),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetColumnSpan(wechatImage, 2);
            businessCardGrid.Children.Add(wechatImage);

            btnPickImage = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = true,
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 16,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Pick from Gallery",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.AspectFill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(ShopDetails).Assembly),
                        TintColor = Color.FromHex("#0277BD")
                    }
                }
            };
            btnPickImage.Clicked += btnPickFromGallery_Clicked;
            Grid.SetRow(btnPickImage, 1);
            Grid.SetColumn(btnPickImage, 0);
            businessCardGrid.Children.Add(btnPickImage);

            btnCaptureImage = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = true,
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = new Forms9Patch.ButtonState
                {
                    FontFamily = "Regular",
                    FontSize = 16,
                    HasTightSpacing = true,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Text = "Capture from Camera",
                    TextColor = Color.FromHex("#FAFAFA"),
                    BackgroundImage = new Forms9Patch.Image
                    {
                        CapInsets = new Thickness(25, -1, 25, -1),
                        Fill = Forms9Patch.Fill.AspectFill,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(ShopDetails).Assembly),
                        TintColor = Color.FromHex("#0277BD")
                    }
                }
            };
            btnCaptureImage.Clicked += btnCaptureFromCamera_Clicked;
            Grid.SetRow(btnCaptureImage, 1);
            Grid.SetColumn(btnCaptureImage, 1);
            businessCardGrid.Children.Add(btnCaptureImage);

            tvAccountDetails.Items.Add(new SfTabItem
            {
                Title = "Business Card",
                TitleFontSize = 16,
                Content = businessCardGrid
            });

            Content = tvAccountDetails;
        }

        #endregion
    }
}
