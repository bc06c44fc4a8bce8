/*
 * Marks an attached ExtendedEntry valid only when its text is non-empty and equal to the bound
 * Text value. Validation reruns whenever either side changes, because both the entry's TextChanged
 * event and the Text property's change callback call Validate.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Behaviors
{
    public class CompareValidationBehavior : Behavior<ExtendedEntry>
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CompareValidationBehavior), null,
            propertyChanged: (b, o, n) => ((CompareValidationBehavior)b).Validate());

        /// <summary>
        /// Holds the one attached entry. While it is null, before attach or after detach, Validate
        /// does nothing.
        /// </summary>
        ExtendedEntry entry;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnAttachedTo(ExtendedEntry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            entry.TextChanged += OnTextChanged;
            Validate();
        }

        protected override void OnDetachingFrom(ExtendedEntry bindable)
        {
            entry.TextChanged -= OnTextChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();
        }

        void Validate()
        {
            // Example: Text "abc" with entry text "abc" is valid. Both empty is invalid, because
            // an empty entry never matches.
            if (entry != null)
                entry.IsValid = !string.IsNullOrEmpty(entry.Text) && entry.Text == Text;
        }
    }
}
