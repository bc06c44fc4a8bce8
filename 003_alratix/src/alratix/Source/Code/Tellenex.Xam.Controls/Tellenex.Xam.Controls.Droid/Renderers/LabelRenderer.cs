/*
 * Gives a Tellenex label on Android a rounded background in its own background color. paint builds
 * a new drawable from the element's color and its corner radius in dp, then sets it on the native
 * view. It runs when an element attaches and when either of those two properties changes.
 */
using System;
using Android.Graphics.Drawables;
using Android.Util;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;

[assembly: ExportRenderer(typeof(Tellenex.Xam.Controls.Label), typeof(Tellenex.Xam.Controls.Droid.Renderers.LabelRenderer))]
namespace Tellenex.Xam.Controls.Droid.Renderers
{
    class LabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        Label element { get; set; }
        GradientDrawable _gradientBackground;
        public LabelRenderer(AContext context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            element = (Label)Element;

            // paint reads the element field, so it has to be set before the call.
            if (element == null) { return; }

            paint();

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.BackgroundColorProperty.PropertyName || e.PropertyName == Label.CornerRadiusProperty.PropertyName)
            {
                paint();
            }
        }

        void paint()
        {
            _gradientBackground = new GradientDrawable();
            _gradientBackground.SetShape(ShapeType.Rectangle);
            _gradientBackground.SetColor(element.BackgroundColor.ToAndroid());
            // The 4 px stroke uses the fill color, so the border blends into the background
            // instead of showing as an outline.
            _gradientBackground.SetStroke(4, element.BackgroundColor.ToAndroid());
            _gradientBackground.SetCornerRadius(DpToPixels(Context, Convert.ToSingle(element.CornerRadius)));
            Control.SetBackground(_gradientBackground);
        }

        /// <summary>
        /// Does the same conversion as the button renderer, dp times display density; for example,
        /// 10 dp at density 3.0 gives 30 px.
        /// </summary>
        public static float DpToPixels(AContext context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
