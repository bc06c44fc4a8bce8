/*
 * Builds the new-stream-post page in code as a two-step tab view with hidden headers and swiping
 * turned off, so the user cannot switch steps by touch. Step 1 stacks a post type picker, the
 * content and default-comment editors, and media and product picker panels in a card above a
 * Continue button. Step 2 shows a group list in a card above a Save button that starts disabled.
 * Small static helpers build the shared pieces: step grids, cards, picker panels, labels, editors
 * and state buttons. All visible text comes from Localize and button backgrounds from LoadImage;
 * both call a markup extension directly instead of going through XAML.
 */
using System;
using LanneVan.CustomControls;
using LanneVan.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.QrCode;

namespace LanneVan.Pages.Management.HomeStream
{
    public partial class NewStreamPage : ContentPage
    {
        /// <summary>
        /// Embedded image used as the background of every button state; the states differ only by
        /// tint color.
        /// </summary>
        private const string ButtonImageResource = "LanneVan.Resources.Images.btn_white";

        private static readonly Color ButtonTextColor = Color.FromHex("#FAFAFA");
        private static readonly Color ButtonTintColor = Color.FromHex("#0277BD");
        private static readonly Color DisabledButtonTintColor = Color.FromHex("#607D8B");

        /// <summary>
        /// Assigned while InitializeComponent builds the layout, and null before it runs.
        /// </summary>
        private Syncfusion.XForms.TabView.SfTabView tvTabs;
        private ExtendedSfComboBox cmbTypes;
        private Tellenex.Xam.Controls.ExtendedEditor txtContent;
        private Tellenex.Xam.Controls.ExtendedEditor txtDefaultComment;
        private Grid pnlMedia;
        private Image imagePreview;
        private Grid pnlProducts;
        private Forms9Patch.StateButton btnStep1;
        private Syncfusion.ListView.XForms.SfListView lstGroups;
        private Forms9Patch.StateButton btnStep2;

        /// <summary>
        /// Both tabs are created before the tab view becomes the page Content, so every control
        /// field is assigned by the time this returns.
        /// </summary>
        private void InitializeComponent()
        {
            Title = Localize("New Stream Post");

            tvTabs = new Syncfusion.XForms.TabView.SfTabView
            {
                DisplayMode = Syncfusion.XForms.TabView.TabDisplayMode.NoHeader,
                EnableSwiping = false,
                VisibleHeaderCount = 4
            };
            tvTabs.Items.Add(CreateStep1Tab());
            tvTabs.Items.Add(CreateStep2Tab());

            Content = tvTabs;
        }

        /// <summary>
        /// Builds the form as five auto-height rows, in this order: post type, content, default
        /// comment with its Required hint, media panel and product panel.
        /// </summary>
        private Syncfusion.XForms.TabView.SfTabItem CreateStep1Tab()
        {
            var formGrid = new Grid();
            for (int row = 0; row < 5; row++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var postTypeSection = new StackLayout();
            postTypeSection.Children.Add(CreateSectionLabel("Post Type", "Regular"));
            postTypeSection.Children.Add(CreateHintLabel("Label.SelectPostType"));
            cmbTypes = new ExtendedSfComboBox
            {
                IsVisible = true,
                Watermark = Localize("Select a Type")
            };
            postTypeSection.Children.Add(cmbTypes);
            Grid.SetRow(postTypeSection, 0);
            formGrid.Children.Add(postTypeSection);

            var contentSection = new StackLayout();
            contentSection.Children.Add(CreateSectionLabel("Post Content", "Regular"));
            contentSection.Children.Add(CreateHintLabel("Label.VisiblePostContent"));
            // The editors bind by path to the page's BindingContext: StreamContent, and the nested
            // DefaultComment.Comment.
            txtContent = CreateEditor("StreamContent");
            contentSection.Children.Add(txtContent);
            Grid.SetRow(contentSection, 1);
            formGrid.Children.Add(contentSection);

            var commentSection = new StackLayout();
            commentSection.Children.Add(CreateSectionLabel("Default Comment", "Regular"));
            commentSection.Children.Add(CreateHintLabel("Label.DefaultCommentShows"));
            txtDefaultComment = CreateEditor("DefaultComment.Comment");
            // The empty-editor validator behavior is attached only to the default-comment editor.
            txtDefaultComment.Behaviors.Add(new Tellenex.Xam.Controls.Behaviors.EmptyEditorValidatorBehavior());
            commentSection.Children.Add(txtDefaultComment);

            var requiredLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                IsVisible = false,
                Text = Localize("Required"),
                TextColor = Color.Red
            };
            // The Required label starts hidden, and this DataTrigger makes it visible while
            // txtContent's IsValid matches "False".
            requiredLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsValid", source: txtContent),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            commentSection.Children.Add(requiredLabel);
            Grid.SetRow(commentSection, 2);
            formGrid.Children.Add(commentSection);

            // The media panel gets an image preview in its second row, first column, under the
            // title and Pick button.
            pnlMedia = CreatePickerPanel("Select Media", StateButton_Clicked);
            imagePreview = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 100
            };
            Grid.SetRow(imagePreview, 1);
            Grid.SetColumn(imagePreview, 0);
            pnlMedia.Children.Add(imagePreview);
            Grid.SetRow(pnlMedia, 3);
            formGrid.Children.Add(pnlMedia);

