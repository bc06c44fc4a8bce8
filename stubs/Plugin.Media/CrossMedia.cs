// Stand-in for Xam.Plugin.Media: CrossMedia (the host answers each camera or gallery request with DeliverPhoto).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly MediaImplementation implementation = new MediaImplementation();

        public static IMedia Current => implementation;

        public static string PendingRequest => implementation.PendingRequest;

        public static bool DeliverPhoto(string path) => implementation.Deliver(path);

        class MediaImplementation : IMedia
        {
            readonly object gate = new object();
            TaskCompletionSource<MediaFile> pending;

            public string PendingRequest { get; private set; }

            /// <summary>
            /// Always true here; the plugin reports whether the device actually has a camera.
            /// </summary>
            public bool IsCameraAvailable => true;

            public Task<bool> Initialize() => Task.FromResult(true);

            /// <summary>
            /// The options are ignored, so no resizing, naming or saving applies as the plugin
            /// would.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Request("camera");

            public Task<MediaFile> PickPhotoAsync() => Request("gallery");

            Task<MediaFile> Request(string source)
            {
                lock (gate)
                {
                    if (pending != null)
                        throw new InvalidOperationException("Only one operation can be active at a time");
                    pending = new TaskCompletionSource<MediaFile>(TaskCreationOptions.RunContinuationsAsynchronously);
                    PendingRequest = source;
                    return pending.Task;
                }
            }

            public bool Deliver(string path)
            {
                if (!string.IsNullOrEmpty(path) && !File.Exists(path))
                    throw new FileNotFoundException("No photo at " + path, path);
                TaskCompletionSource<MediaFile> request;
                lock (gate)
                {
                    request = pending;
                    pending = null;
                    PendingRequest = null;
                }
                if (request == null)
                    return false;
                if (string.IsNullOrEmpty(path))
                    request.SetResult(null);
                else
                    request.SetResult(new MediaFile(Path.GetFullPath(path)));
                return true;
            }
        }
    }
}
