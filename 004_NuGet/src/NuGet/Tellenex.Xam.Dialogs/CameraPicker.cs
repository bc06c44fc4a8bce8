/*
 * Opens a camera page through DialogNavigation and returns the captured image bytes. The page
 * reports its outcome through the integer Ret: it is 0 while open, and the wait ends at any value
 * of 1 or more. One CameraPickerPage instance is kept in x and reused across calls, and Cancel
 * forwards to it when one exists.
 */
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides CameraPicker dialog.
    /// </summary>
    public static class CameraPicker
    {
        /// <summary>
        /// Cameras popup page instance.
        /// </summary>
        private static CameraPickerPage x { get; set; }

        /// <summary>
        /// Cancels operation.
        /// </summary>
        public static async Task Cancel()
        {
            if (x != null)
                await x.Cancel();
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static async Task<byte[]> Show()
        {
            try
            {
                if (x == null)
                    x = (CameraPickerPage)await DialogNavigation.Instance.PushAsync(new CameraPickerPage(), true);
                else
                {
                    await DialogNavigation.Instance.RemovePageAsync(x, true);
                    // Ret is reset before re-pushing the reused page; otherwise the wait loop
                    // would see the previous result and end at once.
                    x.Ret = 0;
                    x = (CameraPickerPage)await DialogNavigation.Instance.PushAsync(x, true);
                }


                var waitTask = Task.Run(async () =>
                {
                    while (x.Ret < 1)
                        await Task.Delay(100);
                });
                if (waitTask != await Task.WhenAny(waitTask, Task.Delay(-1)))
                    return x.imageBytes;
                else
                {
                    // Only Ret == 1 yields imageBytes; any other ending value, such as 2, falls
                    // through to null.
                    if (x.Ret == 1)
                        return x.imageBytes;
                }
            }
            catch
            {
                await DisplayAlert.Show("Warning", "Missing pluging configuration! Please consult read me file!");
                return null;
            }

            return null;
        }
    }
}
