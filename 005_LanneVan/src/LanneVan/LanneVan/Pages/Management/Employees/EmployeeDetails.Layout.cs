/*
 * Builds the employee details page in code: an Edit toolbar item and a three-tab view holding a
 * details grid, a WeChat image tab and a business card image tab. Value labels bind to properties
 * of the page's BindingContext, while captions and titles are translated once at build time
 * through Translate. Both image tabs share one layout from CreateImageGrid: a placeholder label
 * and a hidden image fill the top row, and hidden pick/capture buttons sit in the fixed bottom
 * row. Fields keep the controls whose visibility or handlers the class's other code works with.
 */
using System.Reflection;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    public partial class EmployeeDetails : ContentPage
    {

        #region Private Fields

        private ToolbarItem btnToolbarItem;
        private SfTabView tvEmployeeDetails;
        /// <summary>
        /// Shares row 0 with wechatImage, both spanning two columns, so only one of them should be
        /// visible at a time.
        /// </summary>
        private Tellenex.Xam.Controls.Label lblNoWeChatPhoto;
        private Tellenex.Xam.Controls.Image wechatImage;
        private Forms9Patch.StateButton btnPickImage1;
        private Forms9Patch.StateButton btnCaptureImage1;
        private Tellenex.Xam.Controls.Label lblNoBusinessCardPhoto;
        private Tellenex.Xam.Controls.Image businessCardImage;
        private Forms9Patch.StateButton btnPickImage2;
        private Forms9Patch.StateButton btnCaptureImage2;

        #endregion

        #region Private Methods
        /// <summary>
        /// Rows 3 to 7 of the details grid alternate: odd rows get a shaded background, and each
        /// row pairs a caption with a bound value.
        /// </summary>
        private void InitializeComponent()
        {
            #region TOOLBAR
            btnToolbarItem = new ToolbarItem
            {
                Text = Translate("Button.Edit"),
                Order = ToolbarItemOrder.Primary,
                Priority = 1
            };
            btnToolbarItem.Clicked += btnEditClicked;
            this.ToolbarItems.Add(btnToolbarItem);
            #endregion

            #region DETAILS TAB
            Grid oDetailsGrid = new Grid { Padding = 10 };
            oDetailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oDetailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            for (int i = 0; i < 8; i++)
                oDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Tellenex.Xam.Controls.Label lblName = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "SemiBold",
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblName, 0);
            Grid.SetColumn(lblName, 0);
            Grid.SetColumnSpan(lblName, 2);
            lblName.SetBinding(Xamarin.Forms.Label.TextProperty, "GoodName");
            oDetailsGrid.Children.Add(lblName);

            StackLayout oJobStack = new StackLayout();
            Grid.SetRow(oJobStack, 1);
            Tellenex.Xam.Controls.Label lblJobTitle = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblJobTitle.SetBinding(Xamarin.Forms.Label.TextProperty, "JobTitle");
            oJobStack.Children.Add(lblJobTitle);
            Tellenex.Xam.Controls.Label lblCompany = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblCompany.SetBinding(Xamarin.Forms.Label.TextProperty, "SupplierName");
            oJobStack.Children.Add(lblCompany);
            oDetailsGrid.Children.Add(oJobStack);

            Tellenex.Xam.Controls.Label lblSpacer = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 16,
                Text = ""
            };
            Grid.SetRow(lblSpacer, 2);
            Grid.SetColumn(lblSpacer, 0);
            oDetailsGrid.Children.Add(lblSpacer);

            oDetailsGrid.Children.Add(CreateRowBackground(3));
            oDetailsGrid.Children.Add(CreateCaptionLabel(3, "Email"));
            oDetailsGrid.Children.Add(CreateValueLabel(3, "Email"));

            oDetailsGrid.Children.Add(CreateCaptionLabel(4, "OfficePhone"));
            oDetailsGrid.Children.Add(CreateValueLabel(4, "PhoneLand"));

            oDetailsGrid.Children.Add(CreateRowBackground(5));
            oDetailsGrid.Children.Add(CreateCaptionLabel(5, "MobilePhone"));
            oDetailsGrid.Children.Add(CreateValueLabel(5, "PhoneMobile"));

            oDetailsGrid.Children.Add(CreateCaptionLabel(6, "WhatsappPhone"));
            oDetailsGrid.Children.Add(CreateValueLabel(6, "PhoneWhatsApp"));

            oDetailsGrid.Children.Add(CreateRowBackground(7));
            oDetailsGrid.Children.Add(CreateCaptionLabel(7, "WeChatID"));
            oDetailsGrid.Children.Add(CreateValueLabel(7, "WeChat"));

            Frame oDetailsFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 5,
                HasShadow = false,
                Content = oDetailsGrid
            };
            Grid.SetRow(oDetailsFrame, 0);

            Grid oDetailsRoot = new Grid { Padding = 10 };
            oDetailsRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            oDetailsRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            oDetailsRoot.Children.Add(oDetailsFrame);

            SfTabItem oDetailsTab = new SfTabItem
            {
                Title = Translate("Details"),
                TitleFontSize = 16,
                Content = oDetailsRoot
            };
            #endregion

            #region WECHAT TAB
            Grid oWeChatGrid = CreateImageGrid();

            lblNoWeChatPhoto = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Label.NoWeChatImage"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblNoWeChatPhoto, 0);
            Grid.SetColumnSpan(lblNoWeChatPhoto, 2);
            oWeChatGrid.Children.Add(lblNoWeChatPhoto);

            wechatImage = CreateCardImage();
            oWeChatGrid.Children.Add(wechatImage);

            btnPickImage1 = CreateImageButton(0, "Gallery.Pick", true);
            btnPickImage1.Clicked += btnPickFromGallery_Clicked;
            oWeChatGrid.Children.Add(btnPickImage1);

            btnCaptureImage1 = CreateImageButton(1, "Camera.CapturePhoto", false);
            btnCaptureImage1.Clicked += btnCaptureFromCamera_Clicked;
            oWeChatGrid.Children.Add(btnCaptureImage1);

            SfTabItem oWeChatTab = new SfTabItem
            {
                Title = "WeChat",
                TitleFontSize = 16,
                Content = oWeChatGrid
            };
            #endregion

            #region BUSINESS CARD TAB
            Grid oBusinessCardGrid = CreateImageGrid();

            lblNoBusinessCardPhoto = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Label.NoBusinessCardImage"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumnSpan(lblNoBusinessCardPhoto, 2);
            oBusinessCardGrid.Children.Add(lblNoBusinessCardPhoto);

            businessCardImage = CreateCardImage();
            oBusinessCardGrid.Children.Add(businessCardImage);

            btnPickImage2 = CreateImageButton(0, "Gallery.Pick", false);
            btnPickImage2.Clicked += btnPickFromGallery2_Clicked;
            oBusinessCardGrid.Children.Add(btnPickImage2);

            btnCaptureImage2 = CreateImageButton(1, "Camera.CapturePhoto", false);
            btnCaptureImage2.Clicked += btnCaptureFromCamera2_Clicked;
            oBusinessCardGrid.Children.Add(btnCaptureImage2);

            SfTabItem oBusinessCardTab = new SfTabItem
            {
                Title = Translate("Business Card"),
                TitleFontSize = 16,
                Content = oBusinessCardGrid
            };
            #endregion

            #region TAB VIEW
            tvEmployeeDetails = new SfTabView
            {
                DisplayMode = TabDisplayMode.Text,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VisibleHeaderCount = 3
            };
            tvEmployeeDetails.SelectionChanged += tvEmployeeDetails_SelectionChanged;
            tvEmployeeDetails.Items.Add(oDetailsTab);
            tvEmployeeDetails.Items.Add(oWeChatTab);
            tvEmployeeDetails.Items.Add(oBusinessCardTab);

            this.Content = tvEmployeeDetails;
            #endregion
        }

        /// <summary>
        /// Creates an MLExtension for the key and calls ProvideValue with a null service provider,
        /// casting the result to string.
        /// </summary>
        private static string Translate(string sKey)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = sKey }).ProvideValue(null);
        }

        /// <summary>
        /// Caption text is fixed when the page is built and does not follow later changes to the
        /// binding context.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateCaptionLabel(int iRow, string sKey)
        {
            Tellenex.Xam.Controls.Label oLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = Translate(sKey),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(oLabel, iRow);
            Grid.SetColumn(oLabel, 0);
            return oLabel;
        }

        /// <summary>
        /// sPath is a binding path on the page's BindingContext, so the text updates with that
        /// object, for example "PhoneMobile" in row 5.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateValueLabel(int iRow, string sPath)
        {
            Tellenex.Xam.Controls.Label oLabel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(oLabel, iRow);
            Grid.SetColumn(oLabel, 1);
            oLabel.SetBinding(Xamarin.Forms.Label.TextProperty, sPath);
            return oLabel;
        }

        /// <summary>
        /// The -10 side margins cancel the details grid's padding of 10, so the stripe reaches both
        /// grid edges. The caller adds it before the row's labels, which keeps it behind them.
        /// </summary>
        private static BoxView CreateRowBackground(int iRow)
        {
            BoxView oBox = new BoxView
            {
                Margin = new Thickness(-10, 0, -10, 0),
                CornerRadius = new CornerRadius(5),
                Color = Color.FromRgb(245, 245, 245)
            };
            Grid.SetRow(oBox, iRow);
            Grid.SetColumn(oBox, 0);
            Grid.SetColumnSpan(oBox, 2);
            return oBox;
        }

        /// <summary>
        /// Row 0 takes the remaining height for the image or placeholder; row 1 is 60 units for the
        /// buttons, split into two equal columns.
        /// </summary>
        private static Grid CreateImageGrid()
        {
            Grid oGrid = new Grid();
            oGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            oGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            oGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            return oGrid;
        }

        /// <summary>
        /// AspectFit shows the whole image without cropping; with no row set it falls in row 0.
        /// </summary>
        private static Tellenex.Xam.Controls.Image CreateCardImage()
        {
            Tellenex.Xam.Controls.Image oImage = new Tellenex.Xam.Controls.Image
            {
                Margin = 10,
                IsVisible = false
            };
            oImage.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
            Grid.SetColumnSpan(oImage, 2);
            return oImage;
        }

        /// <summary>
        /// The background is a nine-patch image tinted blue, with 25-unit caps on the left and
        /// right so its ends do not stretch when the button widens.
        /// </summary>
        private Forms9Patch.StateButton CreateImageButton(int iColumn, string sKey, bool bAutoFit)
        {
            Forms9Patch.Image oBackground = new Forms9Patch.Image
            {
                CapInsets = new Thickness(25, -1, 25, -1),
                Fill = Forms9Patch.Fill.Fill,
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(EmployeeDetails).GetTypeInfo().Assembly),
                TintColor = Color.FromRgb(2, 119, 189)
            };

            Forms9Patch.ButtonState oState = new Forms9Patch.ButtonState
            {
                FontFamily = "Regular",
                FontSize = 16,
                HasTightSpacing = true,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = Translate(sKey),
                TextColor = Color.FromRgb(250, 250, 250),
                BackgroundImage = oBackground
            };
            // Of the four buttons, only btnPickImage1 passes true here.
            if (bAutoFit)
                oState.AutoFit = Forms9Patch.AutoFit.Lines;

            Forms9Patch.StateButton oButton = new Forms9Patch.StateButton
            {
                Margin = 5,
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = true,
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = oState
            };
            // Row 1 is the 60-unit bottom row from CreateImageGrid; iColumn 0 is the pick button
            // and 1 is the capture button.
            Grid.SetRow(oButton, 1);
            Grid.SetColumn(oButton, iColumn);
            return oButton;
        }
        #endregion
    }
}
