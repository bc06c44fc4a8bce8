/*
 * Gives each test an isolated app-and-server pair and tears it down afterwards. The constructor
 * redirects preferences and App Center storage into a fresh temporary folder, builds and starts
 * the API on a loopback port, reads back its address and Store, boots the app against that address
 * and optionally signs in. Tests read the UI through Driver and Screen and the server's data
 * through Store. Dispose releases things in reverse order: the driver, then the server, then the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using LanneVan.Api;
using LanneVan.Host;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace LanneVan.Tests
{
    // The app started as the host starts it, against the server stand-in on a free loopback port, with its own preferences file.
    public sealed class AppSession : IDisposable
    {
        public const string Admin = "admin@lannevan.example", AdminPassword = "Admin123!";
        public const string Customer = "customer@lannevan.example", CustomerPassword = "Customer123!";
        public const string Reseller = "reseller@lannevan.example", ResellerPassword = "Reseller123!";
        public const string Supplier = "supplier@lannevan.example", SupplierPassword = "Supplier123!";
        public const string Shop = "shop@lannevan.example", ShopPassword = "Shop123!";

        readonly WebApplication server;
        /// <summary>
        /// The GUID in the folder name keeps sessions from sharing preference or App Center files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "lannevan-test-" + Guid.NewGuid().ToString("N"));

        public Store Store { get; }
        public string Api { get; }
        public Driver Driver { get; private set; }

        public AppSession(string email = null, string password = null)
        {
            Directory.CreateDirectory(folder);
            // Storage is redirected before the server and app start, so the app reads this
            // session's files from its first launch.
            Xamarin.Essentials.Preferences.StorageFile = Path.Combine(folder, "preferences.json");
            Microsoft.AppCenter.AppCenter.StorageDirectory = folder;
            // Port 0 lets the operating system choose a free port. Address reads back the real one
            // after StartAsync has bound it.
            server = LanneVan.Api.Program.Build(new string[0], "http://127.0.0.1:0");
            server.StartAsync().Wait();
            Api = LanneVan.Api.Program.Address(server);
            Store = LanneVan.Api.Program.StoreOf(server);
            Start();
            if (email != null)
                SignIn(email, password);
        }

        public void Start()
        {
            Driver = Phone.Start(Api);
            // A failed start reports the whole screen dump, so the failure shows where the app
            // stopped.
            Assert.True(Driver.WaitFor(() => Driver.TopPage is LanneVan.Pages.MMHomeV2), "the app did not reach its home page:\n" + Driver.Show());
        }

        public void Restart()
        {
            // Restart keeps the server and the temporary folder, so server data and preferences
            // survive into the new app instance.
            Driver.Dispose();
            Start();
        }

        public void SignIn(string email, string password)
        {
            Driver.Tap("lblMore");
            Driver.Tap("Login");
            Driver.Type("txtLoginEmail", email);
            Driver.Type("txtLoginPassword", password);
            Driver.Tap("Login");
            // Success needs both the home page on top and the app no longer in guest mode.
            Assert.True(Driver.WaitFor(() => Driver.TopPage is LanneVan.Pages.MMHomeV2 && !LanneVan.App.IsGuestUser), "sign-in failed:\n" + Driver.Show());
        }

        public string Screen => Driver.Show();

        // The number `show` gives the first element of the kind at or after the line showing the text (a row's icon, a rating), as a user reads it off the screen.
        public string Numbered(string text, string kind)
        {
            // For example, if a line after the one containing "Fits well" reads "  #7 SfRating …",
            // Numbered returns "#7", which Driver then accepts as an element name.
            var lines = Screen.Split('\n');
            var from = Array.FindIndex(lines, l => l.Contains(text));
            // Padding the line with a trailing space lets a kind that ends the line still match as
            // a whole word.
            var line = from < 0 ? null : lines.Skip(from).FirstOrDefault(l => l.TrimStart().StartsWith("#") && (l + " ").Contains(" " + kind + " "));
            Assert.True(line != null, "no " + kind + " at '" + text + "':\n" + Screen);
            return line.Trim().Split(' ')[0];
        }

        public void Dispose()
        {
            Driver?.Dispose();
            server.StopAsync().Wait();
            server.DisposeAsync().AsTask().Wait();
            // Only an IOException from the cleanup is swallowed, so a folder still in use does not
            // fail the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
