/*
 * Builds a menu row from a tinted icon, a label and an optional bottom separator line, all driven
 * by the control's own bindable properties. Each inner view binds to this control as its source,
 * so setting or binding Text, colours, font size or icon on the button updates the inner views at
 * once. A tap anywhere on the control raises Clicked.
 */
using System;
using Tellenex.Xam.Controls;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class LanneVanMenuButton : ContentView
    {
        /// <summary>
        /// Defaults to an empty string, so the label starts blank and not null.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LanneVanMenuButton), string.Empty);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(LanneVanMenuButton), Color.Default);
        /// <summary>
        /// The label's size follows this value, 14 unless set.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(LanneVanMenuButton), 14d);
        public static readonly BindableProperty LeftIconSourceProperty = BindableProperty.Create(nameof(LeftIconSource), typeof(ImageSource), typeof(LanneVanMenuButton), null);
        /// <summary>
        /// Passed to the TintedImage tint binding, so the icon is drawn in this colour.
        /// </summary>
        public static readonly BindableProperty LeftIconTintColorProperty = BindableProperty.Create(nameof(LeftIconTintColor), typeof(Color), typeof(LanneVanMenuButton), Color.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(LanneVanMenuButton), Color.Default);
        /// <summary>
        /// The separator starts hidden; setting this to true shows the line at the bottom edge.
        /// </summary>
        public static readonly BindableProperty IsSeparatorVisibleProperty = BindableProperty.Create(nameof(IsSeparatorVisible), typeof(bool), typeof(LanneVanMenuButton), false);
        /// <summary>
        /// Stored only; Clicked is raised with EventArgs.Empty, so handlers must read this value
        /// from the sender.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(LanneVanMenuButton), null);

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public ImageSource LeftIconSource { get { return (ImageSource)GetValue(LeftIconSourceProperty); } set { SetValue(LeftIconSourceProperty, value); } }
        public Color LeftIconTintColor { get { return (Color)GetValue(LeftIconTintColorProperty); } set { SetValue(LeftIconTintColorProperty, value); } }
        public Color SeparatorColor { get { return (Color)GetValue(SeparatorColorProperty); } set { SetValue(SeparatorColorProperty, value); } }
        public bool IsSeparatorVisible { get { return (bool)GetValue(IsSeparatorVisibleProperty); } set { SetValue(IsSeparatorVisibleProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }

        /// <summary>
        /// Raised from the tap gesture, since ContentView has no click of its own.
        /// </summary>
        public event EventHandler Clicked;

        public LanneVanMenuButton()
        {
            var icon = new TintedImage() { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            // Binding to this control, not to the inherited binding context, means the inner views
            // ignore whatever item the button sits in.
            icon.SetBinding(TintedImage.SourceProperty, new Binding(nameof(LeftIconSource), source: this));
            icon.SetBinding(TintedImage.TintColorProperty, new Binding(nameof(LeftIconTintColor), source: this));

            var label = new Xamarin.Forms.Label() { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));

            // One unit high and aligned to the bottom, so it draws as a line under the row.
            var separator = new BoxView() { HeightRequest = 1, VerticalOptions = LayoutOptions.End };
            separator.SetBinding(BoxView.ColorProperty, new Binding(nameof(SeparatorColor), source: this));
            separator.SetBinding(IsVisibleProperty, new Binding(nameof(IsSeparatorVisible), source: this));

            // Padding of 10 at left and right only; the icon and text keep 10 units apart.
            var row = new StackLayout() { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0), Spacing = 10, VerticalOptions = LayoutOptions.CenterAndExpand };
            row.Children.Add(icon);
            row.Children.Add(label);

            // Row and separator sit in the same single grid cell, so the separator overlays the
            // bottom of the row and takes no space of its own.
            var grid = new Grid() { RowSpacing = 0 };
            grid.Children.Add(row);
            grid.Children.Add(separator);
            Content = grid;

            // The recognizer is on the whole control, so taps on the icon, text or empty padding
            // all count.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clicked?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }
    }
}
