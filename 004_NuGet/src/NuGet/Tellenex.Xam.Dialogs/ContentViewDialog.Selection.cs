/*
 * Adds a Show overload that can reject an empty selection. When the dialog succeeds, an
 * ExpectedObject that is an ICollection with zero items sets Success to false unless
 * allowNoSelection is true.
 */
using System.Collections;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs.Interfaces;

namespace Tellenex.Xam.Dialogs
{
    public static partial class ContentViewDialog
    {
        public static async Task<DialogResult> Show(IContentView Content, string Title, string CancelButtonText, string ApplyButtonText, bool allowNoSelection)
        {
            var result = await Show(Content, Title, CancelButtonText, ApplyButtonText);
            if (!allowNoSelection && result.Success && result.ExpectedObject is ICollection selection && selection.Count == 0)
                result.Success = false;
            return result;
        }
    }
}
