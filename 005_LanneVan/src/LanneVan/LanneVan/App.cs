using System;
using System.Runtime.CompilerServices;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : XAMLMajorApplication
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            InitializeComponent();

            // Registered in the constructor, so every later use of Syncfusion controls in this
            // instance comes after it.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        }

        /// <summary>
        /// OnInitialize
        /// </summary>
        public override void OnInitialize()
        {
            MainPage = new NavigationPage(new LanneVan.Pages.MMHomeV2_Into());
        }

        /// <summary>
        /// Calls when the app starts
        /// </summary>
        protected override async void OnStart()
        {
            // The Analytics and Crashes services started here are used below by the crash-report
            // query and the analytics calls, so this must run first.
            AppCenter.Start("android=YOUR-APPCENTER-APP-SECRET;",
                   typeof(Analytics), typeof(Crashes));

            // No crash mail is sent on UWP.
            if (Device.RuntimePlatform != Device.UWP)
            {
                var appversion = VersionTracking.CurrentVersion;

                string subject = string.Format(AppResources.AppEmailTemplateSubject, appversion);
                // Null when the previous session did not crash, and then no mail is sent.
                var crashes = await Crashes.GetLastSessionCrashReportAsync();

                if(crashes != null)
                {
                    // The header carries the app version and the full exception text of the last
                    // crash.
                    string header = string.Format(AppResources.AppEmailTemplateErrorHeader, appversion, crashes.Exception.ToString());

                    MessageService.SendInformationMail(subject, header, false);
                }
            }

            // Add in force enabling of analytics service
            // But no need to restart, this will happen at the start of next session
            await Analytics.SetEnabledAsync(Settings.AppTrackingEnabled);

            // Runs after SetEnabledAsync so the event follows the tracking setting.
            await Analytics.TrackEventAsync("User started app");
        }

        /// <summary>
        /// Calls when the app enters sleep modus
        /// </summary>
        protected override void OnSleep()
        {
        }

        /// <summary>
        /// Calls if the app becomes active again
        /// </summary>
        protected override void OnResume()
        {
        }
    }
}
