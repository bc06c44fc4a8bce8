/*
 * Shows one feedback thread's messages, lets the user post a reply, and offers status changes or
 * deletion for the thread. The page binds to the FeedbackModel it is given, fills the message list
 * on appearing, and scrolls to the end once the list has loaded. Text typed in the editor reaches
 * newMessageTemplate through editorTextChanged, which also records the editor in a static field.
 * Sending posts the message, reloads the whole thread from the server, and then clears both the
 * template and the editor. Every status action goes through SetFeedbackStatus, which leaves the
 * page on success.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Behaviors;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackDetails
    {
        /// <summary>
        /// Static, so it is shared by every FeedbackDetails instance; editorTextChanged sets it and
        /// btnSendClicked uses it to clear the editor after a send.
        /// </summary>
        public static ExtendedEditor editorInstance;
        public FeedbackModel ItemData { get; set; }
        public FeedbackMessagesModel newMessageTemplate { get; set; }

        public FeedbackDetails(FeedbackModel itemData)
        {
            ItemData = itemData;
            BindingContext = ItemData;

            InitializeComponent();
            newMessageTemplate = new FeedbackMessagesModel();
            // Subscribed after InitializeComponent, because lstMessages is only created by it.
            lstMessages.Loaded += LstMessages_Loaded;
        }
        private void LstMessages_Loaded(object sender, Syncfusion.ListView.XForms.ListViewLoadedEventArgs e)
        {
            // The cast expects the list to use a linear layout; passing the message count (for
            // example 5 for five messages) aims the scroll at the end of the thread.
            var collectionView = (Syncfusion.ListView.XForms.LinearLayout)lstMessages.LayoutManager;
            //To scroll the list view to particular index
            collectionView.ScrollToRowIndex(ItemData.FeedbackMessages.Count);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reassigned on every appearance, so the list shows whatever ItemData.FeedbackMessages
            // holds when the user comes back to the page.
            lstMessages.ItemsSource = ItemData.FeedbackMessages;
            lstMessages.RefreshView();
        }
        /// <summary>
        /// Button invia
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void btnSendClicked(object sender, EventArgs e)
        {
            // The text comes from the template, which only editorTextChanged fills.
            string Message = newMessageTemplate.Message;
            // IsMessageOnly marks the request as a new message; the Feedback object carries only
            // the thread ID.
            AddOrEditFeedbackRequestArgs addOrEditFeedbackRequestArgs = new AddOrEditFeedbackRequestArgs
            {
                IsMessageOnly = true,
                CreatorID = App.LoggedUser.Account.ID,
                CreatorName = App.LoggedUser.Account.Name,
                Feedback = new FeedbackModel
                {
                    ID = ItemData.ID
                },
                FeedbackMessage = new FeedbackMessagesModel
                {
                    CreatorID = App.LoggedUser.Account.ID,
                    CreatorName = App.LoggedUser.Account.Name,
                    Message = Message,
                },
            };
            LoadingDialogPage loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            RestResponseModel res = await App.RestBridge.AddorEditFeedback(addOrEditFeedbackRequestArgs);
            // The loader is closed before the result is checked, so it disappears whether or not
            // the post succeeded.
            await loader.Cancel();
            // On failure nothing is shown and the typed text stays in the template.
            if (res.Success)
            {
                GetFeedbackMessagesRequestArgs getFeedbackMessagesRequestArgs = new GetFeedbackMessagesRequestArgs();
                getFeedbackMessagesRequestArgs.FeedbackID = ItemData.ID;
                getFeedbackMessagesRequestArgs.IsAdmin = false;
                RestResponseModel getFeedbackMessagesResult = await App.RestBridge.GetFeedbackMessages(getFeedbackMessagesRequestArgs);
                if (getFeedbackMessagesResult.Success)
                {
                    // Expects ExpectedObject to hold a List<FeedbackMessagesModel>; the list
                    // replaces the cached messages completely.
                    var resp = (List<FeedbackMessagesModel>)getFeedbackMessagesResult.ExpectedObject;
                    ItemData.FeedbackMessages = resp;
                    lstMessages.ItemsSource = ItemData.FeedbackMessages;
                    lstMessages.RefreshView();
                    newMessageTemplate.Message = "";

                    var collectionView = (Syncfusion.ListView.XForms.LinearLayout)lstMessages.LayoutManager;
                    //To scroll the list view to particular index
                    collectionView.ScrollToRowIndex(ItemData.FeedbackMessages.Count);
                    //Resetto il testo della editor
                    if(editorInstance!=null)
                    editorInstance.Text = "";
                }
            }
            
        }
        public void editorTextChanged(object sender, TextChangedEventArgs e) 
        {
            // The sender is expected to be an ExtendedEditor.
            var tmpEditor = (ExtendedEditor)sender;
            if (tmpEditor != null)
                editorInstance = tmpEditor;
            if (e.NewTextValue.Length > 0)
                newMessageTemplate.Message = e.NewTextValue;
        }
        /// <summary>
        /// Toolbar item options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnEditClicked(object sender, EventArgs e)
        {
            List<ActionItem> list = new List<ActionItem>();

            // The offered actions depend on the current status. For example, status 1 offers
            // action IDs 3, 4 and 5, and status 2 offers 2, 4 and 5. Delete is always offered.
            if (ItemData.StatusID == 2)
                list.Add(new ActionItem { ID = 2, Text = MultiLanguage.Translate("Button.SetOpen") });
            if (ItemData.StatusID == 1)
                list.Add(new ActionItem { ID = 3, Text = MultiLanguage.Translate("Button.SetInProgress") });
            if (ItemData.StatusID == 1 || ItemData.StatusID == 2)
                list.Add(new ActionItem { ID = 4, Text = MultiLanguage.Translate("Button.SetClosed") });
            list.Add(new ActionItem { ID = 5, Text = MultiLanguage.Translate("Button.Delete") });

            ActionItem selectedItem = await Tellenex.Xam.Dialogs.Action.Show(list);
            if (selectedItem != null)
            {
                switch (selectedItem.ID)
                {
                    case 1:
                        // Open EditPage
                        await Navigation.PushAsync(new FeedbackDetails(ItemData));
                        break;

                    case 2:
                        // Each action ID sets the status one lower: action 2 sets 1, action 3 sets
                        // 2, and action 4 sets 3.
                        await SetFeedbackStatus(ItemData.ID, 1, false);
                        break;

                    case 3:
                        await SetFeedbackStatus(ItemData.ID, 2, false);
                        break;

                    case 4:
                        await SetFeedbackStatus(ItemData.ID, 3, false);
                        break;
                    case 5:
                        
                        // Deletion runs only after the user confirms, and it sends status 3 with
                        // IsDelete set.
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.DeleteFeedBack"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
                        {
                                await SetFeedbackStatus(ItemData.ID, 3,true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends one status request with the loader shown, reports the outcome in a toast, and
        /// leaves the page only on success.
        /// </summary>
        private async Task SetFeedbackStatus(int FeedbackID, int StatusID, bool IsDelete)
        {
            LoadingDialogPage loader = await Loader.Show(MultiLanguage.Translate("Loading"));

            SetFeedbackStatusRequestArgs setFeedbackStatusRequestArgs = new SetFeedbackStatusRequestArgs
            {
                FeedbackID = FeedbackID,
                StatusID = StatusID,
                IsDelete = IsDelete,
            };
            var result = await App.RestBridge.SetFeedbackStatus(setFeedbackStatusRequestArgs);
            if (result.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.Succeeded"));
                // On success the page is popped, so the user returns to the previous page.
                await Navigation.PopAsync();
            }
            else
            {
                await Toast.Show("Internal Error #FD161");
            }
            // The loader is cancelled last, after the toast and the navigation.
            await loader.Cancel();
        }
    }
}
