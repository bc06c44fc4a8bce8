/*
 * Shows the message thread of one feedback item and lets the logged-in user post a new message to
 * it. The constructor binds the page to the given FeedbackModel. OnAppearing pushes that model's
 * message list into lstMessages, which scrolls to its end once loaded. editorTextChanged keeps the
 * typed text in newMessageTemplate and remembers the editor in a static field, and btnSendClicked
 * reads both when sending. On success, a send fetches the whole message list again, replaces
 * ItemData.FeedbackMessages with it, and clears the template and the editor.
 */
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls;
namespace LanneVan.Pages.Common.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackDetails : ContentPage
    {
        public FeedbackDetails(FeedbackModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();
            BindingContext = ItemData;
            // Copied once here, so later changes to itemData.IsClosed do not show up in this
            // property.
            IsClosed = itemData.IsClosed;
            newMessageTemplate = new FeedbackMessagesModel();
            lstMessages.Loaded += LstMessages_Loaded;
        }

        private void LstMessages_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            if(lstMessages.LayoutManager is LinearLayout layout)
            {
                // Scrolls without animation to the row index equal to the message count, one past
                // the last message's index, so the newest message is in view.
                layout.ScrollToRowIndex(ItemData.FeedbackMessages.Count, false);
            }
        }

        /// <summary>
        /// Static, so every FeedbackDetails instance shares it, and it holds whichever editor last
        /// raised TextChanged.
        /// </summary>
        public static ExtendedEditor editorInstance;
        public FeedbackModel ItemData { get; set; }

        public FeedbackMessagesModel newMessageTemplate { get; set; }
        public bool IsClosed { get; set; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lblFeedbackTitle.Text = ItemData.Title;
            lstMessages.ItemsSource = ItemData.FeedbackMessages;
            lstMessages.RefreshView();
        }
        public async void btnSendClicked(object sender,EventArgs e)
        {
            string newMessage = newMessageTemplate.Message;
            var loadingPage = await Loader.Show(MultiLanguage.Translate("Loading"));
            AddOrEditFeedbackRequestArgs requestArgs = new AddOrEditFeedbackRequestArgs();
            requestArgs.IsMessageOnly = true;
            requestArgs.CreatorID = App.LoggedUser.Account.ID;
            requestArgs.CreatorName = App.LoggedUser.Account.Name;
            // Only the ID is set, which names the thread that the new message is added to.
            requestArgs.Feedback = new FeedbackModel() { ID = ItemData.ID };
            requestArgs.FeedbackMessage = new FeedbackMessagesModel() { CreatorID= requestArgs.CreatorID, CreatorName = requestArgs.CreatorName, Message = newMessage };

            var result = await App.RestBridge.AddorEditFeedback(requestArgs);
            if (result.Success)
            {
                GetFeedbackMessagesRequestArgs args = new GetFeedbackMessagesRequestArgs();
                args.FeedbackID = ItemData.ID;
                args.IsAdmin = false;
                RestResponseModel messagesResult = await App.RestBridge.GetFeedbackMessages(args);
                if (messagesResult.Success)
                {
                    // The fetched list replaces the local one rather than having the sent message
                    // appended, so the view shows the server's content and order.
                    List<FeedbackMessagesModel> lastMessages = (List<FeedbackMessagesModel>)messagesResult.ExpectedObject;
                    ItemData.FeedbackMessages = lastMessages;
                    lstMessages.ItemsSource = ItemData.FeedbackMessages;
                    lstMessages.RefreshView();

                    newMessageTemplate.Message = "";
                    if(lstMessages.LayoutManager is LinearLayout layout)
                    {
                        layout.ScrollToRowIndex(ItemData.FeedbackMessages.Count, false);
                    }
                    if(editorInstance != null)
                    {
                        editorInstance.Text = "";
                    }

                }
            }
            // Reached whether or not the requests succeed, so the loader closes on both paths.
            await loadingPage.Cancel();
        }

        public void editorTextChanged(object sender, TextChangedEventArgs e)
        {
            var editor = (ExtendedEditor)sender;
            if(editor != null)
            {
                editorInstance = editor;
            }
            // Empty text is not copied into the template.
            if(e.NewTextValue.Length > 0)
            {
                newMessageTemplate.Message = e.NewTextValue;
            }
        }
    }
}
