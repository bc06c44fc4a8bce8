// Stand-in for Microsoft.AppCenter.Crashes: handled errors kept in a local list; an unhandled exception is written to a local file and reported as the last session's crash at the next start (headless, no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// Lacks the Device details that App Center's ErrorReport carries.
    /// </summary>
    public class ErrorReport
    {
        public string Id { get; set; }
        public DateTimeOffset AppStartTime { get; set; }
        public DateTimeOffset AppErrorTime { get; set; }
        public string StackTrace { get; set; }
        public Exception Exception { get; set; }
    }

    public static class Crashes
    {
        const string CrashFile = "last-crash.json";
        static readonly DateTimeOffset appStartTime = DateTimeOffset.Now;
        static ErrorReport lastSessionCrash;
        static bool handlerInstalled;

        // Each error tracked with TrackError while Crashes is started, in order.
        public static List<(Exception Exception, IDictionary<string, string> Properties)> Errors { get; } = new List<(Exception, IDictionary<string, string>)>();

        /// <summary>
        /// Takes no attachments argument, unlike App Center's TrackError, so calls passing
        /// attachments do not compile against this stub.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (exception == null || !AppCenter.IsStarted(typeof(Crashes)))
                return;
            lock (Errors)
                Errors.Add((exception, properties == null ? null : new Dictionary<string, string>(properties)));
        }

        public static Task<ErrorReport> GetLastSessionCrashReportAsync() => Task.FromResult(lastSessionCrash);

        public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(lastSessionCrash != null);

        internal static void OnStart()
        {
            var path = AppCenter.StoragePath(CrashFile);
            if (File.Exists(path))
            {
                var saved = JsonSerializer.Deserialize<SavedCrash>(File.ReadAllText(path));
                File.Delete(path);
                lastSessionCrash = new ErrorReport
                {
                    Id = saved.Id,
                    AppStartTime = saved.AppStartTime,
                    AppErrorTime = saved.AppErrorTime,
                    StackTrace = saved.StackTrace,
                    Exception = new SavedException(saved.Message, saved.Text, saved.StackTrace)
                };
            }
            if (!handlerInstalled)
            {
                handlerInstalled = true;
                AppDomain.CurrentDomain.UnhandledException += (s, e) => Save(e.ExceptionObject as Exception);
            }
        }

        static void Save(Exception exception)
        {
            if (exception == null)
                return;
            var path = AppCenter.StoragePath(CrashFile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var crash = new SavedCrash
            {
                Id = Guid.NewGuid().ToString(),
                AppStartTime = appStartTime,
                AppErrorTime = DateTimeOffset.Now,
                Message = exception.Message,
                StackTrace = exception.StackTrace,
                Text = exception.ToString()
            };
            File.WriteAllText(path, JsonSerializer.Serialize(crash));
        }

        sealed class SavedCrash
        {
            public string Id { get; set; }
            public DateTimeOffset AppStartTime { get; set; }
            public DateTimeOffset AppErrorTime { get; set; }
            public string Message { get; set; }
            public string StackTrace { get; set; }
            public string Text { get; set; }
        }

        // The crashed exception as read back in the next session: its message, stack trace and full text.
        sealed class SavedException : Exception
        {
            readonly string text;
            readonly string stackTrace;

            public SavedException(string message, string text, string stackTrace) : base(message)
            {
                this.text = text;
                this.stackTrace = stackTrace;
            }

            public override string StackTrace => stackTrace;

            public override string ToString() => text;
        }
    }
}
