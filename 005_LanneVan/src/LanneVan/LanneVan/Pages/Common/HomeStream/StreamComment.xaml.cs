/*
 * Shows and posts comments for one stream item. The constructor keeps the stream model and binds
 * the page to a comment view model. Each time the page appears, it hands that view model the
 * stream's ID and reloads the list. Posting checks login first, sends the comment to the web API,
 * and on success puts a locally built copy at the top instead of reloading.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamComment : ContentPage
    {
        Views.MyStream_CommentView StreamCommentsView;
        public StreamComment(LanneVan.Models.StreamModel itemdata)
        {
            InitializeComponent();
            StreamData = itemdata;
            StreamCommentsView = new Views.MyStream_CommentView(false);
            BindingContext = StreamCommentsView;
        }

        async void PullToRefresh_Refreshing(System.Object sender, System.EventArgs e)
        {
            await StreamCommentsView.RefreshData();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Must be set before RefreshData, which loads comments for this ID.
            StreamCommentsView.StreamID = StreamData.ID;
            await StreamCommentsView.RefreshData();
            lstComments.RefreshView();
        }

        async Task PostComment()
        {
            var WebApiResult = await App.RestBridge.CommentStream(new CommentStreamRequestArgs
            {
                AccountID = App.LoggedUser.AccountID,
                StreamID = StreamData.ID,
                Comment = txtComment.Text,
                ViewerAccountID = App.LoggedUser.AccountID
            });

            if (WebApiResult.Success)
            {
                // Built from the logged-in account and the local clock; only the API's Success
                // flag is read.
                var comment = new StreamCommentModel
                {
                    UserName = App.LoggedUser.Account.GoodName,
                    Comment = txtComment.Text,
                    CommentDate = DateTime.Now,
                    UserAvatar = App.LoggedUser.Account.Avatar,
                    StreamID = StreamData.ID
                };

                StreamCommentsView.Items.Insert(0, comment);
                lstComments.RefreshView();

                txtComment.Text = "";

                // A count of one means the list was empty before this insert, so only a stream's
                // first comment sends this message.
                if (StreamCommentsView.Items.Count == 1)
                    MessagingCenter.Send<Page, StreamCommentModel>(App.Main, "default_comment_added", comment);
            }
        }

        LanneVan.Models.StreamModel StreamData { get; set; }


        async void btnPost_Clicked(System.Object sender, System.EventArgs e)
        {
            // PostComment runs only when LoginIfGuest returns true.
            if (await Utils.LoginIfGuest())
                await PostComment();
        }
    }
}
