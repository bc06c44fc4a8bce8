/*
 * Ties an ExtendedEntry's IsValid to a minimum trimmed text length, checked on attach and on every
 * text change. Changing MinLength alone does not recheck.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Behaviors
{
    public class EntryLenghtValidatorBehavior : Behavior<ExtendedEntry>
    {
        public int MinLength { get; set; }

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
            Validate((ExtendedEntry)sender);
        }

        void Validate(ExtendedEntry entry)
        {
            // Null counts as empty. Example: MinLength 3 and "  ab " trims to length 2, so the
            // entry is invalid. The default MinLength of 0 accepts anything.
            entry.IsValid = (entry.Text ?? string.Empty).Trim().Length >= MinLength;
        }
    }
}
