/*
 * Declares an empty public class with no members.
 */
namespace Tellenex.Xam.Dialogs.Internals
{
    public class EmbeddedImage
    {
    }
}
