/*
 * Opens a gallery page through DialogNavigation and returns the chosen image bytes, keeping one
 * GalleryPickerPage in x for reuse. The page signals its outcome through Ret: the wait ends at 1
 * or more, only 1 returns imageBytes, and any other value gives null.
 */
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using System;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    /// <summary>
    /// Provides GalleryPicker dialog.
    /// </summary>
    public static class GalleryPicker
    {
        /// <summary>
        /// Cameras popup page instance.
        /// </summary>
        private static GalleryPickerPage x { get; set; }
        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static async Task<byte[]> Show()
        {
            if (x == null)
                x = (GalleryPickerPage)await DialogNavigation.Instance.PushAsync(new GalleryPickerPage(), true);
            else
            {
                await DialogNavigation.Instance.RemovePageAsync(x, true);
                // Ret is reset to 0 before re-pushing so the wait loop does not end at once on the
                // previous call's value; there is no try/catch, so push failures reach the caller.
                x.Ret = 0;
                x = (GalleryPickerPage)await DialogNavigation.Instance.PushAsync(x, true);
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
                if (x.Ret == 1)
                    return x.imageBytes;
            }

            return null;
        }
        /// <summary>
        /// Cancel this instance.
        /// </summary>
        public static async Task Cancel()
        {
            if (x != null)
                await x.Cancel();
        }
    }
}
