/*
 * Keeps an ExtendedEditor's IsValid false while its text is null, empty or only whitespace. It
 * checks once on attach and again on every text change.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls.Behaviors
{
    public class EmptyEditorValidatorBehavior : Behavior<ExtendedEditor>
    {
        protected override void OnAttachedTo(ExtendedEditor editor)
        {
            base.OnAttachedTo(editor);
            editor.TextChanged += OnTextChanged;
            Validate(editor);
        }

        protected override void OnDetachingFrom(ExtendedEditor editor)
        {
            editor.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(editor);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The editor comes from sender, so the behavior keeps no per-control state.
            Validate((ExtendedEditor)sender);
        }

        static void Validate(ExtendedEditor editor)
        {
            editor.IsValid = !string.IsNullOrWhiteSpace(editor.Text);
        }
    }
}
