/*
 * Shows a message, optionally with an Undo button, and closes itself after a delay. Ret records
 * the outcome: 1 when Undo finished the page uncancelled, and 2 when the timeout finished it
 * cancelled.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class ToastPage : DialogPage
    {
        readonly int duration;

        public int Ret { get; set; }

        public ToastPage(string Message, int Duration, bool ShowUndo = false)
        {
            duration = Duration;
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = Message } } };
            if (ShowUndo)
            {
                var btnUndo = new Button { Text = "Undo" };
                btnUndo.Clicked += async (s, e) =>
                {
                    Ret = 1;
                    await Finish(false);
                };
                layout.Children.Add(btnUndo);
            }
            Content = layout;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Duration is in milliseconds, as Task.Delay takes it. After the delay, a Ret of 1
            // means Undo already closed the page, so the timeout does nothing.
            await Task.Delay(duration);
            if (Ret < 1)
            {
                Ret = 2;
                await Finish(true);
            }
        }
    }
}
