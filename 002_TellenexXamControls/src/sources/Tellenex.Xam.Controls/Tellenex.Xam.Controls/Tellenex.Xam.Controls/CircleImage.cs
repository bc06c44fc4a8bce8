/*
 * Derives from this namespace's Image, inheriting ImageColor, and adds no members.
 */
namespace Tellenex.Xam.Controls
{
    public class CircleImage : Image
    {
    }
}
