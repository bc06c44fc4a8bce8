/*
 * Builds an action list dialog. Each action's button stores that action in SelectedAction and
 * finishes uncancelled. The close button, or a tap on the background, cancels instead.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class ItemActionPage : DialogPage
    {
        public ActionItem SelectedAction { get; private set; }

        public ItemActionPage(List<ActionItem> Actions, int SelectedID, string TitleText, string CloseButtonText, bool ShowEditActionsButton, ImageSource EditActionsButtonIconSource)
        {
            // This is set after the base constructor has turned it off, so
            // DialogPage.OnBackgroundClicked calls Cancel for this dialog.
            CloseWhenBackgroundIsClicked = true;
            var layout = new StackLayout();
            if (!string.IsNullOrEmpty(TitleText))
                layout.Children.Add(new Label { Text = TitleText });
            // A null action list yields a dialog with only the title and the close button.
            foreach (var action in Actions ?? new List<ActionItem>())
            {
                var button = new Button { Text = action.Text };
                button.Clicked += async (s, e) =>
                {
                    SelectedAction = action;
                    await Finish(false);
                };
                layout.Children.Add(button);
            }
            var btnClose = new Button { Text = CloseButtonText };
            btnClose.Clicked += async (s, e) => await Cancel();
            layout.Children.Add(btnClose);
            Content = new ScrollView { Content = layout };
        }
    }
}
