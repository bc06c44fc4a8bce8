using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using ControlImage = Tellenex.Xam.Controls.Image;
using ControlLabel = Tellenex.Xam.Controls.Label;

namespace LanneVan.Pages.Management.Tests
{
    public partial class TestDetails : ContentPage
    {
        private const string CheckedImage = "LanneVan.Resources.Images.color.checkbox_checked";
        private const string ButtonImage = "LanneVan.Resources.Images.btn_white";

        private void InitializeComponent()
        {
            Title = "Test Details";

            var rootLayout = new StackLayout { Padding = new Thickness(10d) };

            // Product details
            var productGrid = new Grid();
            productGrid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int row = 0; row < 6; row++)
            {
                productGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var productHeader = CreateLabel("SemiBold", 20d, 0, 0);
            productHeader.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            productHeader.Text = "Product Details";
            productGrid.Children.Add(productHeader);

            lblQRCode = CreateLabel("SemiBold", 20d, 1, 0);
            lblQRCode.SetBinding(Label.TextProperty, new Binding("QRCode"));
            lblQRCode.VerticalTextAlignment = TextAlignment.Center;
            productGrid.Children.Add(lblQRCode);

            lblProductName = CreateLabel("Regular", 18d, 2, 0);
            lblProductName.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            lblProductName.LineBreakMode = LineBreakMode.WordWrap;
            lblProductName.SetBinding(Label.TextProperty, new Binding("ProductName"));
            lblProductName.VerticalTextAlignment = TextAlignment.Center;
            productGrid.Children.Add(lblProductName);

            lblProductCode = CreateLabel("Regular", 16d, 3, 0);
            lblProductCode.SetBinding(Label.TextProperty, new Binding("OrderName"));
            lblProductCode.VerticalTextAlignment = TextAlignment.Center;
            productGrid.Children.Add(lblProductCode);

            lblSampleCode = CreateLabel("Regular", 20d, 4, 0);
            lblSampleCode.SetBinding(Label.TextProperty, new Binding("SampleCode", stringFormat: "Sample Code: {0:0}"));
            lblSampleCode.VerticalTextAlignment = TextAlignment.Center;
            productGrid.Children.Add(lblSampleCode);

            lblSupplierName = CreateLabel("Regular", 20d, 5, 0);
            lblSupplierName.SetBinding(Label.TextProperty, new Binding("SupplierName", stringFormat: "Supplier: {0:0}"));
            lblSupplierName.VerticalTextAlignment = TextAlignment.Center;
            productGrid.Children.Add(lblSupplierName);

            rootLayout.Children.Add(CreateFrame(productGrid));

            // Test details
            var testGrid = new Grid();
            for (int column = 0; column < 3; column++)
            {
                testGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            for (int row = 0; row < 4; row++)
            {
                testGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var testHeader = CreateLabel("SemiBold", 20d, 0, 0);
            Grid.SetColumnSpan(testHeader, 2);
            testHeader.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            testHeader.Text = "Test Details";
            testGrid.Children.Add(testHeader);

            lblTester = CreateLabel("Regular", 18d, 1, 0);
            Grid.SetColumnSpan(lblTester, 2);
            lblTester.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            lblTester.SetBinding(Label.TextProperty, new Binding("TesterName", stringFormat: "Tested by : {0:0}"));
            testGrid.Children.Add(lblTester);

            lblTestDate = CreateLabel("Regular", 18d, 2, 0);
            Grid.SetColumnSpan(lblTestDate, 2);
            lblTestDate.SetBinding(Label.TextProperty, new Binding("TestDate", stringFormat: "Test Date : {0:d}"));
            lblTestDate.VerticalTextAlignment = TextAlignment.Center;
            testGrid.Children.Add(lblTestDate);

            lblTestStatus = CreateLabel("Regular", 18d, 3, 0);
            Grid.SetColumnSpan(lblTestStatus, 2);
            lblTestStatus.SetBinding(Label.TextProperty, new Binding("Status", stringFormat: "Test Status : {0:0}"));
            lblTestStatus.VerticalTextAlignment = TextAlignment.Center;
            testGrid.Children.Add(lblTestStatus);

            for (int index = 0; index < 9; index++)
            {
                int number = index + 1;
                testGrid.Children.Add(CreateParameter("Param " + number, "Value" + number, 4 + index / 3, index % 3));
            }

            rootLayout.Children.Add(CreateFrame(testGrid));

            // Remarks
            var remarksGrid = new Grid();
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            remarksGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            remarksGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var remarksHeader = CreateLabel("SemiBold", 20d, 0, 0);
            remarksHeader.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            remarksHeader.Text = "Remarks";
            remarksGrid.Children.Add(remarksHeader);

            lblComments = CreateLabel("Regular", 18d, 1, 0);
            lblComments.SetBinding(Label.TextProperty, new Binding("Comments"));
            remarksGrid.Children.Add(lblComments);

            rootLayout.Children.Add(CreateFrame(remarksGrid));

            // Continue button
            btnContinueTest = new Forms9Patch.StateButton();
            btnContinueTest.Margin = new Thickness(5d);
            btnContinueTest.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
            btnContinueTest.Clicked += btnContinueTest_Clicked;
            btnContinueTest.HeightRequest = 40d;
            btnContinueTest.IsVisible = false;
            btnContinueTest.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Vertical);
            btnContinueTest.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
            btnContinueTest.SetValue(Forms9Patch.Button.TrailingImageProperty, true);
            btnContinueTest.SetValue(Forms9Patch.StateButton.DefaultStateProperty, CreateButtonState(Color.FromHex("#1976D2")));
            btnContinueTest.SetValue(Forms9Patch.StateButton.DisabledStateProperty, CreateButtonState(Color.FromHex("#607D8B")));
            rootLayout.Children.Add(btnContinueTest);

            Content = new ScrollView { Content = rootLayout };
        }

        private static Frame CreateFrame(View content)
        {
            return new Frame
            {
                Padding = new Thickness(10d),
                CornerRadius = 5f,
                HasShadow = false,
                Content = content
            };
        }

        private static ControlLabel CreateLabel(string fontFamily, double fontSize, int row, int column)
        {
            var label = new ControlLabel();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.FontFamily = fontFamily;
            label.FontSize = fontSize;
            return label;
        }

        private StackLayout CreateParameter(string text, string valuePath, int row, int column)
        {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(layout, row);
            Grid.SetColumn(layout, column);

            var label = new ControlLabel
            {
                FontFamily = "Regular",
                FontSize = 18d,
                Text = text,
                VerticalTextAlignment = TextAlignment.Center
            };
            layout.Children.Add(label);

            var image = new ControlImage();
            image.SetValue(ControlImage.AspectProperty, Aspect.AspectFit);
            image.HeightRequest = 30d;
            image.SetBinding(VisualElement.IsVisibleProperty, new Binding(valuePath));
            image.Source = (ImageSource)ProvideImage(CheckedImage, image, ControlImage.SourceProperty);
            image.VerticalOptions = LayoutOptions.Center;
            image.WidthRequest = 30d;
            layout.Children.Add(image);

            return layout;
        }

        private Forms9Patch.ButtonState CreateButtonState(Color tintColor)
        {
            var state = new Forms9Patch.ButtonState();
            state.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
            state.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20d);
            state.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
            state.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
            state.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5d);
            state.SetValue(Forms9Patch.ButtonState.TextProperty, "Continue Product Test");
            state.SetValue(Forms9Patch.ButtonState.TextColorProperty, Color.FromHex("#FAFAFA"));

            var background = new Forms9Patch.Image();
            background.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25d, -1d, 25d, -1d));
            background.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.AspectFill);
            background.Source = (ImageSource)ProvideImage(ButtonImage, background, Forms9Patch.Image.SourceProperty);
            background.SetValue(Forms9Patch.Image.TintColorProperty, tintColor);

            state.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, background);
            return state;
        }

        private object ProvideImage(string source, BindableObject target, BindableProperty property)
        {
            var extension = new ImageMultiResourceExtension();
            extension.Source = source;
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, null));
            return ((IMarkupExtension)extension).ProvideValue(serviceProvider);
        }
    }
}
