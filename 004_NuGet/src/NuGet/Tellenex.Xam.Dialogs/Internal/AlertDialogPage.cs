/*
 * A dialog page with a title, message and two buttons in a vertical stack, with cancel placed
 * before OK. Pressing a button or calling Cancel records the choice in Ret, 1 for OK and 2 for
 * cancel, then calls Finish, reporting cancellation for anything other than OK.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class AlertDialogPage : DialogPage
    {
        readonly Label lblTitle = new Label();
        readonly Label lblMessage = new Label();
        readonly Button btnOk = new Button();
        readonly Button btnCancel = new Button();

        /// <summary>
        /// Stays 0 until an answer is given.
        /// </summary>
        public int Ret { get; set; }

        public string title
        {
            get { return lblTitle.Text; }
            // A null or empty title hides the title label.
            set { lblTitle.Text = value; lblTitle.IsVisible = !string.IsNullOrEmpty(value); }
        }

        public string message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public string oktext
        {
            get { return btnOk.Text; }
            set { btnOk.Text = value; }
        }

        public string canceltext
        {
            get { return btnCancel.Text; }
            set { btnCancel.Text = value; }
        }

        public bool showOk
        {
            get { return btnOk.IsVisible; }
            set { btnOk.IsVisible = value; }
        }

        /// <summary>
        /// Chains to the full constructor with an empty OK text, then hides the OK button, leaving
        /// only cancel.
        /// </summary>
        public AlertDialogPage(string Title, string Message, string CancelText) : this(Title, Message, "", CancelText)
        {
            showOk = false;
        }

        public AlertDialogPage(string Title, string Message, string OkText, string CancelText)
        {
            title = Title;
            message = Message;
            oktext = OkText;
            canceltext = CancelText;
            btnOk.Clicked += async (s, e) => await Answer(1);
            btnCancel.Clicked += async (s, e) => await Answer(2);
            Content = new StackLayout
            {
                Children =
                {
                    lblTitle,
                    lblMessage,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnCancel, btnOk } }
                }
            };
        }

        Task Answer(int ret)
        {
            Ret = ret;
            // Finish gets true for every answer except 1, so Cancel, which answers 2, is reported
            // the same as the cancel button.
            return Finish(ret != 1);
        }

        public override Task Cancel()
        {
            return Answer(2);
        }
    }
}
