/*
 * A dialog page that asks the media plugin for a photo when it appears, through the subclass's
 * GetPhoto, copies the whole file into imageBytes and closes itself through Finish. Ret records
 * the outcome: 0 while pending, 1 once a photo was read, 2 once cancelled. CameraPickerPage takes
 * a new photo and yields null when no camera is available. GalleryPickerPage picks an existing
 * one.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public abstract class MediaPickerPage : DialogPage
    {
        public int Ret { get; set; }
        public byte[] imageBytes { get; private set; }

        protected MediaPickerPage(string Text)
        {
            Content = new Label { Text = Text };
        }

        protected abstract Task<MediaFile> GetPhoto();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Clears bytes from an earlier appearance, so a cancelled retry does not return an old
            // image.
            imageBytes = null;
            MediaFile file;
            try
            {
                await CrossMedia.Current.Initialize();
                file = await GetPhoto();
            }
            catch (Exception)
            {
                // A result already recorded, for example by Cancel while the picker was open,
                // means no second cancel.
                if (Ret < 1)
                    await Cancel();
                return;
            }
            using (file)
            {
                // Cancel may have run during the await; the late file is then dropped, and the
                // using still disposes it.
                if (Ret > 0)
                    return;
                // A null file, from a dismissed picker or a missing camera, is handled as a
                // cancel.
                if (file == null)
                {
                    await Cancel();
                    return;
                }
                using (var stream = file.GetStream())
                using (var memory = new MemoryStream())
                {
                    await stream.CopyToAsync(memory);
                    imageBytes = memory.ToArray();
                }
            }
            Ret = 1;
            await Finish(false);
        }

        public override Task Cancel()
        {
            // Keeps Ret at 1 if a photo was already read, so a later Cancel does not turn a
            // success into a cancel.
            if (Ret < 1)
                Ret = 2;
            return Finish(true);
        }
    }

    public class CameraPickerPage : MediaPickerPage
    {
        public CameraPickerPage() : base("Camera")
        {
        }

        protected override Task<MediaFile> GetPhoto()
        {
            if (!CrossMedia.Current.IsCameraAvailable)
                return Task.FromResult<MediaFile>(null);
            return CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Name = "photo.jpg" });
        }
    }

    public class GalleryPickerPage : MediaPickerPage
    {
        public GalleryPickerPage() : base("Gallery")
        {
        }

        protected override Task<MediaFile> GetPhoto()
        {
            return CrossMedia.Current.PickPhotoAsync();
        }
    }
}
