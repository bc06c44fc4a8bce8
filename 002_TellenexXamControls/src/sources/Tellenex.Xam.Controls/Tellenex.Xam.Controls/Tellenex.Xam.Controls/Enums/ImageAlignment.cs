/*
 * Left or right placement for ExtendedEntry.ImageAlignment, default Left.
 */
namespace Tellenex.Xam.Controls.Enums
{
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
