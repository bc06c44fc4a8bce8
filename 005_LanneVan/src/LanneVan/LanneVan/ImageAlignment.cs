/*
 * Two-way choice of placing an image at left or right.
 */
namespace LanneVan
{
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
