/*
 * Converts a stream-backed image source into a file-backed one by hashing the stream's bytes with
 * SHA-256 and saving them under the local application data folder, named by that hash. The same
 * content always maps to the same file name. On failure the method retries once with the alternate
 * extension, then returns the original source.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    internal static class Utils
    {

        internal async static Task<ImageSource> GetFileSource(ImageSource StreamingSource, bool isForced = false)
        {
            try
            {
                var stream = (StreamingSource as StreamImageSource).Stream(new System.Threading.CancellationToken());
                var svgContent = stream.Result;
                string hash;
                using (var memoryStream = new MemoryStream())
                {
                    svgContent.CopyTo(memoryStream);
                    var bytes = memoryStream.ToArray();
                    using (var sha = SHA256.Create())
                    {
                        // The hex digest has its dashes removed, so the 32-byte hash becomes a
                        // 64-character name.
                        hash = BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "");
                    }
                    var ext = ".lhmnx";
                    if (isForced)
                        ext = ".lhmnxn";
                    var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), hash.ToString() + ext);
                    // If a file with this hash already exists, it is reused without being
                    // rewritten.
                    if (!File.Exists(fileName))
                    {
                        using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                        {
                            fileStream.Write(bytes, 0, bytes.Length);
                            svgContent.Close();
                        }
                    }
                    return ImageSource.FromFile(fileName);
                }
            }
            catch (Exception)
            {
                // There is at most one retry, because the recursive call passes true; if that also
                // fails, the unchanged input is returned.
                if (!isForced)
                    return GetFileSource(StreamingSource, true).Result;
                return StreamingSource;
            }
        }
    }
}
