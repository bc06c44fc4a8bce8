/*
 * Dialog body that shows the given prompt, and on accept validates the form and stores the note
 * text in ExpectedData, or shows a translated toast and returns false.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_StockTransportPackNote : ContentView, IContentView
    {
        #region Constructor

        public AdminView_StockTransportPackNote(string dialogText)
        {
            InitializeComponent();
            txtDialog.Text = dialogText;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Set only by a successful DoSave, where it receives the note text as a string.
        /// </summary>
        public object ExpectedData { get; set; }


        public async Task<bool> DoSave()
        {
            // On invalid input it returns false before assigning, so ExpectedData keeps its
            // earlier value.
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return false;
            }

            ExpectedData = txtNote.Text;

            return true;
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        public async Task OnAppearing()
        {

        }

        /// <summary>
        /// Cancel and middle buttons return true without validating or setting ExpectedData.
        /// </summary>
        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        public event OnDialogCloseDelegate OnDialogCloseRequest;

        #endregion
    }
}
