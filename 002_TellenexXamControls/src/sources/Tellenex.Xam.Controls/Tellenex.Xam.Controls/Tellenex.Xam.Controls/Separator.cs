/*
 * A View subclass with no members, kept as its own type.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class Separator : View
    {
    }
}
