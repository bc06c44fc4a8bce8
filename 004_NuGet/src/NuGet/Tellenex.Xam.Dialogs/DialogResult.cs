/*
 * Outcome of ContentViewDialog: Success when not cancelled, plus the page's ExpectedObject.
 */
namespace Tellenex.Xam.Dialogs
{
    public class DialogResult
    {
        public bool Success { get; set; }

        public object ExpectedObject { get; set; }
    }
}
