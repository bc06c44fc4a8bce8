/*
 * Platform contract with one method, OpenStore, that takes and returns nothing.
 */
namespace LanneVan.Interfaces
{
    public interface IAppStore
    {
        void OpenStore();
    }
}
