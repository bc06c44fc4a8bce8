/*
 * Runs a browser sign-in for a named scheme and turns the returned values into an authentication
 * model. The flow opens the API's mobile auth address for that scheme and waits for a redirect to
 * the app's callback address.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using Xamarin.Essentials;

namespace LanneVan.Views
{
    public class SocialLoginServiceModelView
    {
        const string CallbackUri = "lannevan://";

        public async Task<SocialAutenticationModel> OnAuthenticate(string Scheme)
        {
            try
            {
                // The scheme is appended as the last path segment of the start address.
                var result = await WebAuthenticator.AuthenticateAsync(new Uri(Statics.ApiUri + "/mobileauth/" + Scheme), new Uri(CallbackUri));
                return new SocialAutenticationModel()
                {
                    Scheme = Scheme,
                    SchemeID = result.Get("id"),
                    Name = result.Get("name"),
                    LastName = result.Get("lastname"),
                    Email = result.Get("email"),
                    PhotoURL = result.Get("picture")
                };
            }
            catch (TaskCanceledException)
            {
                // A cancelled sign-in yields null; any other exception reaches the caller.
                return null;
            }
        }
    }
}
