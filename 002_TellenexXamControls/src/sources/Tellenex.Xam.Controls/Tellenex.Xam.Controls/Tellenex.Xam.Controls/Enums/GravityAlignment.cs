/*
 * Alignment choices for ExtendedEntry.Gravity, which defaults to Left.
 */
namespace Tellenex.Xam.Controls.Enums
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
