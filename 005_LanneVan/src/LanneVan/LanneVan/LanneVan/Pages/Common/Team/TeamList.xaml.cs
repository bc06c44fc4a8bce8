/*
 * Builds in code the visual row for one team member: a frame holding a two-row grid with name, job
 * title, role icons, contact icons and an options button. Every value comes from bindings on the
 * row's data item (GoodName, JobTitle, ID and flag or contact properties). CreateTeamMemberItem
 * calls CreateIcon for each icon and FindResource once for the converter that the contact icons
 * share.
 */
using Tellenex.Xam.Controls;
using LanneVan.Controls;
using LanneVan.Models;
using LanneVan.Utils;
using LanneVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamList : ContentPage
    {
        // Row layout of one team member in the list.
        private Frame CreateTeamMemberItem()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 5),
                CornerRadius = 5f,
                HasShadow = false
            };
            // A dynamic resource rather than a fixed colour, so the frame's background follows any
            // later change to that resource key.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

            var grid = new Grid();
            // Both rows and the first column use the default star size, so the rows split the
            // height equally and column 0 takes all width left after the 40-unit column.
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var nameLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 18,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "GoodName");
            grid.Children.Add(nameLabel, 0, 0);

            var jobTitleLabel = new Xamarin.Forms.Label
            {
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center
            };
            jobTitleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "JobTitle");
            grid.Children.Add(jobTitleLabel, 0, 1);

            var rolesStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            // Role icons pass no converter, so each icon's IsVisible binds directly to its flag
            // property on the item.
            rolesStack.Children.Add(CreateIcon("IsMMInvited", "LanneVan.Resources.Images.color.invited", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("IsAdmin", "LanneVan.Resources.Images.color.company_manager", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("IsSuspended", "LanneVan.Resources.Images.color.suspended", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("IsDefault", "LanneVan.Resources.Images.color.star_color", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("HasCustomPermissions", "LanneVan.Resources.Images.color.custom_permissions", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("CanReceiveNotifications", "LanneVan.Resources.Images.color.notifications_color", Aspect.AspectFit, null));
            rolesStack.Children.Add(CreateIcon("IsWarehouseKeeper", "LanneVan.Resources.Images.color.warehouse-color", Aspect.AspectFit, null));
            // The role icons share cell (0,0) with the name label, and End alignment places them
            // at the right edge of that cell, on the same line as the name.
            grid.Children.Add(rolesStack, 0, 0);

            // Looked up once per row and reused by all five contact icons below.
            var hideIfNullConverter = (IValueConverter)FindResource("hideifnullconverter");

            var contactsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            contactsStack.Children.Add(CreateIcon("Email", "LanneVan.Resources.Images.color.email", Aspect.AspectFill, hideIfNullConverter));
            contactsStack.Children.Add(CreateIcon("PhoneLand", "LanneVan.Resources.Images.color.office_phone", Aspect.AspectFill, hideIfNullConverter));
            contactsStack.Children.Add(CreateIcon("PhoneWhatsApp", "LanneVan.Resources.Images.color.whatsapp", Aspect.AspectFill, hideIfNullConverter));
            contactsStack.Children.Add(CreateIcon("PhoneMobile", "LanneVan.Resources.Images.color.mobile_phone", Aspect.AspectFill, hideIfNullConverter));
            contactsStack.Children.Add(CreateIcon("WeChat", "LanneVan.Resources.Images.color.wechat", Aspect.AspectFill, hideIfNullConverter));
            // The contact icons share cell (0,1) with the job title, just as the role icons share
            // the name's cell.
            grid.Children.Add(contactsStack, 0, 1);

            var optionsButton = new ToolButton
            {
                Padding = new Thickness(5),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center
            };
            optionsButton.SetValue(ToolButton.AspectProperty, Aspect.AspectFit);
            // The handler is subscribed once for each row created, so every row's button raises
            // the same page handler.
            optionsButton.Clicked += btnListOption_Clicked;
            // Binding the command parameter to the item's ID lets the clicked button carry which
            // member it belongs to.
            optionsButton.SetBinding(ImageButton.CommandParameterProperty, "ID");
            optionsButton.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_short" }).ProvideValue(null);
            // The span of 2 makes the options button fill column 1 across both rows, beside the
            // name and job title.
            Grid.SetRowSpan(optionsButton, 2);
            grid.Children.Add(optionsButton, 1, 0);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Static, and it touches no page state; each call returns a new 30x30 image.
        /// </summary>
        private static Tellenex.Xam.Controls.Image CreateIcon(string visibilityPath, string source, Aspect aspect, IValueConverter converter)
        {
            var image = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 30,
                WidthRequest = 30
            };
            image.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, aspect);
            // With a converter, the bound value passes through it with the parameter "True";
            // without one, the parameter is null and the property's value sets visibility as is.
            image.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(visibilityPath, converter: converter, converterParameter: converter != null ? "True" : null));
            image.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);
            return image;
        }

        private object FindResource(string key)
        {
            // Page-level resources take precedence. On a miss, lookup falls back to the
            // application dictionary, whose indexer throws KeyNotFoundException when the key is
            // absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
