/*
 * Builds a menu of seven variant-management pages the first time the page appears, and opens the
 * chosen page when one of its buttons is tapped. OnAppearing puts the page entries into one
 * collapsable group model and passes it to BuildMenu. BuildMenu turns that group into a grid with
 * a heading and a stack of buttons, and adds the grid to customMenu. Each button stores the full
 * type name of its target page as CommandParameter. The shared click handler resolves that name by
 * reflection, creates the page and pushes it onto the navigation stack.
 */
using Tellenex.Xam.Controls;
using LanneVan.CustomControls;
using LanneVan.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantTypesList : ContentPage
    {
        /// <summary>
        /// OnAppearing runs again each time this page returns to view, for example after a pushed
        /// page is popped. Building only while this flag is false stops customMenu from getting a
        /// second copy of every button.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// BuildMenu adds a standalone button for each page in this list, placed after all groups.
        /// </summary>
        private List<MobilePagesModel> outPages = new List<MobilePagesModel>();

        public VariantTypesList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
            {
                // IsCollapsable set to true sends this group down BuildMenu's CreateMenuGroup
                // branch, which gives it a heading row labelled with the translated Name.
                UserGroupsModel userGroup = new UserGroupsModel()
                {
                    Name = MultiLanguage.Translate("Form.SelectVariant"),
                    IsCollapsable = true,
                    Pages = new List<MobilePagesModel>()
                };

                // Each Path is a namespace-qualified type name that btnDynamicMenuButtonClick
                // later passes to Type.GetType. If a page class is renamed or moved, its string
                // here must change with it. IconPath names an embedded image resource that
                // CreateButton loads.
                MobilePagesModel ProductCategories = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Product Categories"),
                    MenuTitle = MultiLanguage.Translate("Product Categories"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Categories.CategoryListPage"
                };

                MobilePagesModel ProductTypes = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Part Types"),
                    MenuTitle = MultiLanguage.Translate("Part Types"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantProductTypes"
                };

                MobilePagesModel ProductQualities = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Product Qualities"),
                    MenuTitle = MultiLanguage.Translate("Product Qualities"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantProductQuality"
                };

                MobilePagesModel ProductBrands = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Product Brands"),
                    MenuTitle = MultiLanguage.Translate("Product Brands"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantBrands"
                };

                MobilePagesModel ProductModels = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Product Models"),
                    MenuTitle = MultiLanguage.Translate("Product Models"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantModels"
                };

                MobilePagesModel ProductSubModels = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Product SubModels"),
                    MenuTitle = MultiLanguage.Translate("Product SubModels"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantSubModels"
                };

                MobilePagesModel ProductColors = new MobilePagesModel()
                {
                    Name = MultiLanguage.Translate("Colors"),
                    MenuTitle = MultiLanguage.Translate("Colors"),
                    IconPath = "LanneVan.Resources.Images.color.admin_section",
                    Path = "LanneVan.Pages.Management.Variants.VariantColors"
                };

                // The order of these Add calls is the top-to-bottom order of the buttons, because
                // CreateSecondary walks the list in sequence.
                userGroup.Pages.Add(ProductCategories);
                userGroup.Pages.Add(ProductTypes);
                userGroup.Pages.Add(ProductQualities);
                userGroup.Pages.Add(ProductBrands);
                userGroup.Pages.Add(ProductModels);
                userGroup.Pages.Add(ProductSubModels);
                userGroup.Pages.Add(ProductColors);

                List<UserGroupsModel> UserGroups = new List<UserGroupsModel>();

                UserGroups.Add(userGroup);

                BuildMenu(UserGroups);

                isLoaded = true;
            }
        }

        public async void btnDynamicMenuButtonClick(object sender, EventArgs e)
        {
            // Type.GetType returns null when the string cannot be resolved.
            // Activator.CreateInstance then throws on that null. A resolved type also needs a
            // public parameterless constructor.
            Type PageType = Type.GetType(((LanneVanMenuButton)sender).CommandParameter.ToString());

            // The cast uses as, so a created object that is not a Page reaches openPage as null.
            await openPage(Activator.CreateInstance(PageType) as Page);
        }

        private async Task openPage(Page TargetPage)
        {
            // The target is pushed onto this page's navigation stack, so it only works when the
            // page is hosted in a NavigationPage.
            await Navigation.PushAsync(TargetPage);
        }

        /// <summary>
        /// Every element is appended to customMenu, so calling this twice duplicates the menu; the
        /// isLoaded flag in OnAppearing prevents that.
        /// </summary>
        private void BuildMenu(List<UserGroupsModel> UserGroups)
        {
            foreach (UserGroupsModel userGroup in UserGroups)
            {
                if (userGroup.IsCollapsable)
                {
                    customMenu.Children.Add(CreateMenuGroup(userGroup));
                }
                else
                {
                    CreateSecondary(userGroup.Pages);
                }
            }

            // Standalone pages come after every group, whatever order the groups were in.
            foreach (MobilePagesModel singlePage in outPages)
            {
                customMenu.Children.Add(CreateButton(singlePage.MenuTitle, singlePage.Path, singlePage.IconPath));
            }
        }

        private View CreateMenuGroup(UserGroupsModel groupData)
        {
            Grid grid = new Grid();

            grid.HorizontalOptions = LayoutOptions.FillAndExpand;

            // The fixed 40-unit first row matches the heading label's HeightRequest. The star row
            // below takes the remaining height for the buttons.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            grid.Children.Add(new Tellenex.Xam.Controls.Label
            {
                Text = groupData.Name,
                FontFamily = "Medium",
                FontSize = 18,
                HeightRequest = 40,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0)
            }, 0, 0);

            // Grid.Children.Add(view, left, top) places the button stack in column 0, row 1, under
            // the heading.
            grid.Children.Add(CreateSecondary(groupData.Pages), 0, 1);

            return grid;
        }

        /// <summary>
        /// Returns a zero-spacing stack with one button per page, in list order. A null list gives
        /// an empty stack.
        /// </summary>
        private View CreateSecondary(List<MobilePagesModel> pageData)
        {
            StackLayout stackLayout = new StackLayout { Spacing = 0 };
            int ndx = 0;

            if (pageData != null)
            {
                foreach (MobilePagesModel innerPage in pageData)
                {
                    stackLayout.Children.Add(CreateButton(innerPage.MenuTitle, innerPage.Path, innerPage.IconPath));
                    ndx++;
                }
                ndx++;
            }

            return stackLayout;
        }

        private View OnePixel()
        {
            BoxView line = new BoxView
            {
                BackgroundColor = Color.FromHex("#ECEFF1"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            return line;
        }

        private LanneVanMenuButton CreateButton(string Text, string CommandParam, string Icon)
        {
            // Every button gets the same click handler. The page it opens is chosen only by the
            // CommandParameter set below.
            LanneVanMenuButton btnMenuOption = new LanneVanMenuButton();

            btnMenuOption.Clicked += btnDynamicMenuButtonClick;
            btnMenuOption.CommandParameter = CommandParam;
            btnMenuOption.HeightRequest = 50;
            btnMenuOption.Text = Text;
            btnMenuOption.LeftIconSource = ImageExtension.FromResource(Icon);
            btnMenuOption.FontSize = 18;
            // The Resources indexer throws when a key is missing, and the cast needs the stored
            // value to be a Color. The keys are looked up exactly as spelled here.
            btnMenuOption.TextColor = (Color)Application.Current.Resources["MenuButtonTextColor"];
            btnMenuOption.BackgroundColor = (Color)Application.Current.Resources["MenuButtonBackgroundColor"];
            btnMenuOption.SeparatorColor = (Color)Application.Current.Resources["MenuButtonSeperatorColor"];
            btnMenuOption.IsSeparatorVisible = true;

            return btnMenuOption;
        }
    }
}
