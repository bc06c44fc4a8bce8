using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.CustomControls;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Label = Tellenex.Xam.Controls.Label;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace LanneVan.Pages.ContentViews
{
    /// <inheritdoc cref="ContentView" />
    /// <summary>
    /// PopUp page for change server.
    /// </summary>
    /// <seealso cref="ContentView" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dev_ServerSelectCV : ContentView, IContentView
    {
        private int AppVersion { get; set; }
        public Dev_ServerSelectCV(int AppVersion)
        {
            InitializeComponent();
            this.AppVersion = AppVersion;
            // Every new selection starts a connection check at once.
            cmbServer.SelectionChanged += CmbServer_SelectionChanged;
        }
        public object ExpectedData { get; set; }

        /// <summary>
        /// Occurs when [on close].
        /// </summary>
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        /// <summary>
        /// Does the save.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DoSave()
        {
            if (cmbServer.SelectedIndex > -1)
            {
                Statics.ServerModel SelectedServer = (Statics.ServerModel)cmbServer.SelectedItem;
            }
            return true;
        }
        /// <summary>
        /// Called when [accept button].
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        /// <summary>
        /// Handles the SelectionChanged event of the CmbServer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private async void CmbServer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbServer.SelectedIndex > -1)
            {
                // The chosen entry is kept in Server so the retry button re-checks the same
                // server.
                Server = (Statics.ServerModel)cmbServer.SelectedItem;
                await CheckServerConnection(Server);
            }
        }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        private Statics.ServerModel Server { get; set; }
        /// <summary>
        /// Checks the server connection.
        /// </summary>
        /// <param name="Server">The server.</param>
        private async Task CheckServerConnection(Statics.ServerModel Server)
        {
            // The previous result stays hidden while the new check runs.
            pnlError.IsVisible = false;
            LoadingDialogPage Activity = await Loader.Show("Checking Server");
            RestResponseModel resSettings = await App.RestBridge.GetAppSettingsWithCustomUri(Server.Url);
            // The loader is closed before the response is inspected, so it is gone before any
            // alert below appears.
            await Activity.Cancel();

            if (resSettings.Success)
            {
                bool isFailure = false;
                // On success, ExpectedObject is read as a JToken and must map onto
                // AppSettingsModel.
                AppSettingsModel AppSettings = ((JToken)resSettings.ExpectedObject).ToObject<AppSettingsModel>();
                // Only Android and iOS compare versions. On any other platform, every successful
                // response counts as a pass.
                if (Device.RuntimePlatform == "Android")
                {
                    // The server's required version is compared with the number given to the
                    // constructor. If the server asks for more, the check fails. For example,
                    // AndroidVersion 12 against AppVersion 10 fails, while 10 against 10 passes.
                    if (AppSettings.AndroidVersion > this.AppVersion)
                    {
                        if (!AppSettings.IsMandatory)
                            isFailure = true;
                        else
                            isFailure = true;
                    }
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    if (AppSettings.IosVersion > this.AppVersion)
                    {
                        if (!AppSettings.IsMandatory)
                            isFailure = true;
                        else
                            isFailure = true;
                    }
                }
                if (isFailure)
                {
                    await DisplayAlert.Show("Warning !", "This server requires specific version of app.", "OK");
                    pnlError.IsVisible = true;
                    lblError.Text = "Selected server not available!";
                    lbtnRetry.IsVisible = true;
                    return;
                }
                pnlError.IsVisible = true;
                lblError.Text = "Server is good!";
                // Only a server that passes every check is stored in ExpectedData. A failed check
                // leaves the earlier value in place.
                ExpectedData = Server;
                lbtnRetry.IsVisible = false;
            }
            else
            {
                await DisplayAlert.Show("Connection Failure!", "Server is not avaiable!", "OK");
                pnlError.IsVisible = true;
                lblError.Text = "Selected server not available!";
                // This also sets the whole view visible, along with the retry button.
                lbtnRetry.IsVisible = this.IsVisible = true;
            }
        }
        /// <summary>
        /// Called when [appearing].
        /// </summary>
        /// <returns></returns>
        public async Task OnAppearing()
        {
            // The list is reloaded from Statics.Servers each time the view appears, and each entry
            // is shown by its Name property.
            cmbServer.DataSource = Statics.Servers;
            cmbServer.DisplayMemberPath = "Name";
        }
        /// <summary>
        /// Called when [cancel button].
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnCancelButton()
        {
            return true;
        }
        /// <summary>
        /// Called when [middle button].
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        /// <summary>
        /// Handles the Clicked event of the lbtnRetry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void lbtnRetry_clicked(object sender, EventArgs e)
        {
            // This repeats the check against the server last picked in the combo box.
            await CheckServerConnection(Server);
        }
    }
}
