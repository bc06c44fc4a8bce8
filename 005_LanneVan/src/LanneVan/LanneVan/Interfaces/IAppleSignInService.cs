/*
 * Apple sign-in contract: SignInAsync yields an AppleAccount; Callback takes a URL, returns bool.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Interfaces
{
    public interface IAppleSignInService
    {
        bool Callback(string url);
        Task<AppleAccount> SignInAsync();
    }
}
