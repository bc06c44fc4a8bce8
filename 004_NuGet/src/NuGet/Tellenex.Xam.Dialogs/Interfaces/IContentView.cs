/*
 * Contract for content hosted by ContentViewDialogPage. Its button handlers return whether to
 * close, ExpectedData becomes the result object, and the event requests closing.
 */
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs.Interfaces
{
    public interface IContentView
    {
        Task OnAppearing();
        Task<bool> DoSave();
        Task<bool> OnAcceptButton();
        Task<bool> OnMiddleButton();
        Task<bool> OnCancelButton();
        object ExpectedData { get; set; }
        event OnDialogCloseDelegate OnDialogCloseRequest;
    }
}
