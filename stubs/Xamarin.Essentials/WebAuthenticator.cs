// Stand-in for Xamarin.Essentials: WebAuthenticator (the sign-in page answers with the identity the host was given; none means the user cancelled) (headless).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        public Dictionary<string, string> Properties { get; }

        public string AccessToken => Get("access_token");

        public string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    public static class WebAuthenticator
    {
        // Set by the host: the claims the provider's sign-in page hands back (e.g. id, name, email).
        public static IDictionary<string, string> Identity { get; set; }

        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            Platform.Record("WebAuthenticator.AuthenticateAsync " + url);
            if (Identity == null)
                throw new TaskCanceledException("Sign-in cancelled");
            return Task.FromResult(new WebAuthenticatorResult(Identity));
        }
    }
}
