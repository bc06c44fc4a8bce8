/*
 * Checks that the Android renderer of the app's Label control paints its background as a
 * GradientDrawable. The drawable's colour and corner radius must follow the element on first
 * render and again after both properties change. Reads and writes of the element go through
 * ui.Invoke so they run on the UI thread.
 */
using System.Linq;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace LanneVan.Tests
{
    public class AndroidTests
    {
        [Fact]
        public void ALabelsRendererPaintsItsColourAndCornerAndRepaintsOnChange()
        {
            using (var app = new AppSession())
            {
                var ui = app.Driver.Ui;
                var label = ui.Invoke(() => app.Driver.TopPage.Descendants().OfType<Tellenex.Xam.Controls.Label>().First());
                var renderer = (LabelRenderer)RendererRegistry.GetRenderer(label);
                var drawable = Assert.IsType<GradientDrawable>(renderer.Control.Background);
                Assert.Equal(label.BackgroundColor.ToAndroid(), drawable.Color);
                Assert.Equal(label.CornerRadius, drawable.CornerRadius);

                // Both properties change in one UI-thread call. The drawable is read again without
                // waiting, so the renderer must update it synchronously.
                ui.Invoke(() => { label.BackgroundColor = Color.Red; label.CornerRadius = 8; });
                drawable = Assert.IsType<GradientDrawable>(renderer.Control.Background);
                Assert.Equal(Color.Red.ToAndroid(), drawable.Color);
                Assert.Equal(8f, drawable.CornerRadius);
            }
        }
    }
}
