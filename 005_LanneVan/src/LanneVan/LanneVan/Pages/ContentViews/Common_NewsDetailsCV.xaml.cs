/*
 * Shows a news item or a notification inside a dialog. Each constructor stores its model in
 * ExpectedData and fills the title and date labels. The news constructor also fills the content
 * label; the notification constructor hides it. Every button handler returns true without checking
 * anything.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;

namespace LanneVan.Pages.ContentViews
{
    public partial class Common_NewsDetailsCV : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        public object ExpectedData { get; set; }

        public Common_NewsDetailsCV(NewsModel News)
        {
            InitializeComponent();
            ExpectedData = News;
            lblTitle.Text = News.Title;
            // Format "d" is the short date pattern of the current culture, so news shows only a
            // date.
            lblDate.Text = News.UpdateDate.ToString("d");
            lblContent.Text = News.Content;
        }

        public Common_NewsDetailsCV(NotificationsModel Notification)
        {
            InitializeComponent();
            ExpectedData = Notification;
            lblTitle.Text = Notification.Title;
            // Format "g" adds the short time to the date, so notifications show when they happened
            // during the day.
            lblDate.Text = Notification.NotificationDate.ToString("g");
            // The content label is never given text here; hiding it leaves only the title and date
            // for a notification.
            lblContent.IsVisible = false;
        }

        public Task OnAppearing() => Task.CompletedTask;
        public Task<bool> DoSave() => Task.FromResult(true);
        public Task<bool> OnAcceptButton() => Task.FromResult(true);
        public Task<bool> OnMiddleButton() => Task.FromResult(true);
        public Task<bool> OnCancelButton() => Task.FromResult(true);
    }
}
