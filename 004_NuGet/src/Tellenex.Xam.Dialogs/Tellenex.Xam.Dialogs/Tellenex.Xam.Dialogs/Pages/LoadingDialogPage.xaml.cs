/*
 * Dialog page showing a loading message, set at construction or later through the write-only
 * LoadingText, that ignores the back button.
 */
using Tellenex.Xam.Dialogs.Internals;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Tellenex.Xam.Dialogs.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingDialogPage : DialogPage
    {
        public LoadingDialogPage(string LoadingText)
        {
            InitializeComponent();
            this.LoadingText = LoadingText;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it cannot close this dialog.
            return true;
        }
        public string LoadingText { set => lblLoadingText.Text = value; }
    }
}
