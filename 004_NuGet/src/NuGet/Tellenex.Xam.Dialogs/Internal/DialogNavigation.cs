/*
 * Wraps the popup plugin's navigation stack in one shared instance. Pushing casts the page to a
 * popup page and pushes it only when it is not already on the stack. Removal acts only on popup
 * pages currently on the stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class DialogNavigation
    {
        public static DialogNavigation Instance { get; } = new DialogNavigation();

        public async Task<Page> PushAsync(Page page, bool animate = true)
        {
            // This is a direct cast, so a page that is not a PopupPage throws InvalidCastException
            // here. RemovePageAsync instead ignores such pages.
            var popup = (PopupPage)page;
            if (!PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                popup.Parent = Application.Current?.MainPage;
                await PopupNavigation.Instance.PushAsync(popup, animate);
            }
            return page;
        }

        public async Task RemovePageAsync(Page page, bool animate = true)
        {
            if (page is PopupPage popup && PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                try
                {
                    // An InvalidOperationException raised during removal is swallowed, so it never
                    // reaches callers such as DialogPage.Finish.
                    await PopupNavigation.Instance.RemovePageAsync(popup, animate);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
