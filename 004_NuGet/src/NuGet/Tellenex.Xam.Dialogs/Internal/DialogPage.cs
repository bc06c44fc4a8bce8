/*
 * Base popup page for dialogs. Finish records whether the dialog ended and whether it was
 * cancelled, then removes the page through DialogNavigation. A background tap cancels only when
 * CloseWhenBackgroundIsClicked is set, which this constructor turns off.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class DialogPage : PopupPage
    {
        public DialogPage()
        {
            CloseWhenBackgroundIsClicked = false;
        }

        public bool IsFinished { get; protected set; }
        public bool IsCancelled { get; protected set; }

        public virtual Task Cancel()
        {
            return Finish(true);
        }

        protected Task Finish(bool Cancelled)
        {
            IsCancelled = Cancelled;
            IsFinished = true;
            return DialogNavigation.Instance.RemovePageAsync(this, true);
        }

        protected override bool OnBackgroundClicked()
        {
            if (CloseWhenBackgroundIsClicked)
                Cancel();
            return false;
        }
    }
}
