/*
 * Keeps an ExtendedEntry's IsValid false while its text is null, empty or only whitespace. It
 * checks on attach and on every text change.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Behaviors
{
    public class EmptyEntryValidatorBehavior : Behavior<ExtendedEntry>
    {
        protected override void OnAttachedTo(ExtendedEntry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
            Validate(entry);
        }

        protected override void OnDetachingFrom(ExtendedEntry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The entry comes from sender, so the behavior keeps no per-control state.
            Validate((ExtendedEntry)sender);
        }

        static void Validate(ExtendedEntry entry)
        {
            entry.IsValid = !string.IsNullOrWhiteSpace(entry.Text);
        }
    }
}
