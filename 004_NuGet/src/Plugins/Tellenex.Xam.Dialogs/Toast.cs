/*
 * Shows short messages by pushing a ToastPage through DialogNavigation.Instance. ShowUndo also
 * waits for that page's Ret value and turns it into a bool.
 */
namespace Tellenex.Xam.Dialogs
{
    using System.Threading.Tasks;
    using Tellenex.Xam.Dialogs.Internals;
    using Tellenex.Xam.Dialogs.Pages;

    public static partial class Toast
    {
        public static async Task Show(string Message, bool IsLong = false)
        {
            // IsLong only picks the duration passed to ToastPage: 2000 by default, 5000 when true.
            if (!IsLong)
            {
                await DialogNavigation.Instance.PushAsync(new ToastPage(Message, 2000));
            }
            else
            {
                await DialogNavigation.Instance.PushAsync(new ToastPage(Message, 5000));
            }
        }
        public static async Task<bool> ShowUndo(string Message)
        {
            var popToastUndo = (ToastPage)await DialogNavigation.Instance.PushAsync(new ToastPage(Message, 5000, true));
            // Checks Ret every 25 ms while it is below 1, so the task finishes once the page sets
            // Ret to 1 or higher.
            Task t = Task.Run(async () =>
            {
                while (popToastUndo.Ret < 1)
                {
                    await Task.Delay(25);
                }
                return;
            });
            // Task.Delay(-1) never completes, so this just waits for the polling task to end.
            if (t == await Task.WhenAny(t, Task.Delay(-1)))
            {
                // Only Ret equal to 1 means true; for example, Ret 2 returns false.
                if (popToastUndo.Ret == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            return false;
        }
    }
}
