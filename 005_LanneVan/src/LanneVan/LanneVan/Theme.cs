/*
 * Theme choices; IAppTheme reports the operating system theme as one of these.
 */
namespace LanneVan
{
    public enum Theme
    {
        Light,
        Dark,
		Login
	}
}
