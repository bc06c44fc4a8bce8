/*
 * Platform contract returning the app version as text and the build as an integer.
 */
namespace LanneVan.Interfaces
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
