/*
 * Init has an empty body, so calling it has no effect.
 */
namespace Tellenex.Xam.Controls.Droid.Renderers
{
    public static class ImageCarouselRenderer
    {
        public static void Init()
        {
        }
    }
}
