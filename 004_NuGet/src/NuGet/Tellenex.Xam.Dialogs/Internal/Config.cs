/*
 * Initialises the platform IConfigService found through Xamarin.Forms DependencyService, at most
 * once per process, and throws when none is registered.
 */
using Tellenex.Xam.Controls.Interfaces;
using System;

namespace Tellenex.Xam.Dialogs
{
    internal static class Config
    {
        private static IConfigService nativeConfig;
        private static IConfigService NativeConfig
        {
            get
            {
                // A null lookup is not cached, so each access asks DependencyService again until
                // an implementation is found.
                if (nativeConfig == null)
                    nativeConfig = Xamarin.Forms.DependencyService.Get<IConfigService>();
                return nativeConfig;
            }
        }
        private static bool IsInitiated { get; set; }
        public static void Init()
        {
            if (IsInitiated)
                return;

            if (NativeConfig != null)
            {
                NativeConfig.Init();
                IsInitiated = true;
            }

            // IsInitiated is still false here only when no service was found.
            if (!IsInitiated)
            {
                throw new Exception("Tellenex.Xam.Dialog not initiated Not initated ?");
            }
        }
    }
}
