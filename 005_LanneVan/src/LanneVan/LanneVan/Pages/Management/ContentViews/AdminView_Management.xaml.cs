/*
 * Builds a navigation menu at runtime from the logged-in user's groups and their pages, and opens
 * the matching page when a menu button is tapped. OnAppearing calls BuildMenu, which clears
 * customMenu and then, for each group, adds either a titled grid or a bare stack of buttons,
 * followed by buttons for the entries in outPages. Each button stores its page's Path as
 * CommandParameter. One shared click handler turns that string into a type, creates an instance
 * and pushes it onto the navigation stack, and it shows a translated alert if any step fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.CustomControls;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    #pragma warning disable CS1591 // Fehlendes XML-Kommentar für aus öffentlichem Typ sichtbare Member.
    public partial class AdminView_Management : ContentView
    {
        /// <summary>
        /// Pages appended after all group entries on every rebuild; the list starts empty.
        /// </summary>
        List<MobilePagesModel> outPages = new List<MobilePagesModel>();

        public AdminView_Management()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wenn die Seite erscheint.
        /// </summary>
        public async Task OnAppearing()
        {
            // Reads the current user's groups on every appearance, so the menu reflects whoever is
            // logged in at that moment.
            BuildMenu(App.LoggedUser.UserGroupsv2);
        }


        /// <summary>
        /// Menü aufbauen anhand des angemeldeten Users
        /// </summary>
        /// <param name="UserGroups"></param>
        void BuildMenu(List<UserGroupsModel> UserGroups)
        {
            // Clearing first keeps repeated appearances from stacking duplicate entries.
            customMenu.Children.Clear();

            #region Groups
            foreach (UserGroupsModel uGroup in UserGroups)
            {
                // Collapsible groups get a heading label above their buttons, while the others add
                // only their buttons.
                if (uGroup.IsCollapsable)
                    customMenu.Children.Add(CreateMenuGroup(uGroup));
                else
                    customMenu.Children.Add(CreateSecondary(uGroup.Pages));
            }
            #endregion

            #region OutPages
            foreach (MobilePagesModel outPage in outPages)
            {
                customMenu.Children.Add(CreateButton(outPage.MenuTitle, outPage.Path, outPage.IconPath));
            }
            #endregion
        }

        View CreateMenuGroup(UserGroupsModel groupData)
        {
            Grid returnGrid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand };

            #region Row Configuration

            // The fixed 40-unit row matches the label's HeightRequest, and the star row gives the
            // buttons all remaining height.
            returnGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) });
            returnGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            #endregion

            #region View configurations


            returnGrid.Children.Add(new Tellenex.Xam.Controls.Label()
            {
                Text = groupData.Name,
                FontFamily = "Medium",
                FontSize = 18,
                HeightRequest = 40,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0)
            }, 0, 0);

            returnGrid.Children.Add(CreateSecondary(groupData.Pages), 0, 1);

            #endregion
            return returnGrid;
        }
        View CreateSecondary(List<MobilePagesModel> pageData)
        {
            StackLayout returnStack = new StackLayout() { Spacing = 0};

            // A null page list yields an empty stack instead of an exception.
            if (pageData != null)
            {
                foreach (MobilePagesModel View in pageData)
                {
                    returnStack.Children.Add(CreateButton(View.MenuTitle, View.Path, View.IconPath));
                }
            }
            return returnStack;
        }
        
        LanneVanMenuButton CreateButton(string Text, string CommandParam, string Icon)
        {
            var newButton = new LanneVanMenuButton();
            // All buttons share one handler, and the CommandParameter set next is what tells them
            // apart.
            newButton.Clicked += btnDynamicMenuButtonClick;
            newButton.CommandParameter = CommandParam;
            newButton.HeightRequest = 50;
            newButton.Text = Text;
            newButton.LeftIconSource = ImageExtension.FromResource(Icon);
            newButton.FontSize = 18;
            // The resource indexer throws if a key is missing, and the cast throws if the value is
            // not a Color.
            newButton.TextColor = (Color)Application.Current.Resources["MenuButtonTextColor"];
            newButton.BackgroundColor = (Color)Application.Current.Resources["MenuButtonBackgroundColor"];
            newButton.SeparatorColor = (Color)Application.Current.Resources["MenuButtonSeperatorColor"];
            newButton.IsSeparatorVisible = true;                    
            return newButton;
        }

        public async void btnDynamicMenuButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Path must be a type name that Type.GetType can resolve. An unresolved name gives
                // null, which makes CreateInstance throw, so any failure in resolving, creating or
                // pushing ends in the catch below.
                var type = Type.GetType(((LanneVanMenuButton)sender).CommandParameter.ToString());
                await openPage(Activator.CreateInstance(type) as Page);
            }
            catch
            {
                // A single generic alert covers every failure, so the exception's details are not
                // shown.
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.MissingPageConfiguration"), MultiLanguage.Translate("Button.OK"));
            }
        }

        async Task openPage(Page TargetPage)
        {
            await Navigation.PushAsync(TargetPage);
        }
    }
}
