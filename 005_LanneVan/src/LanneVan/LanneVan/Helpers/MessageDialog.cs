/*
 * Shows a choice menu as a repeated action sheet and supplies a few small helpers. Show builds the
 * sheet from the selector item names, followed by the text of each enabled button that has a
 * command. Picking an item only remembers it and shows the sheet again. Picking a button hands it
 * the remembered item and runs its command with the button as parameter. The loop ends after a
 * button labelled Apply runs, when Close has set the shared flag, or when the choice matches
 * neither list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Helpers
{
    public enum DialogButtonPosition { Top, Bottom }

    public class DialogButton
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public Color BackgroundColor { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsDefault { get; set; }
        public ICommand Command { get; set; }
        public object SelectorItemSelected { get; set; }
    }

    public class MessageDialog
    {
        bool closed;

        public string MasterTitle { get; set; }
        public string Message { get; set; }
        public DialogButtonPosition DialogButtonPosition { get; set; }
        public bool VerticalButtonLayout { get; set; }
        public double RequestedHeight { get; set; }
        public double RequestedWidth { get; set; }
        public List<SortItem> SelectorItems { get; set; } = new List<SortItem>();
        public List<DialogButton> Buttons { get; } = new List<DialogButton>();

        public void Close() => closed = true;

        public async Task Show()
        {
            // Reset on each call so the dialog can be shown again; a command that calls Close ends
            // the loop at the next check.
            closed = false;
            object selected = null;
            while (!closed)
            {
                var buttons = Buttons.Where(x => x.IsEnabled && x.Command != null).ToList();
                var choice = await Application.Current.MainPage.DisplayActionSheet(MasterTitle + "\n" + Message, null, null,
                    SelectorItems.Select(x => x.Name).Concat(buttons.Select(x => x.Text)).ToArray());
                // Matching is by text with items tried first, so a button that shares an item's
                // name is never run, and duplicate texts resolve to the first match.
                var item = SelectorItems.FirstOrDefault(x => x.Name == choice);
                var button = buttons.FirstOrDefault(x => x.Text == choice);
                if (item != null)
                    selected = item;
                else if (button == null)
                    return;
                else
                {
                    button.SelectorItemSelected = selected;
                    button.Command.Execute(button);
                    if (button.Text == "Apply")
                        return;
                }
            }
        }
    }

    public class RelayCommand : ICommand
    {
        readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }

    public class SortHelper : IComparer<object>
    {
        /// <summary>
        /// Null objects become null strings, which string.Compare orders before any other string.
        /// </summary>
        public int Compare(object x, object y) => string.Compare(x?.ToString(), y?.ToString(), StringComparison.CurrentCultureIgnoreCase);
    }

    public static class DataHelpers
    {
        public static Dictionary<string, string> GetUserDetails(Models.AccountModel account) =>
            new Dictionary<string, string> { { "AccountID", account?.ID.ToString() }, { "Name", account?.Name } };

        public static Dictionary<string, string> GetCrashDetails() =>
            new Dictionary<string, string> { { "AccountID", App.AccountID.ToString() } };
    }
}
