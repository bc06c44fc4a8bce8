/*
 * Contract with a single method that closes the application.
 */
namespace LanneVan.Interfaces
{
   public interface IQuit
    {
        void CloseApplication();
    }
}
