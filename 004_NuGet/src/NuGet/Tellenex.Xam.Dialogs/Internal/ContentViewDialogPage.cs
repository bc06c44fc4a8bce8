/*
 * Hosts an IContentView inside a dialog page with an optional corner close button, an optional
 * title and up to three buttons. The dialog closes when a button handler or the content asks.
 * Every close path goes through Close, guarded by IsFinished, which drops the content's
 * close-request subscription and calls Finish with a cancelled flag.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class ContentViewDialogPage : DialogPage
    {
        readonly IContentView content;

        public object ExpectedObject => content.ExpectedData;

        public ContentViewDialogPage(IContentView Content, string Title, string CancelButtonText, string ApplyButtonText, string MiddleButtonText, bool CloseOnBackgroundClick, bool ShowCloseButtonOnCorner)
        {
            content = Content;
            CloseWhenBackgroundIsClicked = CloseOnBackgroundClick;

            // The content must also be a View, or this cast throws. It is removed from a previous
            // Layout or ContentView parent before being placed in this page's own ContentView.
            var view = (View)Content;
            if (view.Parent is Layout<View> oldLayout)
                oldLayout.Children.Remove(view);
            else if (view.Parent is ContentView oldHost)
                oldHost.Content = null;

            var layout = new StackLayout();
            if (ShowCloseButtonOnCorner)
                layout.Children.Add(NewButton("X", () => Task.FromResult(true), true));
            if (!string.IsNullOrEmpty(Title))
                layout.Children.Add(new Label { Text = Title });
            layout.Children.Add(new ContentView { Content = view });

            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (!string.IsNullOrEmpty(CancelButtonText))
                buttons.Children.Add(NewButton(CancelButtonText, content.OnCancelButton, true));
            if (!string.IsNullOrEmpty(MiddleButtonText))
                buttons.Children.Add(NewButton(MiddleButtonText, content.OnMiddleButton, false));
            if (!string.IsNullOrEmpty(ApplyButtonText))
                buttons.Children.Add(NewButton(ApplyButtonText, content.OnAcceptButton, false));
            layout.Children.Add(buttons);
            this.Content = layout;

            content.OnDialogCloseRequest += OnCloseRequest;
        }

        Button NewButton(string text, Func<Task<bool>> handler, bool cancels)
        {
            var button = new Button { Text = text };
            button.Clicked += async (s, e) =>
            {
                // A handler returning false keeps the dialog open, and taps after the dialog has
                // finished are ignored. The cancel button closes as cancelled, while the middle
                // and apply buttons close as not cancelled.
                if (!IsFinished && await handler())
                    await Close(cancels);
            };
            return button;
        }

        async void OnCloseRequest(bool IsSuccess)
        {
            // IsSuccess true closes as not cancelled, false as cancelled.
            await Close(!IsSuccess);
        }

        async Task Close(bool cancelled)
        {
            // Returns early when IsFinished is already true, so a repeated close neither
            // unsubscribes nor calls Finish again.
            if (IsFinished)
                return;
            content.OnDialogCloseRequest -= OnCloseRequest;
            await Finish(cancelled);
        }

        public override Task Cancel()
        {
            return Close(true);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The hosted content's own OnAppearing is awaited after the base call.
            await content.OnAppearing();
        }
    }
}
