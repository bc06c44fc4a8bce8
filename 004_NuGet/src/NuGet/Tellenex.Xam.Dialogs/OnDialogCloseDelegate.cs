/*
 * Declares a callback that receives whether a dialog closed successfully.
 */
namespace Tellenex.Xam.Dialogs
{
    public delegate void OnDialogCloseDelegate(bool IsSuccess);
}
