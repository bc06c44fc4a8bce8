/*
 * Styles an ExtendedSearchBar on Android with a rounded background whose border gets thicker and
 * changes color while the bar has focus. UpdateControl tints the magnifier icon with the text
 * color and rebuilds the background. It runs once when an element attaches and again on each focus
 * change. On every property change, the renderer also walks all nested native views and gives
 * those with one fixed Id a transparent background. UpdateControl stores the cast element in a
 * field that the focus branch later reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Util;
using Android.Views;
using Android.Widget;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Droid;
using Tellenex.Xam.Controls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Tellenex.Xam.Controls.ExtendedSearchBar), typeof(ExtendedSearchBarRenderer))]
namespace Tellenex.Xam.Controls.Droid.Renderers
{
    public class ExtendedSearchBarRenderer : SearchBarRenderer
    {
        /// <summary>
        /// Set by UpdateControl and read when focus changes, so UpdateControl must have run at
        /// least once before that.
        /// </summary>
        ExtendedSearchBar element;

        public ExtendedSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            // Skips styling when no native control exists or when the element is being detached.
            if (Control == null || e.NewElement == null) { return; }
            UpdateControl(false);
        }


        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null) { return; }

            // Flattens the whole native view tree, not just its direct children, because the
            // matching view can be nested.
            var searchBarUnderlineContainerList = Control.GetChildrenOfType<AView>().ToList();
            for (int i = 0; i < searchBarUnderlineContainerList.Count(); i++)
            {
                var view = searchBarUnderlineContainerList[i];

                // Each matching view gets a shape with a transparent, zero-width stroke in place
                // of its existing background.
                if (view.Id == 16909313)
                {
                    ShapeDrawable sd = new ShapeDrawable(new RectShape());
                    sd.Paint.Color = Android.Graphics.Color.Transparent;
                    sd.Paint.StrokeWidth = 0f;
                    sd.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                    view.Background = sd;
                }
            }


            bool IsFocused = false;

            // Only focus changes restyle the border; other properties keep the last background.
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                IsFocused = element.IsFocused;
                UpdateControl(IsFocused);
            }
        }


        void UpdateControl(bool IsFocused)
        {

            element = (ExtendedSearchBar)Element;
            var view = Control;
            // GetIdentifier returns 0 when the resource name is unknown, and in that case the icon
            // tint is skipped.
            var searchImgId = view.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            if (searchImgId > 0)
            {
                var searchImgIcon = view.FindViewById(searchImgId) as ImageView;
                searchImgIcon.SetColorFilter(element.TextColor.ToAndroid(), PorterDuff.Mode.SrcIn);
            }

            GradientDrawable gradientBackground = new GradientDrawable();
            gradientBackground.SetShape(ShapeType.Rectangle);
            var radius = element.CornerRadius;
            // CornerRadius goes to the drawable unconverted, so it is read as pixels rather than
            // dp.
            gradientBackground.SetCornerRadius(radius);
            gradientBackground.SetColor(element.RoundBackgroundColor.ToAndroid());

            // Without focus the border is 3 px in StrokeColor; with focus it is 5 px in
            // FocusBorderColor.
            if (!IsFocused)
            {
                gradientBackground.SetStroke(3, element.StrokeColor.ToAndroid());
            }
            else
            {
                gradientBackground.SetStroke(5, element.FocusBorderColor.ToAndroid());
            }

            Control.SetBackground(gradientBackground);
            Control.SetBackground(gradientBackground);

        }
    }

    static class ViewGroupExtensions
    {
        /// <summary>
        /// Walks depth-first and lazily: each child is yielded before its own descendants, and the
        /// tree is read only as the caller enumerates.
        /// </summary>
        internal static IEnumerable<T> GetChildrenOfType<T>(this ViewGroup self) where T : Android.Views.View
        {
            for (int i = 0; i < self.ChildCount; i++)
            {
                var child = self.GetChildAt(i);

                if (child is T searched)
                {
                    yield return searched;
                }

                if (child is ViewGroup childViewGroup)
                {
                    foreach (var subChild in childViewGroup.GetChildrenOfType<T>())
                    {
                        yield return subChild;
                    }
                }
            }
        }
    }
}
