/*
 * Builds the sign-up page in code; its button enables only once all five entries report valid.
 */
using Tellenex.Xam.Controls.Behaviors;
using Tellenex.Xam.Controls.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellenexControls = Tellenex.Xam.Controls;

namespace LanneVan.Pages.Account
{
    public partial class AccountRegisterPage : ContentPage
    {
        /// <summary>
        /// Helpers call markup extensions directly, passing a null service provider.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);

            ImageSource MultiResourceImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);

            ImageSource ResourceImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);

            TellenexControls.ExtendedEntry CreateEntry(string name, string placeholderKey, ReturnType returnType)
            {
                var entry = new TellenexControls.ExtendedEntry
                {
                    StyleId = name,
                    BackgroundColor = Color.Transparent,
                    FontFamily = "Regular",
                    HeightRequest = 50,
                    Placeholder = Translate(placeholderKey),
                    ReturnType = returnType,
                    Text = ""
                };
                entry.SetValue(TellenexControls.ExtendedEntry.BorderErrorColorProperty, Color.FromHex("#F44336"));
                entry.SetValue(TellenexControls.ExtendedEntry.CornerRadiusProperty, 10);
                entry.SetValue(TellenexControls.ExtendedEntry.ErrorTextProperty, "");
                entry.SetValue(TellenexControls.ExtendedEntry.ImageAlignmentProperty, TellenexControls.Enums.ImageAlignment.Left);
                return entry;
            }

            TellenexControls.ToolButton CreateSocialButton(string name, string color, string provider, string image, bool isVisible)
            {
                var button = new TellenexControls.ToolButton
                {
                    StyleId = name,
                    Padding = new Thickness(5),
                    BackgroundColor = Color.FromHex(color),
                    CommandParameter = provider,
                    CornerRadius = 5,
                    Source = ResourceImage(image)
                };
                if (!isVisible)
                {
                    button.IsVisible = false;
                }
                ((ImageButton)button).Clicked += btnSocialLogin_Clicked;
                return button;
            }

            BindingCondition IsValidCondition(View source) =>
                new BindingCondition { Binding = new Binding("IsValid", source: source), Value = true };

            NavigationPage.SetHasNavigationBar(this, false);

            var root = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 60 },
                    new RowDefinition { Height = 150 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            root.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");

            // Header background
            var headerBackground = new BoxView { CornerRadius = new CornerRadius(0, 0, 20, 20) };
            headerBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "MMBlue");
            Grid.SetRow(headerBackground, 0);
            Grid.SetRowSpan(headerBackground, 2);
            root.Children.Add(headerBackground);

            // Back button
            var headerGrid = new Grid
            {
                Padding = new Thickness(10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(headerGrid, 0);

            btnBackButton = new TellenexControls.ToolButton
            {
                StyleId = "btnBackButton",
                HeightRequest = 30,
                WidthRequest = 30,
                Source = MultiResourceImage("LanneVan.Resources.Images.ios.back_128px")
            };
            btnBackButton.SetValue(TellenexControls.ToolButton.IconProperty, ToolIcon.Back);
            btnBackButton.SetValue(TellenexControls.ToolButton.TintColorProperty, Color.FromHex("#FAFAFA"));
            ((ImageButton)btnBackButton).Clicked += btnBackButton_Clicked;
            Grid.SetColumn(btnBackButton, 0);
            headerGrid.Children.Add(btnBackButton);
            root.Children.Add(headerGrid);

            // Logo and brand
            var brandStack = new StackLayout
            {
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(brandStack, 0);
            Grid.SetRowSpan(brandStack, 2);

            var logo = new TellenexControls.Image
            {
                Margin = new Thickness(10),
                HeightRequest = 75,
                WidthRequest = 100,
                Source = MultiResourceImage("LanneVan.Resources.Images.lannevan_logo")
            };
            logo.SetValue(TellenexControls.Image.AspectProperty, Aspect.AspectFit);
            brandStack.Children.Add(logo);

            lblBrand = new TellenexControls.Label
            {
                StyleId = "lblBrand",
                FontFamily = "SemiBold",
                FontSize = 25,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "LanneVan",
                TextColor = Color.FromHex("#FAFAFA")
            };
            brandStack.Children.Add(lblBrand);

            brandStack.Children.Add(new BoxView { BackgroundColor = Color.Transparent, HeightRequest = 50 });
            root.Children.Add(brandStack);

            // Sign-up form
            var formFrame = new Frame
            {
                Margin = new Thickness(10, -50, 10, 10),
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                CornerRadius = 10,
                HasShadow = false
            };
            Grid.SetRow(formFrame, 2);

            var formOuterGrid = new Grid
            {
                Padding = new Thickness(10, 5, 10, 5),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var formGrid = new Grid
            {
                Padding = new Thickness(5),
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            Grid.SetRow(formGrid, 1);

            var title = new TellenexControls.Label
            {
                FontFamily = "Medium",
                FontSize = 26,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("Signup")
            };
            title.SetDynamicResource(Label.TextColorProperty, "TextOnLightColors");
            Grid.SetColumn(title, 0);
            Grid.SetColumnSpan(title, 2);
            formGrid.Children.Add(title);

            txtFirstName = CreateEntry("txtFirstName", "FirstName", ReturnType.Next);
            txtFirstName.Keyboard = Keyboard.Plain;
            txtFirstName.Behaviors.Add(new EmptyEntryValidatorBehavior());
            txtFirstName.Behaviors.Add(new EntryLenghtValidatorBehavior { MinLength = 3 });
            Grid.SetRow(txtFirstName, 1);
            Grid.SetColumn(txtFirstName, 0);
            formGrid.Children.Add(txtFirstName);

            txtLastName = CreateEntry("txtLastName", "LastName", ReturnType.Next);
            txtLastName.Keyboard = Keyboard.Plain;
            txtLastName.Behaviors.Add(new EmptyEntryValidatorBehavior());
            txtLastName.Behaviors.Add(new EntryLenghtValidatorBehavior { MinLength = 3 });
            Grid.SetRow(txtLastName, 1);
            Grid.SetColumn(txtLastName, 1);
            formGrid.Children.Add(txtLastName);

            txtSignupEmail = CreateEntry("txtSignupEmail", "EmailAddress", ReturnType.Next);
            txtSignupEmail.Keyboard = Keyboard.Email;
            txtSignupEmail.Behaviors.Add(new EmptyEntryValidatorBehavior());
            txtSignupEmail.Behaviors.Add(new EntryLenghtValidatorBehavior { MinLength = 6 });
            txtSignupEmail.Behaviors.Add(new EmailValidatorBehavior());
            Grid.SetRow(txtSignupEmail, 2);
            Grid.SetColumn(txtSignupEmail, 0);
            Grid.SetColumnSpan(txtSignupEmail, 2);
            formGrid.Children.Add(txtSignupEmail);

            txtSignupPassword = CreateEntry("txtSignupPassword", "Form.PasswordRequirements", ReturnType.Next);
            txtSignupPassword.IsPassword = true;
            txtSignupPassword.Behaviors.Add(new EmptyEntryValidatorBehavior());
            txtSignupPassword.Behaviors.Add(new EntryLenghtValidatorBehavior { MinLength = 6 });
            Grid.SetRow(txtSignupPassword, 3);
            Grid.SetColumn(txtSignupPassword, 0);
            Grid.SetColumnSpan(txtSignupPassword, 2);
            formGrid.Children.Add(txtSignupPassword);

            txtSignupPassword2 = CreateEntry("txtSignupPassword2", "RetypePassword", ReturnType.Done);
            txtSignupPassword2.IsPassword = true;
            txtSignupPassword2.Behaviors.Add(new EmptyEntryValidatorBehavior());
            txtSignupPassword2.Behaviors.Add(new EntryLenghtValidatorBehavior { MinLength = 6 });
            var compareBehavior = new CompareValidationBehavior { BindingContext = txtSignupPassword };
            compareBehavior.SetBinding(CompareValidationBehavior.TextProperty, new Binding("Text"));
            txtSignupPassword2.Behaviors.Add(compareBehavior);
            Grid.SetRow(txtSignupPassword2, 4);
            Grid.SetColumn(txtSignupPassword2, 0);
            Grid.SetColumnSpan(txtSignupPassword2, 2);
            formGrid.Children.Add(txtSignupPassword2);

            var signUpButton = new TellenexControls.Button
            {
                FontSize = 16,
                HeightRequest = 40,
                IsEnabled = false,
                Text = Translate("Button.SignUp")
            };
            ((Button)signUpButton).Clicked += btnRegistration_Clicked;

            var allValidTrigger = new MultiTrigger(typeof(TellenexControls.Button));
            allValidTrigger.Conditions.Add(IsValidCondition(txtFirstName));
            allValidTrigger.Conditions.Add(IsValidCondition(txtLastName));
            allValidTrigger.Conditions.Add(IsValidCondition(txtSignupEmail));
            allValidTrigger.Conditions.Add(IsValidCondition(txtSignupPassword));
            allValidTrigger.Conditions.Add(IsValidCondition(txtSignupPassword2));
            allValidTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            signUpButton.Triggers.Add(allValidTrigger);

            Grid.SetRow(signUpButton, 5);
            Grid.SetColumn(signUpButton, 0);
            Grid.SetColumnSpan(signUpButton, 2);
            formGrid.Children.Add(signUpButton);

            formOuterGrid.Children.Add(formGrid);
            formFrame.Content = formOuterGrid;
            root.Children.Add(formFrame);

            // External account sign-up
            var signupUsingLabel = new TellenexControls.Label
            {
                Margin = new Thickness(10),
                FontFamily = "Medium",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Label.SignupUsing")
            };
            Grid.SetRow(signupUsingLabel, 3);
            root.Children.Add(signupUsingLabel);

            var socialStack = new StackLayout
            {
                Margin = new Thickness(0, 40, 0, 0),
                Padding = new Thickness(20, 5, 20, 5),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15
            };
            Grid.SetRow(socialStack, 3);

            btnLogin_Apple = CreateSocialButton("btnLogin_Apple", "#333333", "apple", "LanneVan.Resources.Images.ios.apple_logo_128px", true);
            socialStack.Children.Add(btnLogin_Apple);

            btnLogin_Google = CreateSocialButton("btnLogin_Google", "#D34836", "google", "LanneVan.Resources.Images.ios.google_128px", true);
            socialStack.Children.Add(btnLogin_Google);

            btnLogin_Facebook = CreateSocialButton("btnLogin_Facebook", "#3B5998", "facebook", "LanneVan.Resources.Images.ios.facebook_f_128px", true);
            socialStack.Children.Add(btnLogin_Facebook);

            btnLogin_Microsoft = CreateSocialButton("btnLogin_Microsoft", "#329FFC", "microsoft", "LanneVan.Resources.Images.ios.windows_client_128px", true);
            socialStack.Children.Add(btnLogin_Microsoft);

            btnLogin_Yandex = CreateSocialButton("btnLogin_Yandex", "#FFCC00", "yandex", "LanneVan.Resources.Images.ios.yandex_international_128px", true);
            socialStack.Children.Add(btnLogin_Yandex);

            btnLogin_Twitter = CreateSocialButton("btnLogin_Twitter", "#5AA4EB", "twitter", "LanneVan.Resources.Images.ios.twitter_squared_128px", false);
            socialStack.Children.Add(btnLogin_Twitter);

            btnLogin_Instagram = CreateSocialButton("btnLogin_Instagram", "#417399", "instagram", "LanneVan.Resources.Images.ios.instagram_128px", false);
            socialStack.Children.Add(btnLogin_Instagram);

            root.Children.Add(socialStack);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0),
                Content = root
            };
            Content = scrollView;
        }
    }
}
