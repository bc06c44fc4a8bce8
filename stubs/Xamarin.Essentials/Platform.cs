// Stand-in for Xamarin.Essentials: MainThread, Connectivity, Permissions, and the platform requests (Launcher, Map, PhoneDialer, Share) recorded in Platform.Requests (headless).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        // Each request the app made of the phone, e.g. "PhoneDialer.Open 123", in order; the host prints or clears it.
        public static List<string> Requests { get; } = new List<string>();

        internal static void Record(string request)
        {
            lock (Requests)
                Requests.Add(request);
        }
    }

    public static class MainThread
    {
        /// <summary>
        /// When Device has captured no main context, every thread counts as the main thread here,
        /// unlike Xamarin.Essentials, which checks the real UI thread.
        /// </summary>
        public static bool IsMainThread => !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess networkAccess = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // Settable by the host to take the phone off line.
        public static NetworkAccess NetworkAccess
        {
            get => networkAccess;
            set
            {
                // Raises ConnectivityChanged synchronously, with a null sender and only on an
                // actual change; in Xamarin.Essentials NetworkAccess has no setter and follows the
                // device's network.
                if (networkAccess == value)
                    return;
                networkAccess = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        // The answer the host gives to every permission check and request.
        public static PermissionStatus Status { get; set; } = PermissionStatus.Granted;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            /// <summary>
            /// Every permission type answers with the one host-set Status, without asking the
            /// operating system as Xamarin.Essentials does.
            /// </summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);

            public virtual Task<PermissionStatus> RequestAsync()
            {
                Platform.Record("Permissions.RequestAsync " + GetType().Name);
                return Task.FromResult(Status);
            }
        }

        public class Camera : BasePermission
        {
        }
    }

    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            return TryOpenAsync(new Uri(uri));
        }

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Platform.Record("Launcher.TryOpenAsync " + uri.OriginalString);
            // Always reports true once recorded, whereas Xamarin.Essentials returns false when no
            // app can open the address.
            return Task.FromResult(true);
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            Platform.Record(string.Format(CultureInfo.InvariantCulture, "Map.OpenAsync {0},{1} {2}", location.Latitude, location.Longitude, options?.Name).TrimEnd());
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Platform.Record("PhoneDialer.Open " + number);
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrEmpty(request.Text))
                throw new ArgumentException("Text must be set.", nameof(request));
            Platform.Record("Share.RequestAsync " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }
}
