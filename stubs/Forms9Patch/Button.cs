// Stand-in for Forms9Patch: Button, StateButton and ButtonState (headless: the state in force is applied to the button's properties; the host taps with SendTapped).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Forms9Patch
{
    public enum AutoFit
    {
        None,
        Width,
        Lines
    }

    public class ButtonState : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonState), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ButtonState), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ButtonState), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ButtonState), -1d);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(ButtonState), TextAlignment.Center);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(ButtonState), StackOrientation.Horizontal);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(ButtonState), 4d);
        public static readonly BindableProperty HasTightSpacingProperty = BindableProperty.Create(nameof(HasTightSpacing), typeof(bool), typeof(ButtonState), false);
        public static readonly BindableProperty AutoFitProperty = BindableProperty.Create(nameof(AutoFit), typeof(AutoFit), typeof(ButtonState), AutoFit.None);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ButtonState), Color.Default);
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(Image), typeof(ButtonState), null);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(Image), typeof(ButtonState), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
        public bool HasTightSpacing { get => (bool)GetValue(HasTightSpacingProperty); set => SetValue(HasTightSpacingProperty, value); }
        public AutoFit AutoFit { get => (AutoFit)GetValue(AutoFitProperty); set => SetValue(AutoFitProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Image BackgroundImage { get => (Image)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
        public Image IconImage { get => (Image)GetValue(IconImageProperty); set => SetValue(IconImageProperty, value); }
    }

    public class Button : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Button), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), -1d);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Button), TextAlignment.Center);
        public static readonly BindableProperty AlignmentProperty = HorizontalTextAlignmentProperty;
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Button), LineBreakMode.NoWrap);
        public static readonly BindableProperty AutoFitProperty = BindableProperty.Create(nameof(AutoFit), typeof(AutoFit), typeof(Button), AutoFit.None);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(Button), StackOrientation.Horizontal);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Button), 4d);
        public static readonly BindableProperty HasTightSpacingProperty = BindableProperty.Create(nameof(HasTightSpacing), typeof(bool), typeof(Button), false);
        public static readonly BindableProperty TrailingImageProperty = BindableProperty.Create(nameof(TrailingImage), typeof(bool), typeof(Button), false);
        public static readonly BindableProperty TintImageProperty = BindableProperty.Create(nameof(TintImage), typeof(bool), typeof(Button), true);
        public static readonly BindableProperty TintIconProperty = TintImageProperty;
        public static readonly BindableProperty ToggleBehaviorProperty = BindableProperty.Create(nameof(ToggleBehavior), typeof(bool), typeof(Button), false);
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(Button), false, BindingMode.TwoWay);
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(Image), typeof(Button), null);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(Image), typeof(Button), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment Alignment { get => HorizontalTextAlignment; set => HorizontalTextAlignment = value; }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public AutoFit AutoFit { get => (AutoFit)GetValue(AutoFitProperty); set => SetValue(AutoFitProperty, value); }
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
        public bool HasTightSpacing { get => (bool)GetValue(HasTightSpacingProperty); set => SetValue(HasTightSpacingProperty, value); }
        public bool TrailingImage { get => (bool)GetValue(TrailingImageProperty); set => SetValue(TrailingImageProperty, value); }
        public bool TintImage { get => (bool)GetValue(TintImageProperty); set => SetValue(TintImageProperty, value); }
        public bool TintIcon { get => TintImage; set => TintImage = value; }
        public bool ToggleBehavior { get => (bool)GetValue(ToggleBehaviorProperty); set => SetValue(ToggleBehaviorProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool Selected => IsSelected;
        public Image BackgroundImage { get => (Image)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
        public Image IconImage { get => (Image)GetValue(IconImageProperty); set => SetValue(IconImageProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        // A tap of the user: toggles IsSelected where ToggleBehavior is on, runs Command and raises Clicked.
        public void SendTapped()
        {
            if (!IsEnabled || Command != null && !Command.CanExecute(CommandParameter))
                return;
            if (ToggleBehavior)
                IsSelected = !IsSelected;
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class StateButton : Button
    {
        public static readonly BindableProperty DefaultStateProperty = StateProperty(nameof(DefaultState));
        public static readonly BindableProperty SelectedStateProperty = StateProperty(nameof(SelectedState));
        public static readonly BindableProperty DisabledStateProperty = StateProperty(nameof(DisabledState));

        static readonly (BindableProperty State, BindableProperty Button)[] StateToButton =
        {
            (ButtonState.TextProperty, TextProperty),
            (ButtonState.TextColorProperty, TextColorProperty),
            (ButtonState.FontFamilyProperty, FontFamilyProperty),
            (ButtonState.FontSizeProperty, FontSizeProperty),
            (ButtonState.HorizontalTextAlignmentProperty, HorizontalTextAlignmentProperty),
            (ButtonState.OrientationProperty, OrientationProperty),
            (ButtonState.SpacingProperty, SpacingProperty),
            (ButtonState.HasTightSpacingProperty, HasTightSpacingProperty),
            (ButtonState.AutoFitProperty, AutoFitProperty),
            (ButtonState.BackgroundColorProperty, BackgroundColorProperty),
            (ButtonState.BackgroundImageProperty, BackgroundImageProperty),
            (ButtonState.IconImageProperty, IconImageProperty),
        };

        // The button's own values, shown where the state in force sets nothing.
        readonly Dictionary<BindableProperty, object> own = new Dictionary<BindableProperty, object>();
        bool applying;

        public StateButton()
        {
            DefaultState = new ButtonState();
        }

        public ButtonState DefaultState { get => (ButtonState)GetValue(DefaultStateProperty); set => SetValue(DefaultStateProperty, value); }
        public ButtonState SelectedState { get => (ButtonState)GetValue(SelectedStateProperty); set => SetValue(SelectedStateProperty, value); }
        public ButtonState DisabledState { get => (ButtonState)GetValue(DisabledStateProperty); set => SetValue(DisabledStateProperty, value); }

        public ButtonState CurrentState => !IsEnabled ? DisabledState ?? DefaultState : IsSelected ? SelectedState ?? DefaultState : DefaultState;

        static BindableProperty StateProperty(string name) => BindableProperty.Create(name, typeof(ButtonState), typeof(StateButton), null,
            propertyChanged: (b, o, n) => ((StateButton)b).OnStateChanged((ButtonState)o, (ButtonState)n));

        void OnStateChanged(ButtonState oldState, ButtonState newState)
        {
            if (oldState != null)
            {
                oldState.PropertyChanged -= OnStatePropertyChanged;
                RemoveLogicalChild(oldState);
            }
            if (newState != null)
            {
                AddLogicalChild(newState);
                newState.PropertyChanged += OnStatePropertyChanged;
            }
            ApplyState();
        }

        void OnStatePropertyChanged(object sender, PropertyChangedEventArgs e) => ApplyState();

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (applying)
                return;
            if (propertyName == IsEnabledProperty.PropertyName || propertyName == IsSelectedProperty.PropertyName)
            {
                ApplyState();
                return;
            }
            foreach (var (_, property) in StateToButton)
            {
                if (property.PropertyName == propertyName)
                {
                    own[property] = GetValue(property);
                    ApplyState();
                    return;
                }
            }
        }

        void ApplyState()
        {
            var state = CurrentState;
            var fallback = DefaultState;
            applying = true;
            try
            {
                foreach (var (stateProperty, property) in StateToButton)
                {
                    var source = state != null && state.IsSet(stateProperty) ? state : fallback != null && fallback.IsSet(stateProperty) ? fallback : null;
                    if (source != null)
                    {
                        if (!own.ContainsKey(property))
                            own[property] = GetValue(property);
                        SetValue(property, source.GetValue(stateProperty));
                    }
                    else if (own.TryGetValue(property, out var value))
                        SetValue(property, value);
                }
            }
            finally
            {
                applying = false;
            }
        }
    }
}
