/*
 * Platform contract that reads the operating system Theme, synchronously or async, and sets status
 * bar colour and tint.
 */
using System.Threading.Tasks;

namespace LanneVan.Interfaces
{
    public interface IAppTheme
    {
        Theme GetOperatingSystemTheme();
        Task<Theme> GetOperatingSystemThemeAsync();

        bool SetStatusBarTheme(System.Drawing.Color color, bool darkStatusBarTint);
    }
}
