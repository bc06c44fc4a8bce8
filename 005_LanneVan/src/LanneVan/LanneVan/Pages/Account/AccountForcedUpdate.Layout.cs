/*
 * Builds the forced-update page in code: a red warning in a frame, a two-column form of labelled
 * entries bound by path to the page's binding context, and an update button below them. The button
 * starts disabled, and a multi-trigger enables it only while both name entries report IsValid.
 * Caption, placeholder, hint and button texts all pass their keys through ML().
 */
using System;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    public partial class AccountForcedUpdate : MMContentPage
    {
        /// <summary>
        /// The name entries are fields because the button's trigger bindings use them as sources;
        /// each entry also carries its own text binding.
        /// </summary>
        private Tellenex.Xam.Controls.ExtendedEntry txtEmployeeFirstName;
        private Tellenex.Xam.Controls.ExtendedEntry txtEmployeeLastName;
        private Tellenex.Xam.Controls.ExtendedEntry txtJobTitle;
        private Tellenex.Xam.Controls.ExtendedEntry txtOfficePhone;
        private Tellenex.Xam.Controls.ExtendedEntry txtMobilePhone;
        private Tellenex.Xam.Controls.ExtendedEntry txtWhatsApp;
        private Tellenex.Xam.Controls.ExtendedEntry txtEmployeeWeChat;

        private void InitializeComponent()
        {
            this.Title = "UpdateRequired".ML();
            this.SetValue(MMContentPage.EnableBackButtonOverrideProperty, true);
            this.SetValue(NavigationPage.HasBackButtonProperty, true);

            var mainGrid = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 10
            };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            var warningLabel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Form.UpdateWarning".ML(),
                TextColor = Color.FromHex("#D32F2F"),
                VerticalTextAlignment = TextAlignment.Start
            };
            var warningFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = warningLabel
            };
            Grid.SetRow(warningFrame, 0);
            Grid.SetColumn(warningFrame, 0);
            mainGrid.Children.Add(warningFrame);

            var formGrid = new Grid();
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            for (int row = 0; row < 9; row++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            txtEmployeeFirstName = CreateEntry("Name", "Name", false);
            txtEmployeeFirstName.Behaviors.Add(new Tellenex.Xam.Controls.Behaviors.EmptyEntryValidatorBehavior());
            txtEmployeeLastName = CreateEntry("LastName", "SurName", false);
            txtEmployeeLastName.Behaviors.Add(new Tellenex.Xam.Controls.Behaviors.EmptyEntryValidatorBehavior());
            txtJobTitle = CreateEntry("JobTitle", "JobTitle", false);
            txtOfficePhone = CreateEntry("OfficePhone", "PhoneLand", true);
            txtMobilePhone = CreateEntry("MobilePhone", "PhoneMobile", true);
            txtWhatsApp = CreateEntry("WhatsappPhone", "PhoneWhatsApp", true);
            txtEmployeeWeChat = CreateEntry("WeChatID", "WeChat", false);

            AddFormRow(formGrid, 1, "Name", txtEmployeeFirstName);
            AddFormRow(formGrid, 2, "LastName", txtEmployeeLastName);
            AddFormRow(formGrid, 3, "JobTitle", txtJobTitle);
            AddFormRow(formGrid, 5, "OfficePhone", CreateEntryWithHint(txtOfficePhone, "Form.PhoneTypeWarning"));
            AddFormRow(formGrid, 6, "MobilePhone", CreateEntryWithHint(txtMobilePhone, "Form.PhoneTypeWarning"));
            AddFormRow(formGrid, 7, "WhatsappPhone", CreateEntryWithHint(txtWhatsApp, "Form.PhoneTypeWarning"));
            AddFormRow(formGrid, 8, "WeChatID", CreateEntryWithHint(txtEmployeeWeChat, "Form.WeChatIDWarning"));

            var formFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = formGrid
            };
            Grid.SetRow(formFrame, 1);
            Grid.SetColumn(formFrame, 0);
            mainGrid.Children.Add(formFrame);

            var updateButton = new Forms9Patch.StateButton
            {
                HeightRequest = 40,
                IsEnabled = false
            };
            Grid.SetRow(updateButton, 3);
            updateButton.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
            updateButton.Clicked += btnUpdateClick;
            updateButton.SetValue(Forms9Patch.Button.CommandParameterProperty, "1");
            updateButton.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Horizontal);
            updateButton.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
            updateButton.SetValue(Forms9Patch.Button.TrailingImageProperty, true);
            updateButton.SetValue(Forms9Patch.StateButton.DefaultStateProperty, CreateButtonState(Color.FromHex("#2BB2DC")));
            updateButton.SetValue(Forms9Patch.StateButton.DisabledStateProperty, CreateButtonState(Color.FromHex("#90A4AE")));

            var enableTrigger = new MultiTrigger(typeof(Forms9Patch.StateButton));
            enableTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsValid", source: txtEmployeeFirstName),
                Value = "true"
            });
            enableTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsValid", source: txtEmployeeLastName),
                Value = "true"
            });
            enableTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.IsEnabledProperty,
                Value = true
            });
            updateButton.Triggers.Add(enableTrigger);
            mainGrid.Children.Add(updateButton);

            this.Content = new ScrollView
            {
                Content = mainGrid
            };
        }

        /// <summary>
        /// Places a localized caption in column 0 and the field in column 1 of the given row, so
        /// captions take a quarter of the width under the 1:3 column split.
        /// </summary>
        private static void AddFormRow(Grid grid, int row, string captionKey, View field)
        {
            var caption = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "Regular",
                FontSize = 16,
                Text = captionKey.ML()
            };
            Grid.SetRow(caption, row);
            Grid.SetColumn(caption, 0);
            grid.Children.Add(caption);

            Grid.SetRow(field, row);
            Grid.SetColumn(field, 1);
            grid.Children.Add(field);
        }

        /// <summary>
        /// The text binding path is resolved against whatever binding context the entry inherits.
        /// For example, ("OfficePhone", "PhoneLand", true) gives a telephone keyboard, the
        /// localized "OfficePhone" placeholder and a Text binding to PhoneLand.
        /// </summary>
        private static Tellenex.Xam.Controls.ExtendedEntry CreateEntry(string placeholderKey, string bindingPath, bool isPhone)
        {
            var entry = new Tellenex.Xam.Controls.ExtendedEntry();
            entry.SetValue(Tellenex.Xam.Controls.ExtendedEntry.BorderErrorColorProperty, Color.Red);
            entry.SetValue(Tellenex.Xam.Controls.ExtendedEntry.ErrorTextProperty, "");
            if (isPhone)
            {
                entry.Keyboard = Keyboard.Telephone;
            }
            entry.Placeholder = placeholderKey.ML();
            entry.SetBinding(Entry.TextProperty, bindingPath);
            return entry;
        }

        /// <summary>
        /// Stacks the entry above a small localized hint, so the form row holds both while
        /// AddFormRow treats them as one view.
        /// </summary>
        private static StackLayout CreateEntryWithHint(Tellenex.Xam.Controls.ExtendedEntry entry, string hintKey)
        {
            var hint = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 12,
                Text = hintKey.ML()
            };
            var stack = new StackLayout();
            stack.Children.Add(entry);
            stack.Children.Add(hint);
            return stack;
        }

        /// <summary>
        /// Called once per state, so the default and disabled states each get their own image,
        /// differing only in tint colour.
        /// </summary>
        private static Forms9Patch.ButtonState CreateButtonState(Color tintColor)
        {
            var backgroundImage = new Forms9Patch.Image
            {
                Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(AccountForcedUpdate).Assembly)
            };
            // Left and right cap insets of 25 mark the image edges that are kept while the middle
            // stretches to the button's width.
            backgroundImage.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25, -1, 25, -1));
            backgroundImage.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.Fill);
            backgroundImage.SetValue(Forms9Patch.Image.TintColorProperty, tintColor);

            var state = new Forms9Patch.ButtonState
            {
                Text = "Button.UpdateandContinue".ML()
            };
            state.SetValue(Forms9Patch.ButtonState.AutoFitProperty, Forms9Patch.AutoFit.Lines);
            state.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
            state.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20d);
            state.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
            state.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Horizontal);
            state.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5d);
            state.SetValue(Forms9Patch.ButtonState.TextColorProperty, Color.FromHex("#FAFAFA"));
            state.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, backgroundImage);
            return state;
        }

    }
}
