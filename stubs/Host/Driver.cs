// Stand-in for the phone: the driver that shows the screen and passes a user's taps and typing to the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Headless;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Host
{
    public sealed class Driver : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public UiThread Ui { get; }
        public Application App { get; private set; }

        public Driver(Func<Application> createApp)
        {
            Ui = new UiThread();
            Ui.Invoke(() =>
            {
                HeadlessPlatform.Reset();
                PopupNavigation.Instance.PopAllAsync(false);
                App = createApp();
                HeadlessPlatform.LoadApplication(App);
            });
            Settle();
        }

        public void Settle()
        {
            Ui.WaitIdle(Timeout, TimeSpan.FromMilliseconds(300));
            Ui.Invoke(() =>
            {
                Phone.AttachRenderers(HeadlessPlatform.TopPage);
                foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
                    Phone.AttachRenderers(popup);
            });
        }

        public bool WaitFor(Func<bool> condition, TimeSpan? timeout = null)
        {
            var found = Ui.RunUntil(condition, timeout ?? Timeout);
            Settle();
            return found;
        }

        public bool WaitForText(string text, TimeSpan? timeout = null) => WaitFor(() => Screen().Contains(text), timeout);

        public Page TopPage => Ui.Invoke(() => HeadlessPlatform.TopPage);

        public Element Layer => (Element)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? HeadlessPlatform.TopPage;

        public string Show() => Ui.Invoke(Screen);

        string Screen()
        {
            var sb = new StringBuilder();
            var page = HeadlessPlatform.TopPage;
            var numbers = Numbered(Layer).Select((element, index) => (element, index)).ToDictionary(x => (object)x.element, x => "#" + (x.index + 1) + " ");
            if (page != null)
            {
                sb.AppendLine("== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title));
                var tools = page.ToolbarItems.Where(t => !string.IsNullOrEmpty(t.Text) || numbers.ContainsKey(t)).Select(t => (numbers.TryGetValue(t, out var number) ? number : "") + "[" + t.Text + "]").ToList();
                if (tools.Count > 0) sb.AppendLine("toolbar: " + string.Join(" ", tools));
                Describe(page, Names(page), numbers, sb, 0);
            }
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                sb.AppendLine("== popup " + popup.GetType().Name);
                Describe(popup, Names(popup), numbers, sb, 0);
            }
            foreach (var dialog in Dialogs.Pending)
                sb.AppendLine("== " + dialog.Kind.ToString().ToLowerInvariant() + ": " + dialog.Title + " | " + dialog.Message + " " + string.Join(" ", dialog.Buttons.Select(b => "[" + b + "]")));
            return sb.ToString();
        }

        static Dictionary<object, string> Names(Element root)
        {
            var names = new Dictionary<object, string>();
            var elements = new[] { root }.Concat(root.Descendants()).ToList();
            foreach (var element in elements)
                if (NameScope.GetNameScope(element) is NameScope scope)
                    foreach (var pair in scope.Names)
                        names[pair.Value] = pair.Key;
            foreach (var element in elements)
                if (!names.ContainsKey(element) && !string.IsNullOrEmpty(element.StyleId))
                    names[element] = element.StyleId;
            return names;
        }

        static void Describe(Element element, Dictionary<object, string> names, Dictionary<object, string> numbers, StringBuilder sb, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var line = Line(element, names, numbers.TryGetValue(element, out var number) ? number : null);
            if (line != null)
                sb.Append(' ', depth * 2).AppendLine(line);
            foreach (var child in element.LogicalChildren)
                if (!(child is ToolbarItem))
                    Describe(child, names, numbers, sb, line != null ? depth + 1 : depth);
        }

        static string Line(Element element, Dictionary<object, string> names, string number)
        {
            if (!names.TryGetValue(element, out var name) && !string.IsNullOrEmpty(Placeholder(element)))
                name = "(" + Placeholder(element) + ")";
            var text = TextOf(element);
            if (name == null && string.IsNullOrEmpty(text) && number == null)
                return null;
            var kind = element.GetType().Name;
            var value = text == null ? "" : Tappable(element) ? " [" + text + "]" : " \"" + text + "\"";
            return number + kind + (name == null ? "" : " " + name) + value + (Selected(element) ? " (selected)" : "");
        }

        // A row its list shows as selected.
        static bool Selected(Element row) =>
            Row(row).rows != null && row.BindingContext != null && (row.Parent.GetType().GetProperty("SelectedItems")?.GetValue(row.Parent) is IList items && items.Contains(row.BindingContext)
                || Equals(row.Parent.GetType().GetProperty("SelectedItem")?.GetValue(row.Parent), row.BindingContext));

        // What a finger reaches on the top layer, numbered from 1 as `show` prints them: toolbar items, what responds to a tap, list rows and input fields.
        static List<Element> Numbered(Element layer)
        {
            if (layer == null)
                return new List<Element>();
            return (layer is Page page ? page.ToolbarItems.Cast<Element>() : Enumerable.Empty<Element>())
                .Concat(Visible(layer).Where(e => !(e is ToolbarItem) && (Tappable(e) || e is Switch || e is CheckBox || Input(e) || Row(e).rows != null))).ToList();
        }

        static bool Input(Element element) =>
            element is InputView || element is Picker || new[] { "SendText", "SendRate", "SelectByText", "SelectTab" }.Any(name => Method(element, name, 1) != null);

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.Text ?? (label.FormattedText == null ? null : string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
                case Switch toggle:
                    return toggle.IsToggled ? "on" : "off";
                case CheckBox check:
                    return check.IsChecked ? "checked" : "unchecked";
                case ImageButton image when image.CommandParameter is string command:
                    return command;
                case RadioButton radio:
                    return radio.Content?.ToString();
                case Picker picker:
                    return picker.SelectedIndex < 0 ? "" : picker.Items.ElementAtOrDefault(picker.SelectedIndex) ?? picker.SelectedItem?.ToString();
                case SfAvatarView avatar when avatar.ContentType == ContentType.AvatarCharacter:
                    return avatar.AvatarCharacter.ToString();
            }
            var property = element.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.PropertyType == typeof(string))
                return (string)property.GetValue(element);
            property = element.GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance);
            return property?.GetValue(element)?.ToString();
        }

        // An unnamed field is known by its placeholder, as a user knows it.
        static string Placeholder(Element element) => element.GetType().GetProperty("Placeholder")?.GetValue(element) as string;

        static bool Tappable(Element element) =>
            element is Button || element is ImageButton || element is MenuItem || element is RadioButton || Method(element, "SendTapped") != null
            || (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        static MethodInfo Method(object target, string name, int parameters = 0) =>
            target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);

        public Element Find(string nameOrText) => Ui.Invoke(() => FindOnScreen(nameOrText));

        Element FindOnScreen(string key, bool tapping = false)
        {
            var layer = Layer;
            if (layer == null)
                return null;
            if (key.StartsWith("#") && int.TryParse(key.Substring(1), out var number))
                return Numbered(layer).ElementAtOrDefault(number - 1);
            var candidates = new List<Element> { layer };
            if (layer is Page page)
                candidates.AddRange(page.ToolbarItems);
            candidates.AddRange(Visible(layer));
            var names = Names(layer);
            if (tapping)
                candidates = candidates.Where(Responds).Concat(candidates.Where(e => !Responds(e))).ToList();
            return candidates.FirstOrDefault(e => names.TryGetValue(e, out var n) && n == key)
                ?? candidates.FirstOrDefault(e => !names.ContainsKey(e) && Placeholder(e) is string hint && (hint == key || "(" + hint + ")" == key))
                ?? candidates.FirstOrDefault(e => (e as MenuItem)?.Text == key || (!(e is MenuItem) && TextOf(e)?.Trim() == key))
                ?? candidates.FirstOrDefault(e => TextOf(e)?.Trim().Equals(key, StringComparison.OrdinalIgnoreCase) == true);
        }

        static IEnumerable<Element> Visible(Element root)
        {
            foreach (var child in root.LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                foreach (var inner in Visible(child))
                    yield return inner;
            }
        }

        static bool Responds(Element element)
        {
            for (var current = element; current != null; current = current.Parent)
                if (Tappable(current))
                    return true;
            return false;
        }

        Element Require(string key, bool tapping = false) => FindOnScreen(key, tapping) ?? throw new InvalidOperationException("Nothing named or showing '" + key + "' on the screen:\n" + Screen());

        public void Tap(string nameOrText)
        {
            Ui.Invoke(() =>
            {
                var dialog = Dialogs.Current;
                if (dialog != null && dialog.Buttons.Contains(nameOrText))
                {
                    dialog.Answer(nameOrText);
                    return;
                }
                TapElement(Require(nameOrText, true));
            });
            Settle();
        }

        public void Enter(string name)
        {
            Ui.Invoke(() =>
            {
                var element = Require(name);
                switch (element)
                {
                    case SearchBar search: search.OnSearchButtonPressed(); break;
                    case Entry entry: entry.SendCompleted(); break;
                    default: throw new InvalidOperationException(name + " takes no Enter key.");
                }
            });
            Settle();
        }

        static void TapElement(Element element)
        {
            switch (element)
            {
                case MenuItem item: item.Activate(); return;
                case Button button: button.SendClicked(); return;
                case ImageButton imageButton: imageButton.SendClicked(); return;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case InputView input: input.Focus(); return;
                case RadioButton radio: radio.IsChecked = true; return;
            }
            for (var current = element; current != null; current = current.Parent)
            {
                if (Method(current, "SendTapped") is MethodInfo send)
                {
                    send.Invoke(current, null);
                    return;
                }
                if (current is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        foreach (var tap in taps)
                            tap.SendTapped(view);
                        return;
                    }
                }
                if (TapRow(current))
                    return;
            }
            throw new InvalidOperationException(element.GetType().Name + " '" + TextOf(element) + "' does not respond to a tap.");
        }

        static bool TapRow(Element row)
        {
            var (rows, tap) = Row(row);
            if (rows == null)
                return false;
            Method(row.Parent, tap, 1).Invoke(row.Parent, new object[] { rows.IndexOf(row) });
            return true;
        }

        // The rows its list realised that hold the element as a row, with the list's method for a tapped row.
        static (IList rows, string tap) Row(Element row)
        {
            foreach (var (rows, tap) in new[] { ("RealizedItems", "SendItemTapped"), ("RealizedCells", "NotifyRowTapped"), ("RealizedViews", "NotifyItemTapped") })
                if (row.Parent?.GetType().GetProperty(rows)?.GetValue(row.Parent) is IList realized && realized.Contains(row))
                    return (realized, tap);
            return (null, null);
        }

        public void Type(string name, string text)
        {
            Ui.Invoke(() =>
            {
                var element = Require(name);
                if ((Method(element, "SendText", 1) ?? Method(element, "SendRate", 1)) is MethodInfo send)
                    send.Invoke(element, new[] { Convert.ChangeType(text, send.GetParameters()[0].ParameterType, CultureInfo.CurrentCulture) });
                else
                    (element.GetType().GetProperty("Text") ?? throw new InvalidOperationException(name + " takes no text.")).SetValue(element, text);
            });
            Settle();
        }

        public void Pick(string name, string item)
        {
            Ui.Invoke(() =>
            {
                var element = Require(name);
                if (element is Picker picker)
                {
                    var index = picker.Items.IndexOf(item);
                    if (index < 0)
                        throw new InvalidOperationException(name + " has no item '" + item + "'.");
                    picker.SelectedIndex = index;
                    return;
                }
                var pick = Method(element, "SelectByText", 1) ?? Method(element, "SelectTab", 1) ?? throw new InvalidOperationException(name + " offers nothing to pick.");
                pick.Invoke(element, new object[] { item });
            });
            Settle();
        }

        public void Answer(string text)
        {
            Ui.Invoke(() =>
            {
                var dialog = Dialogs.Current;
                if (dialog != null)
                    dialog.Answer(text);
                else
                    TapElement(Require(text));
            });
            Settle();
        }

        public int Scan(string text)
        {
            var views = Ui.Invoke(() => ZXingScannerView.DeliverScan(text));
            Settle();
            return views;
        }

        public bool Photo(string file)
        {
            var delivered = Ui.Invoke(() => CrossMedia.DeliverPhoto(file));
            Settle();
            return delivered;
        }

        public void Back()
        {
            Ui.Invoke(async () =>
            {
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup == null)
                    HeadlessPlatform.SendBackButtonPressed();
                else if (!popup.SendBackButtonPressed())
                    await PopupNavigation.Instance.PopAsync();
            });
            Settle();
        }

        public void Dispose()
        {
            Ui.Invoke(HeadlessPlatform.Reset);
            Ui.Dispose();
        }
    }
}
