/*
 * Shows a chat panel. When the panel appears, it fills the message list with two translated server
 * messages; when the user sends, it adds their typed message to that list on the device only. The
 * editor's text-changed handler keeps the pending text in newMessageTemplate and stores the
 * editor, so the send handler can clear it afterwards. The send handler casts ItemsSource to a
 * List, so OnAppearing must run before any send.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonView_Chat2 : ContentView
    {
        /// <summary>
        /// Static, so every instance of this view shares it; it holds the last editor that raised a
        /// text change and stays null until one does.
        /// </summary>
        public static ExtendedEditor editorInstance;

        public FeedbackMessagesModel newMessageTemplate { get; set; }

        public CommonView_Chat2()
        {
            InitializeComponent();

            newMessageTemplate = new FeedbackMessagesModel();

        }

        void LstMessages_Loaded(object sender, ListViewLoadedEventArgs e)
        {

        }

        public async Task OnAppearing()
        {
            var chatMessages = new List<LanneVan.Models.FeedbackMessagesModel>();
            chatMessages.Add(new FeedbackMessagesModel
            {
               Message = MultiLanguage.Translate("Label.ChatServer"),
                CreatorName = "LanneVan",
                CreatedDate = DateTime.Now
            });
            chatMessages.Add(new FeedbackMessagesModel
            {
                Message = MultiLanguage.Translate("Form.TryAgain"),
                CreatorName = "LanneVan",
                CreatedDate = DateTime.Now
            });

            // A new list is built on each call, so earlier sent messages are replaced by the two
            // seeded ones.
            lstMessages.ItemsSource = chatMessages;
            lstMessages.RefreshView();
        }

        public async void btnSendClicked(object sender, EventArgs e)
        {
            string mensaje = newMessageTemplate.Message;
            var loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            ((List<FeedbackMessagesModel>)lstMessages.ItemsSource).Add(new FeedbackMessagesModel { Message = mensaje, CreatorID = App.LoggedUser.Account.ID, CreatorName = App.LoggedUser.NameSurname, CreatedDate = DateTime.Now });
            // A plain List raises no change notifications, so the view is refreshed by hand after
            // the add.
            lstMessages.RefreshView();
            // Null if the user never typed, in which case the editor is left as is.
            if (editorInstance != null)
                editorInstance.Text = "";
            await loader.Cancel();

        }

        public void editorTextChanged(object sender, TextChangedEventArgs e)
        {
            Tellenex.Xam.Controls.ExtendedEditor editor = (Tellenex.Xam.Controls.ExtendedEditor)sender;
            if (editor!=null)
            {
                editorInstance = editor;
            }
            // Empty text is stored as null rather than an empty string; deleting the last
            // character, for example, sets Message to null.
            if (e.NewTextValue.Length > 0)
            {
                newMessageTemplate.Message = e.NewTextValue;
            }
            else
            {
                newMessageTemplate.Message = null;
            }
            
        }

    }
}
