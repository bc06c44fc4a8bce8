/*
 * Extends the Forms label with bindable settings for auto-fit mode, corner radius, excluded
 * characters, busy state and a border, plus a Clicked event. Clicked is built on a tap gesture
 * recognizer created the first time a handler subscribes. Taps are forwarded through a private
 * delegate field, so handlers can be added and removed without touching the recognizer.
 */
using System;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty AutoFitProperty = BindableProperty.Create(nameof(AutoFit), typeof(Enums.AutoFit), typeof(Label), Enums.AutoFit.None);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Label), 0);
        public static readonly BindableProperty ExcludedCharactersProperty = BindableProperty.Create(nameof(ExcludedCharacters), typeof(string), typeof(Label), null);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Label), Color.Default);
        /// <summary>
        /// The property and its wrapper are named in lower camel case, so bindings and XAML must
        /// use hasBorder as written.
        /// </summary>
        public static readonly BindableProperty hasBorderProperty = BindableProperty.Create(nameof(hasBorder), typeof(bool), typeof(Label), false);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Label), false);

        /// <summary>
        /// Null until the first Clicked subscription. After that the same recognizer is reused.
        /// </summary>
        TapGestureRecognizer clickRecognizer;
        EventHandler clicked;

        public Enums.AutoFit AutoFit
        {
            get { return (Enums.AutoFit)GetValue(AutoFitProperty); }
            set { SetValue(AutoFitProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public string ExcludedCharacters
        {
            get { return (string)GetValue(ExcludedCharactersProperty); }
            set { SetValue(ExcludedCharactersProperty, value); }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public bool hasBorder
        {
            get { return (bool)GetValue(hasBorderProperty); }
            set { SetValue(hasBorderProperty, value); }
        }

        /// <summary>
        /// An alias for the inherited TextDecorations property that stores nothing of its own.
        /// </summary>
        public TextDecorations TextDecoration
        {
            get { return TextDecorations; }
            set { TextDecorations = value; }
        }

        public event EventHandler Clicked
        {
            add
            {
                // Because the recognizer is created only on first subscribe, a label with no
                // Clicked handlers never gets one added to its GestureRecognizers.
                if (clickRecognizer == null)
                {
                    clickRecognizer = new TapGestureRecognizer();
                    // Handlers receive this label as sender, not the recognizer, and always get
                    // EventArgs.Empty.
                    clickRecognizer.Tapped += (sender, e) => clicked?.Invoke(this, EventArgs.Empty);
                    GestureRecognizers.Add(clickRecognizer);
                }
                clicked += value;
            }
            // Removing a handler leaves the recognizer in place. With no handlers left, a tap
            // invokes nothing because of the null-conditional call.
            remove { clicked -= value; }
        }
    }
}
