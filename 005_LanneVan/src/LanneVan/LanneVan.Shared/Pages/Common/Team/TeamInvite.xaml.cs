/*
 * Builds the team-invitation page in code: a form for the invitee's name, email and position,
 * notification and permission checkboxes, and an initially hidden permission list whose rows bind
 * to the view model's Items. The send button is enabled only while both the name and email entries
 * report IsValid. The permissions checkbox and select-all handlers call the view model captured in
 * OnAppearing, so they depend on the page having appeared with a TeamInviteViewModel binding
 * context.
 */
using System;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Behaviors;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Models;
using LanneVan.ViewModels.Common.Team;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamInvite : ContentPage
    {
        /// <summary>
        /// Assigned only in OnAppearing and null before then, so the handlers that use it throw
        /// NullReferenceException if they fire earlier.
        /// </summary>
        TeamInviteViewModel ViewModel;
        string TXT_INVITE_JALTEDEX_LANNEVAN;
        string TXT_WOULD_YOU_LIKE_TO_SEND_MAIL_TMP;

		public TeamInvite()
        {
            InitializeComponent();
            Title = "Invite to Team".AddLocalization();

			// Localized format templates, resolved once at construction and passed to
			// string.Format when the confirmation dialogs open.
			TXT_INVITE_JALTEDEX_LANNEVAN = "TXT_INVITE_JALTEDEX_LANNEVAN".AddLocalization();
			TXT_WOULD_YOU_LIKE_TO_SEND_MAIL_TMP = "TXT_WOULD_YOU_LIKE_TO_SEND_MAIL_TMP".AddLocalization();
        }

        private void InitializeComponent()
        {
            string Localize(string key) => (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
            double fieldLabelFontSize = (double)Application.Current.Resources["FieldLabelFontSize"];
            Color borderErrorColor = Color.FromHex("#F44336");

            Title = Localize("Invite to Team");

            var rootGrid = new Grid { Padding = new Thickness(10) };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 0);

            var formGrid = new Grid();
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Invitation mail info
            var mailInfoFrame = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false };
            Grid.SetRow(mailInfoFrame, 0);
            var lblMailInfo = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblMailInfo.Text = Localize("Label.SendInvitationMail");
            mailInfoFrame.Content = lblMailInfo;
            formGrid.Children.Add(mailInfoFrame);

            // Invitee data
            var inviteeFrame = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false };
            Grid.SetRow(inviteeFrame, 1);
            var inviteeStack = new StackLayout { Spacing = 5 };

            var lblName = new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = fieldLabelFontSize };
            lblName.Text = Localize("Invitee Name");
            inviteeStack.Children.Add(lblName);

            txtNameSurname = new ExtendedEntry();
            txtNameSurname.SetValue(ExtendedEntry.BorderErrorColorProperty, borderErrorColor);
            txtNameSurname.SetValue(ExtendedEntry.ErrorTextProperty, "");
            txtNameSurname.SetValue(ExtendedEntry.ImageAlignmentProperty, ImageAlignment.Left);
            txtNameSurname.Placeholder = Localize("Invitee Name");
            txtNameSurname.Text = "";
            txtNameSurname.Behaviors.Add(new EmptyEntryValidatorBehavior());
            inviteeStack.Children.Add(txtNameSurname);

            var lblNameRequired = new Xamarin.Forms.Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label)),
                IsVisible = false,
                TextColor = Color.Red
            };
            lblNameRequired.Text = Localize("Required");
            var nameInvalidTrigger = new DataTrigger(typeof(Xamarin.Forms.Label))
            {
                Binding = new Binding("IsValid", source: txtNameSurname),
                Value = false
            };
            nameInvalidTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            lblNameRequired.Triggers.Add(nameInvalidTrigger);
            inviteeStack.Children.Add(lblNameRequired);

            var lblEmail = new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = fieldLabelFontSize };
            lblEmail.Text = Localize("EmailAddress");
            inviteeStack.Children.Add(lblEmail);

            txtEmail = new ExtendedEntry();
            txtEmail.SetValue(ExtendedEntry.BorderErrorColorProperty, borderErrorColor);
            txtEmail.SetValue(ExtendedEntry.ErrorTextProperty, "");
            txtEmail.SetValue(ExtendedEntry.ImageAlignmentProperty, ImageAlignment.Left);
            txtEmail.Placeholder = Localize("EmailAddress");
            txtEmail.Text = "";
            txtEmail.Behaviors.Add(new EmptyEntryValidatorBehavior());
            inviteeStack.Children.Add(txtEmail);

            var lblEmailRequired = new Xamarin.Forms.Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label)),
                IsVisible = false,
                TextColor = Color.Red
            };
            lblEmailRequired.Text = Localize("Required");
            var emailInvalidTrigger = new DataTrigger(typeof(Xamarin.Forms.Label))
            {
                Binding = new Binding("IsValid", source: txtEmail),
                Value = false
            };
            emailInvalidTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            lblEmailRequired.Triggers.Add(emailInvalidTrigger);
            inviteeStack.Children.Add(lblEmailRequired);

            var lblLoginCredential = new Xamarin.Forms.Label { FontSize = 13, IsVisible = true };
            lblLoginCredential.Text = Localize("Label.LoginCredential");
            inviteeStack.Children.Add(lblLoginCredential);

            var lblPosition = new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = fieldLabelFontSize };
            lblPosition.Text = Localize("Label.PositionInCompany");
            inviteeStack.Children.Add(lblPosition);

            txtPosition = new ExtendedEntry();
            txtPosition.SetValue(ExtendedEntry.BorderErrorColorProperty, borderErrorColor);
            txtPosition.SetValue(ExtendedEntry.ErrorTextProperty, "");
            txtPosition.SetValue(ExtendedEntry.ImageAlignmentProperty, ImageAlignment.Left);
            txtPosition.Placeholder = Localize("Label.PositionInCompany");
            txtPosition.Text = "";
            inviteeStack.Children.Add(txtPosition);

            var lblEmployeeListPage = new Xamarin.Forms.Label { FontSize = 13, IsVisible = true };
            lblEmployeeListPage.Text = Localize("Label.EmployeeListPage");
            inviteeStack.Children.Add(lblEmployeeListPage);

            inviteeFrame.Content = inviteeStack;
            formGrid.Children.Add(inviteeFrame);

            // Options
            var optionsFrame = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false };
            Grid.SetRow(optionsFrame, 2);
            var optionsGrid = new Grid();
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var lblCustomize = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblCustomize, 0);
            lblCustomize.Text = Localize("Label.CustomizeUserPermissions");
            optionsGrid.Children.Add(lblCustomize);

            chkNotifications = new SfCheckBox { IsChecked = true };
            Grid.SetRow(chkNotifications, 1);
            chkNotifications.Text = Localize("Form.ReceiveNotification");
            optionsGrid.Children.Add(chkNotifications);

            chkCustomize = new SfCheckBox { IsChecked = true };
            Grid.SetRow(chkCustomize, 2);
            chkCustomize.StateChanged += chkCustomPermissions_StateChanged;
            chkCustomize.Text = Localize("Form.DefaultPermissions");
            optionsGrid.Children.Add(chkCustomize);

            lblWarning = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblWarning, 3);
            lblWarning.Text = Localize("Label.CustomPermissionsWarning");
            lblWarning.TextColor = Color.FromHex("#D32F2F");
            optionsGrid.Children.Add(lblWarning);

            optionsFrame.Content = optionsGrid;
            formGrid.Children.Add(optionsFrame);

            // Permissions
            pnlPermissions = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false, IsVisible = false };
            Grid.SetRow(pnlPermissions, 3);
            var permissionsGrid = new Grid();
            permissionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            permissionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            permissionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });

            var lblSelectPermissions = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblSelectPermissions, 0);
            lblSelectPermissions.Text = Localize("Label.SelectPermissions");
            permissionsGrid.Children.Add(lblSelectPermissions);

            lstPermissions = new SfListView
            {
                IsVisible = true,
                ItemSize = 55,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            Grid.SetRow(lstPermissions, 1);
            lstPermissions.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var itemTemplateLoader = new byd { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, lstPermissions, permissionsGrid, pnlPermissions, formGrid, scrollView, rootGrid, this };
            lstPermissions.ItemTemplate = itemTemplate;

            var selectedItemTemplateLoader = new bye { root = this };
            var selectedItemTemplate = new DataTemplate(selectedItemTemplateLoader.LoadDataTemplate);
            selectedItemTemplateLoader.parentValues = new object[] { selectedItemTemplate, lstPermissions, permissionsGrid, pnlPermissions, formGrid, scrollView, rootGrid, this };
            lstPermissions.SelectedItemTemplate = selectedItemTemplate;

            permissionsGrid.Children.Add(lstPermissions);

            lblSelectAll = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Medium",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                InputTransparent = false
            };
            Grid.SetRow(lblSelectAll, 2);
            lblSelectAll.Clicked += lblSelectAll_Clicked;
            lblSelectAll.Text = Localize("Select All");
            lblSelectAll.TextColor = Color.FromHex("#1976D2");
            permissionsGrid.Children.Add(lblSelectAll);

            lblSelectedPermissionCount = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(lblSelectedPermissionCount, 2);
            lblSelectedPermissionCount.Text = "0 Selected.";
            permissionsGrid.Children.Add(lblSelectedPermissionCount);

            pnlPermissions.Content = permissionsGrid;
            formGrid.Children.Add(pnlPermissions);

            scrollView.Content = formGrid;
            rootGrid.Children.Add(scrollView);

            // Send button
            var sendButton = new Tellenex.Xam.Controls.Button
            {
                CommandParameter = "1",
                HeightRequest = 40,
                IsEnabled = false
            };
            Grid.SetRow(sendButton, 1);
            sendButton.Clicked += btnSendInvitation_Clicked;
            sendButton.Text = Localize("Button.SendInvitation");

            var formValidTrigger = new MultiTrigger(typeof(Tellenex.Xam.Controls.Button));
            formValidTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsValid", source: txtNameSurname),
                Value = true
            });
            formValidTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsValid", source: txtEmail),
                Value = true
            });
            formValidTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            sendButton.Triggers.Add(formValidTrigger);
            rootGrid.Children.Add(sendButton);

            Content = rootGrid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is TeamInviteViewModel viewModel)
            {
                ViewModel = viewModel;
            }
        }

        /// <summary>
        /// Exceptions from the view model call are passed to ErrorHandle instead of escaping this
        /// async void handler.
        /// </summary>
        async void chkCustomPermissions_StateChanged(System.Object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            try
            {
                avChanging.IsRunning = true;
                await ViewModel.IsCustomPermissionsChanged((bool?)e.NewValue);
                avChanging.IsRunning = false;
            }
            catch (Exception exception)
            {
                Models.Loggs.ErrorService.ErrorHandle(exception);
            }
        }

        async void btnSendInvitation_Clicked(System.Object sender, System.EventArgs e)
        {

            // The second prompt opens only after Yes on the first, and No on either one ends the
            // handler.
            var answer = await DisplayAlert("Invite to Team".AddLocalization(), string.Format(TXT_INVITE_JALTEDEX_LANNEVAN, "$0"), "Yes".AddLocalization(), "No".AddLocalization());
            if (answer)
            {
				var answer2 = await DisplayAlert("Invite to Team".AddLocalization(), string.Format(TXT_WOULD_YOU_LIKE_TO_SEND_MAIL_TMP, "$1"), "Yes".AddLocalization(), "No".AddLocalization());
				if (answer2)
				{
					avChanging.IsRunning = true;
				}
            }
        }

        async void lblSelectAll_Clicked(System.Object sender, System.EventArgs e)
        {
            // The spinner's running state is whatever boolean the view model returns.
            avChanging.IsRunning = await ViewModel.SelectAllChanged();
        }
    }
}