            pnlProducts = CreatePickerPanel("Select Product", StateButton_Clicked_1);
            Grid.SetRow(pnlProducts, 4);
            formGrid.Children.Add(pnlProducts);

            var stepGrid = CreateStepGrid();
            stepGrid.Children.Add(CreateCard(formGrid));

            // Continue starts enabled, and the MultiTrigger also sets IsEnabled true when
            // txtContent's IsValid is true. Whenever IsEnabled is false, DisabledState with its
            // own tint is shown instead.
            btnStep1 = CreateStateButton(btnStep1_Clicked);
            btnStep1.IsEnabled = true;
            btnStep1.DefaultState = CreateButtonState("Button.Continue", 20, ButtonTintColor);
            btnStep1.DisabledState = CreateButtonState("Button.Continue", 20, DisabledButtonTintColor);
            btnStep1.Triggers.Add(new MultiTrigger(typeof(Forms9Patch.StateButton))
            {
                Conditions =
                {
                    new BindingCondition
                    {
                        Binding = new Binding("IsValid", source: txtContent),
                        Value = "true"
                    }
                },
                Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = true } }
            });
            // The card sits in row 0 and the button in the fixed 60-unit row 1.
            Grid.SetRow(btnStep1, 1);
            stepGrid.Children.Add(btnStep1);

            return new Syncfusion.XForms.TabView.SfTabItem
            {
                Title = Localize("Step1"),
                TitleFontSize = 16,
                Content = new ScrollView { Content = stepGrid }
            };
        }

        /// <summary>
        /// Step 2 lists groups from the BindingContext's Items property. SingleDeselect allows one
        /// selected group, and tapping it again clears the selection.
        /// </summary>
        private Syncfusion.XForms.TabView.SfTabItem CreateStep2Tab()
        {
            lstGroups = new Syncfusion.ListView.XForms.SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 65,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect,
                ItemTemplate = new DataTemplate(LoadGroupItemTemplate),
                SelectedItemTemplate = new DataTemplate(LoadSelectedGroupItemTemplate)
            };
            lstGroups.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "Items");

            var stepGrid = CreateStepGrid();
            stepGrid.Children.Add(CreateCard(lstGroups));

            btnStep2 = CreateStateButton(btnStep2_Clicked);
            // Save starts disabled, so its DisabledState is what shows first.
            btnStep2.IsEnabled = false;
            btnStep2.DefaultState = CreateButtonState("Button.Save", 20, ButtonTintColor);
            btnStep2.DisabledState = CreateButtonState("Button.Save", 20, DisabledButtonTintColor);
            Grid.SetRow(btnStep2, 1);
            stepGrid.Children.Add(btnStep2);

            return new Syncfusion.XForms.TabView.SfTabItem
            {
                Title = Localize("Step2"),
                TitleFontSize = 16,
                Content = stepGrid
            };
        }

        /// <summary>
        /// Two rows: a star row that takes the leftover height for the card, and a fixed 60-unit
        /// row for the step's button.
        /// </summary>
        private static Grid CreateStepGrid()
        {
            var grid = new Grid { Padding = new Thickness(10) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            return grid;
        }

        /// <summary>
        /// Sets row 0 on the card so callers can add it straight to a step grid.
        /// </summary>
        private static Frame CreateCard(View content)
        {
            var frame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = content
            };
            Grid.SetRow(frame, 0);
            return frame;
        }

        /// <summary>
        /// Two auto rows, with a star column beside a 70-unit column. The title spans both columns
        /// of row 0, and the Pick button sits over its right-hand 70 units in the same row. Row 1
        /// is left for content the caller adds, such as the media preview. Only DefaultState is set
        /// on this button.
        /// </summary>
        private static Grid CreatePickerPanel(string titleKey, EventHandler pickClicked)
        {
            var panel = new Grid();
            panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            panel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            panel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });

            var title = CreateSectionLabel(titleKey, "Medium");
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 0);
            Grid.SetColumnSpan(title, 2);
            panel.Children.Add(title);

            var pickButton = CreateStateButton(pickClicked);
            pickButton.DefaultState = CreateButtonState("Button.Pick", 16, ButtonTintColor);
            Grid.SetRow(pickButton, 0);
            Grid.SetColumn(pickButton, 1);
            panel.Children.Add(pickButton);

            return panel;
        }

        private static Tellenex.Xam.Controls.Label CreateSectionLabel(string textKey, string fontFamily)
        {
            return new Tellenex.Xam.Controls.Label
            {
                FontFamily = fontFamily,
                FontSize = 18,
                Text = Localize(textKey)
            };
        }

        private static Label CreateHintLabel(string textKey)
        {
            return new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = Localize(textKey)
            };
        }

        /// <summary>
        /// Editor.Text binds two-way by default, so typed text is written back to the given path on
        /// the page's BindingContext.
        /// </summary>
        private static Tellenex.Xam.Controls.ExtendedEditor CreateEditor(string bindingPath)
        {
            var editor = new Tellenex.Xam.Controls.ExtendedEditor
            {
                AutoResize = true,
                BorderErrorColor = Color.Red,
                CornerRadius = 10,
                ErrorText = Localize("Required"),
                FontSize = 14,
                HeightRequest = 60,
                Placeholder = ""
            };
            editor.SetBinding(Editor.TextProperty, bindingPath);
            return editor;
        }

        /// <summary>
        /// ToggleBehavior false makes this a plain push button rather than a toggle, and the given
        /// handler is attached to Clicked.
        /// </summary>
        private static Forms9Patch.StateButton CreateStateButton(EventHandler clicked)
        {
            var button = new Forms9Patch.StateButton
            {
                Margin = new Thickness(0, 5, 0, 5),
                Alignment = TextAlignment.Center,
                HeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                ToggleBehavior = false,
                TrailingImage = true
            };
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Every button shares font, spacing and background image; only text, font size and tint
        /// vary between calls.
        /// </summary>
        private static Forms9Patch.ButtonState CreateButtonState(string textKey, double fontSize, Color tintColor)
        {
            return new Forms9Patch.ButtonState
            {
                FontFamily = "Regular",
                FontSize = fontSize,
                HasTightSpacing = true,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Text = Localize(textKey),
                TextColor = ButtonTextColor,
                BackgroundImage = new Forms9Patch.Image
                {
                    CapInsets = new Thickness(25, -1, 25, -1),
                    Fill = Forms9Patch.Fill.Fill,
                    Source = LoadImage(ButtonImageResource),
                    TintColor = tintColor
                }
            };
        }

        /// <summary>
        /// Runs the localization markup extension outside XAML by calling ProvideValue with no
        /// service provider and casting the result to string. The extension must therefore work
        /// without one.
        /// </summary>
        private static string Localize(string key)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Same approach for images: the image resource extension turns the resource name into an
        /// ImageSource.
        /// </summary>
        private static ImageSource LoadImage(string resource)
        {
            return (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = resource }).ProvideValue(null);
        }
    }
}
