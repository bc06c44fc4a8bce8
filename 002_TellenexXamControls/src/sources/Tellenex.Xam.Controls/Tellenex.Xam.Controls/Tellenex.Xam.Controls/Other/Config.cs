/*
 * Resolves the platform's IConfigService through the Xamarin.Forms DependencyService and calls its
 * Init at most once, throwing when no implementation is registered.
 */
using System;

using Tellenex.Xam.Controls.Interfaces;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    internal static class Config
    {
        static IConfigService nativeConfig;
        static IConfigService NativeConfig
        {
            get
            {
                // A null result is not cached, so lookup is retried on each access.
                if (nativeConfig == null)
                    nativeConfig = DependencyService.Get<IConfigService>();
                return nativeConfig;
            }
        }

        static bool IsInitiated
        {
            get; set;
        }

        public static void Init()
        {
            // Later calls return without touching the service again.
            if (IsInitiated)
                return;
            if (NativeConfig != null)
            {
                NativeConfig.Init();
                IsInitiated = true;
            }
            // Reached only when the service lookup returned null.
            if (!IsInitiated)
                throw new System.Exception("Not initated ?");
            return;
        }
    }
}
