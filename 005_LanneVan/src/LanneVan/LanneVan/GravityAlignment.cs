/*
 * Alignment choices: left, right, center, or centering along one axis.
 */
namespace LanneVan
{
    public enum GravityAlignment
    {
        Left,
        Right,
        Center,
        CenterHorizontal,
        CenterVertical
    }
}
