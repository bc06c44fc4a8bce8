// Stand-in for Xam.Plugin.Media: IMedia, MediaFile and StoreCameraMediaOptions.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync();
    }

    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        /// <summary>
        /// This stub takes only a path, and GetStream opens that file instead of calling a stream
        /// getter.
        /// </summary>
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public Stream GetStream()
        {
            if (Path == null)
                throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
            Path = null;
        }
    }
}
