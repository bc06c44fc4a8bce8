/*
 * Builds, in code, the card shown for each team member: a Frame that wraps a Grid with two rows
 * and two columns. The left column holds the name and job-title labels. Two horizontal strips of
 * small icons sit at the right end of that column, and each icon is shown or hidden by its own
 * binding. A button in a fixed 40-unit column spans both rows. Images come from running markup
 * extensions through a service provider that is built by hand and carries each element's parent
 * chain. The converter for the contact icons is looked up in the page's resources first and then
 * in the application's.
 */
namespace LanneVan.Pages.Common.Team
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Internals;

    public partial class TeamList : ContentPage
    {
        /// <summary>
        /// Each call builds a new card with its own NameScope. No binding context is set here, so
        /// every binding resolves against whatever item the card is later given.
        /// </summary>
        private object LoadDataTemplate()
        {
            var card = new Frame();
            var nameScope = new NameScope();
            // The scope is attached to the root card and passed to every markup-extension call
            // below, so the extensions see the same scope as the tree.
            NameScope.SetNameScope(card, nameScope);
            card.SetValue(Layout.PaddingProperty, new Thickness(5, 2, 5, 5));
            card.SetValue(Frame.CornerRadiusProperty, 5f);
            card.SetValue(Frame.HasShadowProperty, false);

            var cellGrid = new Grid();
            cellGrid.RowDefinitions.Add(new RowDefinition());
            cellGrid.RowDefinitions.Add(new RowDefinition());
            cellGrid.ColumnDefinitions.Add(new ColumnDefinition());
            // Column 0 keeps the default star width and takes the rest of the space. Column 1 is
            // fixed at 40, which matches the button's 40x40 size request.
            cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var l001 = new Tellenex.Xam.Controls.Label();
            l001.SetValue(Grid.RowProperty, 0);
            l001.SetValue(Grid.ColumnProperty, 0);
            l001.SetValue(Label.FontFamilyProperty, "SemiBold");
            l001.SetValue(Label.FontSizeProperty, 18d);
            l001.SetValue(Label.LineBreakModeProperty, LineBreakMode.NoWrap);
            l001.SetBinding(Label.TextProperty, new Binding("GoodName"));
            l001.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            cellGrid.Children.Add(l001);

            var l002 = new Label();
            l002.SetValue(Grid.RowProperty, 1);
            l002.SetValue(Grid.ColumnProperty, 0);
            l002.SetValue(Label.FontSizeProperty, 16d);
            l002.SetBinding(Label.TextProperty, new Binding("JobTitle"));
            l002.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            cellGrid.Children.Add(l002);

            // No column is set, so this strip lands in column 0, row 0, in the same cell as the
            // name label. LayoutOptions.End pushes it to the right edge of that cell. Icons appear
            // in the order they are added.
            var stckStates = new StackLayout();
            stckStates.SetValue(Grid.RowProperty, 0);
            stckStates.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            stckStates.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            // These state icons bind IsVisible straight to the item's properties with no
            // converter, so those properties must yield boolean values.
            AddIcon(Aspect.AspectFit, new Binding("IsMMInvited"), "LanneVan.Resources.Images.color.invited", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("IsAdmin"), "LanneVan.Resources.Images.color.company_manager", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("IsSuspended"), "LanneVan.Resources.Images.color.suspended", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("IsDefault"), "LanneVan.Resources.Images.color.star_color", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("HasCustomPermissions"), "LanneVan.Resources.Images.color.custom_permissions", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("CanReceiveNotifications"), "LanneVan.Resources.Images.color.notifications_color", stckStates, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFit, new Binding("IsWarehouseKeeper"), "LanneVan.Resources.Images.color.warehouse-color", stckStates, cellGrid, card, nameScope);
            cellGrid.Children.Add(stckStates);

            // Contact icons use the converter binding instead, so each one's visibility comes from
            // its contact field through the converter rather than from a flag.
            var stackCustom = new StackLayout();
            stackCustom.SetValue(Grid.RowProperty, 1);
            stackCustom.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            stackCustom.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            AddIcon(Aspect.AspectFill, CreateHideIfNullBinding("Email"), "LanneVan.Resources.Images.color.email", stackCustom, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFill, CreateHideIfNullBinding("PhoneLand"), "LanneVan.Resources.Images.color.office_phone", stackCustom, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFill, CreateHideIfNullBinding("PhoneWhatsApp"), "LanneVan.Resources.Images.color.whatsapp", stackCustom, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFill, CreateHideIfNullBinding("PhoneMobile"), "LanneVan.Resources.Images.color.mobile_phone", stackCustom, cellGrid, card, nameScope);
            AddIcon(Aspect.AspectFill, CreateHideIfNullBinding("WeChat"), "LanneVan.Resources.Images.color.wechat", stackCustom, cellGrid, card, nameScope);
            cellGrid.Children.Add(stackCustom);

            var btnListOption = new Tellenex.Xam.Controls.ToolButton();
            btnListOption.SetValue(Grid.RowProperty, 0);
            btnListOption.SetValue(Grid.RowSpanProperty, 2);
            btnListOption.SetValue(Grid.ColumnProperty, 1);
            btnListOption.SetValue(ImageButton.PaddingProperty, new Thickness(5));
            btnListOption.SetValue(Tellenex.Xam.Controls.ToolButton.AspectProperty, Aspect.AspectFit);
            // CommandParameter is bound to the item's ID, so the clicked button carries that
            // identifier for the handler.
            btnListOption.Clicked += btnListOption_Clicked;
            btnListOption.SetBinding(ImageButton.CommandParameterProperty, new Binding("ID"));
            btnListOption.SetValue(VisualElement.HeightRequestProperty, 40d);
            btnListOption.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            var optionsImage = new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_short" };
            // The parent chain is passed nearest first: button, then grid, then card. The result
            // is cast to ImageSource, so the extension must produce one.
            btnListOption.Source = (ImageSource)ProvideMarkupValue(optionsImage, Tellenex.Xam.Controls.ToolButton.SourceProperty, nameScope, btnListOption, cellGrid, card);
            btnListOption.SetValue(VisualElement.WidthRequestProperty, 40d);
            cellGrid.Children.Add(btnListOption);

            // Content is assigned only after every child has been added to the grid.
            card.SetValue(ContentView.ContentProperty, cellGrid);
            return card;
        }

        /// <summary>
        /// The converter parameter is the string "True", not a boolean. If neither dictionary holds
        /// the key, the cast of null gives null, and the binding is created without a converter.
        /// </summary>
        private BindingBase CreateHideIfNullBinding(string path)
        {
            var hideIfNullConverter = (IValueConverter)FindTemplateResource("hideifnullconverter");
            return new Binding(path, converter: hideIfNullConverter, converterParameter: "True");
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page entry with the same
        /// key takes precedence. Returns null when neither holds the key or both dictionaries are
        /// absent.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Each icon is sized 30x30 and appended to the given strip. Its parent chain, passed as
        /// icon, strip, grid, then card, tells the extension where the image is being placed.
        /// </summary>
        private static void AddIcon(Aspect aspect, BindingBase visibility, string resource, StackLayout stack, Grid cellGrid, Frame card, INameScope nameScope)
        {
            var icon = new Tellenex.Xam.Controls.Image();
            icon.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, aspect);
            icon.SetValue(VisualElement.HeightRequestProperty, 30d);
            icon.SetBinding(VisualElement.IsVisibleProperty, visibility);
            var source = new ImageMultiResourceExtension { Source = resource };
            icon.Source = (ImageSource)ProvideMarkupValue(source, Tellenex.Xam.Controls.Image.SourceProperty, nameScope, icon, stack, cellGrid, card);
            icon.SetValue(VisualElement.WidthRequestProperty, 30d);
            stack.Children.Add(icon);
        }

        /// <summary>
        /// The same SimpleValueTargetProvider is registered under both IProvideValueTarget and
        /// IReferenceProvider. The first element of objectAndParents is the target object, and the
        /// rest are its ancestors, nearest first.
        /// </summary>
        private static object ProvideMarkupValue(IMarkupExtension extension, object targetProperty, INameScope nameScope, params object[] objectAndParents)
        {
            var serviceProvider = new XamlServiceProvider();
            var valueTargetProvider = new SimpleValueTargetProvider(objectAndParents, targetProperty, nameScope);
            serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
            serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
            return extension.ProvideValue(serviceProvider);
        }
    }
}
