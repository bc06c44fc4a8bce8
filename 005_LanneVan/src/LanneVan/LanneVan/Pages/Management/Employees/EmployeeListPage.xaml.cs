/*
 * Shows a list of employee contacts and opens an options popup for the row that was tapped. Each
 * row is built in code by CreateEmployeeItemTemplate as a framed two-row grid. Its labels and
 * icons bind to properties of the row's item, and its options button carries the item's ID as its
 * command parameter. When that button is clicked, btnListOption_Clicked reads the ID back, finds
 * the contact in the view model's ContactsPage.DataSource and pushes an EmployeeListingPopup for
 * it. Converters for icon visibility are found through FindResource, which checks the page before
 * the application.
 */
using System;
using System.Linq;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models.Management.Employees;
using LanneVan.Popups.Management.Employees;
using LanneVan.Popups.Management.Suppliers;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeListPage : ContentPage
    {
        public EmployeeListPage()
        {
            this.InitializeComponent();
        }

        public void btnListOption_Clicked(object sender, EventArgs e)
        {
            // Nothing happens unless the page's binding context is an EmployeeListViewModel, so
            // clicks made before the context is set are ignored.
            if (this.BindingContext is EmployeeListViewModel vm)
            {
                // This is a direct cast, so the handler expects to be wired only to image buttons,
                // as optionsButton is in the template. Any other sender type throws
                // InvalidCastException here.
                var button = (Xamarin.Forms.ImageButton)sender;
                var commandparameter = button.CommandParameter;
                // The ID arrives boxed through the CommandParameter binding. A null or non-int
                // parameter, for example before the binding resolves, is skipped.
                if (commandparameter is int)
                {
                    var id = (int)commandparameter;
                    // The first item with a matching ID is used. If no item matches, no popup
                    // opens.
                    var contact = vm.ContactsPage.DataSource.FirstOrDefault(x => x.ID == id);
                    if (contact != null)
                    {
                        // Along with the selected contact, the popup receives the whole data
                        // source and two callbacks.
                        var popup = new EmployeeListingPopup(userservice, contact, vm.ContactsPage.DataSource, DeleteContact, UpdateList);
                        // PushPopupAsync is not awaited, so the handler returns before the popup
                        // has finished appearing.
                        Navigation.PushPopupAsync(popup);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a template whose factory runs for each row it is used to create. Every row
        /// therefore gets its own controls, bindings and Clicked subscription.
        /// </summary>
        private DataTemplate CreateEmployeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5, 2, 5, 5),
                    CornerRadius = 5,
                    HasShadow = false
                };
                // A dynamic resource is used so the frame colour follows later changes to that
                // resource.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Column 0 takes the remaining width. Column 1 is fixed at 40 to fit the 40-wide
                // options button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var nameLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = "SemiBold",
                    FontSize = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "GoodName");
                grid.Children.Add(nameLabel);

                var detailsStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(detailsStack, 1);
                Grid.SetColumn(detailsStack, 0);

                var companyLabel = new Xamarin.Forms.Label
                {
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center
                };
                companyLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "CompanyName");
                detailsStack.Children.Add(companyLabel);

                var jobTitleLabel = new Xamarin.Forms.Label
                {
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center
                };
                jobTitleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "JobTitle");
                detailsStack.Children.Add(jobTitleLabel);
                grid.Children.Add(detailsStack);

                var statusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal
                };
                // statusStack shares row 0, column 0 with nameLabel and is end-aligned, so its
                // icons sit at the right of the name row.
                Grid.SetRow(statusStack, 0);
                Grid.SetColumn(statusStack, 0);
                // Each status icon's IsVisible is bound directly to a property of the item, with
                // no converter.
                statusStack.Children.Add(CreateListIcon(Aspect.AspectFit, "IsMMInvited", null, "LanneVan.Resources.Images.color.invited"));
                statusStack.Children.Add(CreateListIcon(Aspect.AspectFit, "IsAdmin", null, "LanneVan.Resources.Images.color.company_manager"));
                statusStack.Children.Add(CreateListIcon(Aspect.AspectFit, "IsSuspended", null, "LanneVan.Resources.Images.color.suspended"));
                statusStack.Children.Add(CreateListIcon(Aspect.AspectFit, "IsDefault", null, "LanneVan.Resources.Images.color.star_color"));
                statusStack.Children.Add(CreateListIcon(Aspect.AspectFit, "HasCustomPermissions", null, "LanneVan.Resources.Images.color.custom_permissions"));
                grid.Children.Add(statusStack);

                var contactStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal
                };
                // Uses the same arrangement as statusStack, but on the second row beside the
                // company and job title labels.
                Grid.SetRow(contactStack, 1);
                Grid.SetColumn(contactStack, 0);
                // Contact icons pass a converter taken from resources, so their visibility comes
                // from the converted bound value rather than the raw value.
                contactStack.Children.Add(CreateListIcon(Aspect.AspectFill, "Email", (IValueConverter)this.FindResource("hideifnullconverter"), "LanneVan.Resources.Images.color.email"));
                contactStack.Children.Add(CreateListIcon(Aspect.AspectFill, "PhoneLand", (IValueConverter)this.FindResource("hideifnullconverter"), "LanneVan.Resources.Images.color.office_phone"));
                contactStack.Children.Add(CreateListIcon(Aspect.AspectFill, "PhoneWhatsApp", (IValueConverter)this.FindResource("hideifnullconverter"), "LanneVan.Resources.Images.color.whatsapp"));
                contactStack.Children.Add(CreateListIcon(Aspect.AspectFill, "PhoneMobile", (IValueConverter)this.FindResource("hideifnullconverter"), "LanneVan.Resources.Images.color.mobile_phone"));
                contactStack.Children.Add(CreateListIcon(Aspect.AspectFill, "WeChat", (IValueConverter)this.FindResource("hideifnullconverter"), "LanneVan.Resources.Images.color.wechat"));
                grid.Children.Add(contactStack);

                var optionsButton = new ToolButton
                {
                    Padding = new Thickness(5),
                    HeightRequest = 40,
                    WidthRequest = 40,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(optionsButton, 0);
                // Spanning both rows centres the button vertically in column 1.
                Grid.SetRowSpan(optionsButton, 2);
                Grid.SetColumn(optionsButton, 1);
                optionsButton.SetValue(ToolButton.AspectProperty, Aspect.AspectFit);
                optionsButton.Clicked += this.btnListOption_Clicked;
                // This ID binding is what btnListOption_Clicked reads back to find the row's
                // contact.
                optionsButton.SetBinding(Xamarin.Forms.ImageButton.CommandParameterProperty, "ID");
                optionsButton.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_short" }).ProvideValue(null);
                grid.Children.Add(optionsButton);

                frame.Content = grid;
                return frame;
            });
        }

        /// <summary>
        /// Builds a 30x30 image whose visibility is bound to the given path and whose source is
        /// loaded from the given resource name.
        /// </summary>
        private static Tellenex.Xam.Controls.Image CreateListIcon(Aspect aspect, string path, IValueConverter converter, string resource)
        {
            var image = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 30,
                WidthRequest = 30
            };
            image.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, aspect);
            if (converter == null)
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding(path));
            else
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: converter, converterParameter: "True"));
            // ProvideValue is called with null, so the extension is given no service provider.
            image.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = resource }).ProvideValue(null);
            return image;
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, then falls back to the
        /// application-wide dictionary.
        /// </summary>
        private object FindResource(string key)
        {
            // Resources is checked for null before use, because a page may have no dictionary of
            // its own.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
