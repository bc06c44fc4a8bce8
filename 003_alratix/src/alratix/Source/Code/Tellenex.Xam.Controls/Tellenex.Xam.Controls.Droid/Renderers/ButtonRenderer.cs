/*
 * Draws a Tellenex button on Android with a flat, rounded background whose fill follows the
 * pressed, enabled and disabled states. OnElementChanged removes the native shadow and all-caps
 * text, paints once, then hooks touch events, and property changes repaint as well. Every repaint
 * goes through Paint, which reads the shared whatColor field, so callers set whatColor first, and
 * Paint may replace it with the disabled color.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AImage = Android.Graphics.Drawables.Drawable;
using APaint = Android.Graphics.Paint;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Tellenex.Xam.Controls.Button), typeof(Tellenex.Xam.Controls.Droid.Renderers.ButtonRenderer))]
namespace Tellenex.Xam.Controls.Droid.Renderers
{
    class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        GradientDrawable _gradientBackground;
        /// <summary>
        /// Fill color for the next Paint call, set by each caller just before it paints.
        /// </summary>
        Xamarin.Forms.Color whatColor { get; set; }
        Button element { get; set; }
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            element = (Button)Element;

            if (element == null) { return; }


            // Disable Android Button Shadow
            Control.StateListAnimator = new Android.Animation.StateListAnimator();
            Control.Elevation = 0;
            Control.SetAllCaps(false);

            whatColor = element.BackgroundColor;

            Android.Widget.Button control = (Android.Widget.Button)Control;
            control.SetTextColor(element.TextColor.ToAndroid());
            whatColor = element.BackgroundColor;

            Paint(element);

            control.Touch += (object sender, Android.Views.View.TouchEventArgs args) =>
            {
                // Only the Down action shows PressedColor; every other action, including Move, Up
                // and Cancel, restores BackgroundColor.
                if (args.Event.Action == MotionEventActions.Down)
                {
                    whatColor = element.PressedColor;
                    Paint(element);
                }
                else
                {
                    whatColor = element.BackgroundColor;
                    Paint(element);
                }

                // Leaving the event unhandled lets the native button still process the touch, so
                // clicks keep firing.
                args.Handled = false;
            };
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Repaints only for corner radius, background color, enabled state or text color;
            // other properties keep the current drawable.
            if (e.PropertyName == Button.CornerRadiusProperty.PropertyName || e.PropertyName == Button.BackgroundColorProperty.PropertyName || e.PropertyName == VisualElement.IsEnabledProperty.PropertyName || e.PropertyName == Button.TextColorProperty.PropertyName)
                if (Element != null)
                {
                    whatColor = element.BackgroundColor;
                    Paint(element);
                }
        }


        private void Paint(Button view)
        {
            // When the button is disabled, DisabledColor overrides the caller's fill, so touching
            // a disabled button still draws the disabled color.
            if (view.IsEnabled)
            {
                Control.SetTextColor(view.TextColor.ToAndroid());
            }
            else
            {
                whatColor = element.DisabledColor;
                Control.SetTextColor(view.DisabledTextColor.ToAndroid());
            }

            // A new drawable is built on every repaint instead of changing the previous one.
            _gradientBackground = new GradientDrawable();
            _gradientBackground.SetShape(ShapeType.Rectangle);
            _gradientBackground.SetColor(whatColor.ToAndroid());
            _gradientBackground.SetCornerRadius(DpToPixels(Context, Convert.ToSingle(view.CornerRadius)));
            Control.SetBackground(_gradientBackground);
        }

        /// <summary>
        /// Scales density-independent pixels by the display density; for example, 8 dp at density
        /// 2.0 gives 16 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
