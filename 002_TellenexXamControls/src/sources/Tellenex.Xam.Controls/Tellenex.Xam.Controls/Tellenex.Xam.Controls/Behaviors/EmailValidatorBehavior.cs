/*
 * Keeps an ExtendedEntry's IsValid flag in step with whether its trimmed text looks like an e-mail
 * address, checking once on attach and again on every text change.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Behaviors
{
    public class EmailValidatorBehavior : Behavior<ExtendedEntry>
    {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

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

        static void Validate(ExtendedEntry entry)
        {
            // Null text is checked as empty, so an empty entry is invalid.
            entry.IsValid = EmailPattern.IsMatch((entry.Text ?? string.Empty).Trim());
        }
    }
}
