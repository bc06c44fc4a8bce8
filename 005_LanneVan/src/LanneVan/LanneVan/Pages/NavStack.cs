/*
 * Helpers that remove pages below a given page from a Xamarin.Forms navigation stack.
 */
using System.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages
{
    public static class NavStack
    {
        public static void Clear(Page CurrentPage, bool KeepMain = false)
        {
            var navigation = CurrentPage.Navigation;
            // Works on a copy, since RemovePage changes the live stack during the loop.
            var stack = navigation.NavigationStack.ToList();
            int index = stack.IndexOf(CurrentPage);
            // Removes every page below CurrentPage, top-down, except App.Main when KeepMain is
            // set; a page not in the stack gives index -1 and nothing is removed.
            for (int i = index - 1; i >= 0; i--)
            {
                if (KeepMain && stack[i] == App.Main)
                    continue;
                navigation.RemovePage(stack[i]);
            }
        }

        public static void ClearPrevious(Page CurrentPage, INavigation navigation)
        {
            var stack = navigation.NavigationStack.ToList();
            int index = stack.IndexOf(CurrentPage);
            // Removes only the page just below, and never the root at index 0: with CurrentPage at
            // index 1 the stack is left as it is.
            if (index > 1)
                navigation.RemovePage(stack[index - 1]);
        }
    }
}
