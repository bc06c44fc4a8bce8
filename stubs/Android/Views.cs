// Stand-in for Android: View, ViewGroup, MotionEvent and the widgets the renderers touch (TextView, Button, ImageView, SearchView) (headless, nothing is drawn).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Animation
{
	public class StateListAnimator
	{
	}
}

namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	public class MotionEvent
	{
		MotionEvent(MotionEventActions action) { Action = action; }

		public MotionEventActions Action { get; }

		/// <summary>
		/// Keeps only the action and drops the times, coordinates and meta state that Android's
		/// MotionEvent carries.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
			=> new MotionEvent(action);
	}

	public class View
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public Content.Res.Resources Resources => Context.Resources;
		public int Id { get; set; }
		public Drawable Background { get; set; }
		public float Elevation { get; set; }
		public Animation.StateListAnimator StateListAnimator { get; set; }

		public event EventHandler<TouchEventArgs> Touch;

		public void SetBackground(Drawable background) => Background = background;

		public View FindViewById(int id) => FindViewTraversal(id);

		internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

		/// <summary>
		/// Only raises Touch on this view and returns whether a handler marked it handled; Android
		/// also hands the event to the view's own onTouchEvent and, in a ViewGroup, to its
		/// children.
		/// </summary>
		public bool DispatchTouchEvent(MotionEvent e)
		{
			var args = new TouchEventArgs(false, e);
			Touch?.Invoke(this, args);
			return args.Handled;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }

		public int ChildCount => children.Count;

		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

		public void AddView(View child) => children.Add(child);

		public void RemoveView(View child) => children.Remove(child);

		internal override View FindViewTraversal(int id)
		{
			if (Id == id) return this;
			foreach (var child in children)
			{
				var found = child.FindViewTraversal(id);
				if (found != null) return found;
			}
			return null;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public TextView(Context context) : base(context) { }

		public string Text { get; set; }
		public Color CurrentTextColor { get; private set; }
		public bool IsAllCaps { get; private set; }

		public void SetTextColor(Color color) => CurrentTextColor = color;
		public void SetAllCaps(bool allCaps) => IsAllCaps = allCaps;
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { SetAllCaps(true); }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public PorterDuffColorFilter ColorFilter { get; private set; }

		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
	}

	public class SearchView : ViewGroup
	{
		public SearchView(Context context) : base(context)
		{
			// Only these two children exist here, while Android's SearchView inflates a larger
			// layout with more ids.
			AddView(new ImageView(context) { Id = Resources.GetIdentifier("android:id/search_mag_icon", null, null) });
			AddView(new View(context) { Id = Resources.GetIdentifier("android:id/search_plate", null, null) });
		}
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class FitWindowsFrameLayout : Android.Views.ViewGroup
	{
		public FitWindowsFrameLayout(Context context) : base(context) { }
	}
}
