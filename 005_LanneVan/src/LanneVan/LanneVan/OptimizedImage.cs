/*
 * An image control that adds nothing to the base Image class.
 */
namespace LanneVan
{
    public class OptimizedImage : Xamarin.Forms.Image
    {
    }
}
