/*
 * Content view for picking the user's language inside a dialog, bound to a LanguagesListView.
 * OnAppearing loads the languages behind a loader and preselects the user's current language by
 * ID. The accept button runs DoSave, which applies a changed choice to the logged-in user and to
 * Settings.UserCulture and exposes it through ExpectedData. The cancel and middle buttons return
 * true and change nothing.
 */
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Views;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Common_Language_SettingsCV : ContentView, IContentView
    {
        public object ExpectedData { get; set; }
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        readonly LanguagesListView modelView = new LanguagesListView();

        public Common_Language_SettingsCV()
        {
            InitializeComponent();
            BindingContext = modelView;
        }

        public async Task OnAppearing()
        {
            await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            lstItems.SelectedItem = modelView.Items.FirstOrDefault(x => x.ID == App.LoggedUser.Language?.ID);
            await Loader.Cancel();
        }

        public Task<bool> DoSave()
        {
            var item = lstItems.SelectedItem as LanguagesModel;
            // A language is applied only when it differs from the current one, so ExpectedData
            // keeps its old value when the choice is unchanged or empty; the result is true either
            // way.
            if (item != null && item.ID != App.LoggedUser.Language?.ID)
            {
                App.LoggedUser.Language = item;
                Settings.UserCulture = item.Culture;
                ExpectedData = item;
            }
            return Task.FromResult(true);
        }

        public Task<bool> OnAcceptButton() => DoSave();

        public Task<bool> OnCancelButton() => Task.FromResult(true);

        public Task<bool> OnMiddleButton() => Task.FromResult(true);
    }
}
