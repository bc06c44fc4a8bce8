/*
 * Holds process-wide Android state for the controls library and runs its setup. Init(activity,
 * bundle) stores both values and always runs setup, while the interface Init does nothing once
 * IsInitialized is set. Setup resolves the activity, enables whole-document WebView drawing on API
 * 21 and above, initializes three renderers and then raises OnInitialized.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Tellenex.Xam.Controls.Droid.Renderers;
using Tellenex.Xam.Controls.Interfaces;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Droid
{
    public class Config : IConfigService
    {
        private static Context _context;

        public Config()
        {
        }

        internal static event System.EventHandler OnInitialized;

        public static Activity Activity { get; private set; }

        public static Bundle Bundle { get; private set; }

        public static Context Context
        {
            get
            {
                // Falls back to Forms.Context while no context has been stored, including when
                // setup found no activity.
                return _context ?? Forms.Context;
            }
            private set
            { 
                _context = value;
            }
        }

        internal static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
            Bundle = bundle;

            Init();
        }

        void IConfigService.Init()
        {
            if (IsInitialized)
                return;

            Init();
        }

        private static void Init()
        {
            IsInitialized = true;

            // Keeps an activity passed in earlier; otherwise uses the current Context only if it
            // is an Activity, else null.
            Activity = Activity ?? Context as Activity;
            Context = Activity;

            if ((int)Build.VERSION.SdkInt >= 21)
                Android.Webkit.WebView.EnableSlowWholeDocumentDraw();

            ImageCarouselRenderer.Init();
            CircleImageRenderer.Init();
            RadioButtonRenderer.Init();
            // Raised after the renderers are initialized, with a null sender.
            OnInitialized?.Invoke(null, System.EventArgs.Empty);

            LinkAssemblies();
        }

        private static void LinkAssemblies()
        {
            if (false.Equals(true))
            {
                new AndroidX.AppCompat.Widget.FitWindowsFrameLayout(Activity);
            }
        }
    }
}
