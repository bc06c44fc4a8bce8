/*
 * Builds a login screen entirely in code: a tab view holding a login form and a signup form, then
 * an "Or" divider, then a grid of social sign-in buttons. Each text entry is wrapped in a filled
 * input layout and carries validator behaviors. A MultiTrigger binds to every entry's IsValid and
 * enables the submit button only while all of them match. The entries must exist before the
 * trigger is built, because they are its binding sources. All visible text goes through Localize,
 * which calls the localisation markup extension directly instead of from XAML.
 */
using System;
using System.Net.Http;
using System.Windows.Input;

using P42.Utils;

using Tellenex.Xam.Core;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Behaviors;
using Tellenex.Xam;
using Tellenex.Xam.Dialogs.Interfaces;

using LanneVan.CustomControls;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Common_LoginCV : ContentView, IContentView
	{
		#region Constructors

		/// <summary>
		/// Builds the whole visual tree on construction; Content is assigned only as the last step
		/// of the build.
		/// </summary>
		public Common_LoginCV ()
		{
			InitializeComponent ();
		}

		#endregion

		#region Layout

		private void InitializeComponent ()
		{
			// Three rows: Auto for the tab view, a fixed 30 for the "Or" divider, and Star so the
			// social grid takes whatever height remains.
			var mainGrid = new Grid { Padding = new Thickness (10) };
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (30) });
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			// With swiping off, tabs change only by tapping their headers.
			var tabView = new SfTabView { EnableSwiping = false };
			Grid.SetRow (tabView, 0);

			// Login tab
			var loginGrid = new Grid ();
			// Login rows: 60 for email, 60 for password, 30 for the forgot-password label and 50
			// for the button.
			loginGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });
			loginGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });
			loginGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (30) });
			loginGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });

			// Shares row 0 with the email layout and is added first, so the email layout is drawn
			// on top of it.
			var loginSeparator = new Tellenex.Xam.Controls.Separator {
				HeightRequest = 0.5,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow (loginSeparator, 0);
			loginGrid.Children.Add (loginSeparator);

			txtLoginEmail = CreateEntry (Keyboard.Email, false);
			txtLoginEmail.Behaviors.Add (new EmptyEntryValidatorBehavior ());
			loginGrid.Children.Add (CreateInputLayout (0, "EmailAddress", txtLoginEmail, false));

			txtLoginPassword = CreateEntry (Keyboard.Plain, true);
			txtLoginPassword.Behaviors.Add (new EmptyEntryValidatorBehavior ());
			loginGrid.Children.Add (CreateInputLayout (1, "Password", txtLoginPassword, true));

			Xamarin.Forms.Label lblForgotPassword = new Tellenex.Xam.Controls.Label ();
			Grid.SetRow (lblForgotPassword, 2);
			lblForgotPassword.FontFamily = "Regular";
			lblForgotPassword.FontSize = 15;
			lblForgotPassword.HorizontalTextAlignment = TextAlignment.End;
			lblForgotPassword.Text = Localize ("ForgotPassword");
			lblForgotPassword.VerticalOptions = LayoutOptions.Center;
			lblForgotPassword.VerticalTextAlignment = TextAlignment.Center;
			loginGrid.Children.Add (lblForgotPassword);

			Xamarin.Forms.Button btnLogin = new Tellenex.Xam.Controls.Button ();
			Grid.SetRow (btnLogin, 3);
			btnLogin.Clicked += btnLogin_Clicked;
			btnLogin.FontFamily = "Medium";
			btnLogin.FontSize = 16;
			btnLogin.HeightRequest = 40;
			// Starts disabled; the MultiTrigger's setter enables it only while every condition
			// holds, and reverts to this value once any condition fails.
			btnLogin.IsEnabled = false;
			btnLogin.Text = Localize ("Login");
			btnLogin.Triggers.Add (CreateValidTrigger (txtLoginEmail, txtLoginPassword));
			loginGrid.Children.Add (btnLogin);

			tabView.Items.Add (new SfTabItem {
				Title = Localize ("Login"),
				Content = loginGrid
			});

			// Signup tab
			var signupGrid = new Grid { RowSpacing = 5 };
			signupGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (65) });
			signupGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (65) });
			signupGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (65) });
			signupGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });

			txtSignupName = CreateEntry (Keyboard.Plain, false);
			// Name carries only the length behavior with MinLength 5, not the empty check that the
			// other signup entries add.
			txtSignupName.Behaviors.Add (new EntryLenghtValidatorBehavior { MinLength = 5 });
			signupGrid.Children.Add (CreateInputLayout (0, "Name", txtSignupName, false));

			txtSignupEmail = CreateEntry (Keyboard.Email, false);
			txtSignupEmail.Behaviors.Add (new EmptyEntryValidatorBehavior ());
			txtSignupEmail.Behaviors.Add (new EntryLenghtValidatorBehavior { MinLength = 5 });
			txtSignupEmail.Behaviors.Add (new EmailValidatorBehavior ());
			signupGrid.Children.Add (CreateInputLayout (1, "EmailAddress", txtSignupEmail, false));

			txtSignupPassword = CreateEntry (Keyboard.Plain, true);
			txtSignupPassword.Behaviors.Add (new EmptyEntryValidatorBehavior ());
			txtSignupPassword.Behaviors.Add (new EntryLenghtValidatorBehavior { MinLength = 5 });
			signupGrid.Children.Add (CreateInputLayout (2, "Password", txtSignupPassword, true));

			Xamarin.Forms.Button btnSignup = new Tellenex.Xam.Controls.Button ();
			Grid.SetRow (btnSignup, 3);
			btnSignup.Clicked += btnSignup_Clicked;
			btnSignup.FontFamily = "Medium";
			btnSignup.FontSize = 16;
			btnSignup.HeightRequest = 40;
			btnSignup.IsEnabled = false;
			btnSignup.Text = Localize ("Signup");
			// Signup needs all three entries valid, so the trigger gets three binding conditions.
			btnSignup.Triggers.Add (CreateValidTrigger (txtSignupName, txtSignupEmail, txtSignupPassword));
			signupGrid.Children.Add (btnSignup);

			tabView.Items.Add (new SfTabItem {
				Title = Localize ("Signup"),
				Content = signupGrid
			});

			mainGrid.Children.Add (tabView);

			// "Or" divider
			var orSeparator = new Tellenex.Xam.Controls.Separator ();
			Grid.SetRow (orSeparator, 1);
			// A dynamic resource rather than a fixed colour, so the line follows the theme if the
			// resource changes at runtime.
			orSeparator.SetDynamicResource (VisualElement.BackgroundColorProperty, "PageBackgroundColor");
			orSeparator.HeightRequest = 0.5;
			orSeparator.Opacity = 0.5;
			orSeparator.VerticalOptions = LayoutOptions.Center;
			mainGrid.Children.Add (orSeparator);

			var lblOrControl = new Tellenex.Xam.Controls.Label ();
			Xamarin.Forms.Label lblOr = lblOrControl;
			Grid.SetRow (lblOr, 1);
			// Centred, 50 wide and added after the separator in the same row, so its opaque
			// background covers the middle of the line and "Or" appears to break it.
			lblOrControl.SetDynamicResource (Tellenex.Xam.Controls.Label.BackgroundColorProperty, "DialogBackgroundColor");
			lblOr.HorizontalOptions = LayoutOptions.Center;
			lblOr.HorizontalTextAlignment = TextAlignment.Center;
			lblOr.Text = Localize ("Or");
			lblOr.VerticalTextAlignment = TextAlignment.Center;
			lblOr.WidthRequest = 50;
			mainGrid.Children.Add (lblOr);

			// Social login buttons
			var socialGrid = new Grid ();
			Grid.SetRow (socialGrid, 2);
			socialGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			socialGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			socialGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			// Two equal star columns split the width in half.
			socialGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });
			socialGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });

			// Cells fill row by row: Google and Apple in row 0, Facebook and Microsoft in row 1,
			// and Yandex alone in the right cell of row 2.
			socialGrid.Children.Add (CreateSocialButton (0, 0, "#D34836", "google", "LanneVan.Resources.Images.ios.google_128px", "Connect with Google"));
			socialGrid.Children.Add (CreateSocialButton (0, 1, "#333333", "apple", "LanneVan.Resources.Images.ios.apple_logo_128px", "Connect with Apple"));
			socialGrid.Children.Add (CreateSocialButton (1, 0, "#3B5999", "facebook", "LanneVan.Resources.Images.ios.facebook_f_128px", "Connect with Facebook"));
			socialGrid.Children.Add (CreateSocialButton (1, 1, "#329FFC", "microsoft", "LanneVan.Resources.Images.ios.windows_client_128px", "Connect with Microsoft"));
			socialGrid.Children.Add (CreateSocialButton (2, 1, "#FFCC00", "yandex", "LanneVan.Resources.Images.ios.yandex_international_128px", "Connect with Yandex"));

			mainGrid.Children.Add (socialGrid);

			Content = mainGrid;
		}

		/// <summary>
		/// Evaluates the markup extension in code with no service provider and casts the result to
		/// string; a non-string result would throw InvalidCastException.
		/// </summary>
		static string Localize (string key)
		{
			return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue (null);
		}

		/// <summary>
		/// Custom styling is switched off so the surrounding SfTextInputLayout supplies the look.
		/// Every entry gets the Next return key, including the last field of each form.
		/// </summary>
		static ExtendedEntry CreateEntry (Keyboard keyboard, bool isPassword)
		{
			var entry = new ExtendedEntry ();
			entry.SetValue (ExtendedEntry.EnableCustomStyleProperty, false);
			entry.FontFamily = "Regular";
			entry.HeightRequest = 40;
			entry.IsPassword = isPassword;
			entry.Keyboard = keyboard;
			entry.ReturnType = ReturnType.Next;
			return entry;
		}

		/// <summary>
		/// Every field shows the same localized "Required" error text, whichever validator failed.
		/// No space is reserved for assistive labels, which keeps the 50-high layout inside its 60
		/// or 65 row.
		/// </summary>
		static SfTextInputLayout CreateInputLayout (int row, string hintKey, ExtendedEntry entry, bool enablePasswordToggle)
		{
			var layout = new SfTextInputLayout {
				ContainerType = ContainerType.Filled,
				EnablePasswordVisibilityToggle = enablePasswordToggle,
				ErrorText = Localize ("Required"),
				HeightRequest = 50,
				Hint = Localize (hintKey),
				InputViewPadding = new Thickness (10),
				ReserveSpaceForAssistiveLabels = false,
				InputView = entry
			};
			Grid.SetRow (layout, row);
			return layout;
		}

		/// <summary>
		/// Adds one BindingCondition per entry, bound to that entry's IsValid; a MultiTrigger fires
		/// only when all conditions match at once. Its target type is the Tellenex Button, which is
		/// the runtime type of both submit buttons even though their variables are declared as
		/// Xamarin.Forms.Button.
		/// </summary>
		static MultiTrigger CreateValidTrigger (params ExtendedEntry[] entries)
		{
			var trigger = new MultiTrigger (typeof (Tellenex.Xam.Controls.Button));
			foreach (var entry in entries)
			{
				trigger.Conditions.Add (new BindingCondition {
					Binding = new Binding ("IsValid", source: entry),
					Value = "true"
				});
			}
			trigger.Setters.Add (new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
			return trigger;
		}

		/// <summary>
		/// An instance method because it attaches the instance handler btnSocialLogin_Clicked to
		/// every button. The provider name is stored in CommandParameter so that the single shared
		/// handler can tell the buttons apart through the sender.
		/// </summary>
		LanneVanMenuButton CreateSocialButton (int row, int column, string backgroundColor, string provider, string iconResource, string textKey)
		{
			var button = new LanneVanMenuButton ();
			Grid.SetRow (button, row);
			Grid.SetColumn (button, column);
			button.SetValue (LanneVanMenuButton.BackgroundColorProperty, Color.FromHex (backgroundColor));
			button.Clicked += btnSocialLogin_Clicked;
			button.CommandParameter = provider;
			button.SetValue (LanneVanMenuButton.FontSizeProperty, 14d);
			button.SetValue (VisualElement.HeightRequestProperty, 40d);
			button.SetValue (LanneVanMenuButton.IsSeparatorVisibleProperty, false);
			// Loads the icon from an embedded resource id by evaluating ImageResourceExtension in
			// code with no service provider.
			button.LeftIconSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = iconResource }).ProvideValue (null);
			// The icon tint and the text colour use the same light value so both contrast with
			// each provider's background colour.
			button.SetValue (LanneVanMenuButton.LeftIconTintColorProperty, Color.FromHex ("#FAFAFA"));
			button.Text = Localize (textKey);
			button.SetValue (LanneVanMenuButton.TextColorProperty, Color.FromHex ("#FAFAFA"));
			return button;
		}

		#endregion

		#region Events

		void btnSocialLogin_Clicked (object sender, System.EventArgs e)
		{
		}

		#endregion
	}
}
