/*
 * Subclasses the platform LabelRenderer without adding behavior, using only a parameterless
 * constructor.
 */
using Android.Content;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Droid;
using Tellenex.Xam.Controls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Tellenex.Xam.Controls.Droid.Renderers
{
    public class HtmlLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public HtmlLabelRenderer()
        {
             
        }
    }
}
