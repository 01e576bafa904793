// Stands in for the phone's screen and touch input: after each change it prints the current page (or popup, or alert)
// with its visible texts, buttons, switches, pickers and entries, and it reads typed lines:
//   tap <AutomationId or text>     a button, toolbar item, switch, list item or anything with a tap gesture
//   type <AutomationId> <text>     text into an entry or editor; for a picker, the item with that text or number
//   menu                           opens or closes the side menu of a master-detail page
//   back                           the device's back button
//   wait <seconds or text>         waits that long, or until the screen shows that text (at most 120 s)
//   quit                           the app goes to sleep and the process ends
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CALLAREL.Host
{
    public sealed class TextScreen
    {
        private sealed class Target
        {
            public string AutomationId;
            public string Text;
            public Action Tap;
            public Action<string> Type;
        }

        private sealed class Dialog
        {
            public string Text;
            public List<(string Button, Action Answer)> Buttons = new List<(string, Action)>();
            public Action<string> Type;
        }

        private readonly MainLoop _loop;
        private readonly List<Dialog> _dialogs = new List<Dialog>();
        private List<Target> _targets = new List<Target>();
        private volatile string _shown = string.Empty;

        public TextScreen(MainLoop loop)
        {
            _loop = loop;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                var dialog = new Dialog { Text = $"[alert] {args.Title}: {args.Message}" };
                if (args.Accept != null)
                    dialog.Buttons.Add((args.Accept, () => Answer(dialog, () => args.SetResult(true))));
                dialog.Buttons.Add((args.Cancel, () => Answer(dialog, () => args.SetResult(false))));
                _dialogs.Add(dialog);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
            {
                var dialog = new Dialog { Text = $"[choose] {args.Title}" };
                foreach (var button in new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel }).Where(b => b != null))
                    dialog.Buttons.Add((button, () => Answer(dialog, () => args.SetResult(button))));
                _dialogs.Add(dialog);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) =>
            {
                var dialog = new Dialog { Text = $"[prompt] {args.Title}: {args.Message} (type prompt <text>)" };
                string typed = args.InitialValue;
                dialog.Type = text => typed = text;
                dialog.Buttons.Add((args.Accept, () => Answer(dialog, () => args.SetResult(typed))));
                dialog.Buttons.Add((args.Cancel, () => Answer(dialog, () => args.SetResult(null))));
                _dialogs.Add(dialog);
            });
        }

        private void Answer(Dialog dialog, Action answer)
        {
            _dialogs.Remove(dialog);
            answer();
        }

        /// <summary>
        /// Runs on the UI thread whenever it is idle: prints the screen if it changed.
        /// </summary>
        public void Refresh()
        {
            var targets = new List<Target>();
            var text = new StringBuilder();
            try
            {
                Render(text, targets);
            }
            catch (Exception e)
            {
                text.AppendLine($"(the screen could not be read: {e.Message})");
            }

            _targets = targets;
            var shown = text.ToString();
            if (shown != _shown)
            {
                _shown = shown;
                Console.Write(shown);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// Reads the typed lines on a thread of its own and hands each to the UI thread; the end of input quits.
        /// </summary>
        public void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.StartsWith("wait ", StringComparison.Ordinal))
                {
                    Wait(line.Substring(5).Trim());
                    continue;
                }

                using (var done = new ManualResetEventSlim())
                {
                    _loop.Post(() =>
                    {
                        try
                        {
                            Execute(line);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }

                if (line == "quit")
                    return;
            }

            _loop.Post(() => Execute("quit"));
        }

        private void Wait(string what)
        {
            if (double.TryParse(what, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds))
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                return;
            }

            var until = DateTime.UtcNow.AddSeconds(120);
            while (!_shown.Contains(what) && DateTime.UtcNow < until)
                Thread.Sleep(200);
            if (!_shown.Contains(what))
                Console.WriteLine($"(waited 120 s; the screen does not show '{what}')");
        }

        private void Execute(string line)
        {
            Refresh();
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "":
                    break;
                case "tap":
                    var dialog = _dialogs.LastOrDefault();
                    if (dialog != null)
                    {
                        var button = dialog.Buttons.FirstOrDefault(b => b.Button == argument);
                        if (button.Answer != null)
                            button.Answer();
                        else
                            Console.WriteLine($"(the dialog has no button '{argument}')");
                        break;
                    }

                    var target = Find(argument, t => t.Tap != null);
                    if (target != null)
                        target.Tap();
                    break;
                case "type":
                    var words = argument.Split(new[] { ' ' }, 2);
                    var text = words.Length > 1 ? words[1] : string.Empty;
                    if (words[0] == "prompt" && _dialogs.LastOrDefault()?.Type != null)
                    {
                        _dialogs.Last().Type(text);
                        break;
                    }

                    Find(words[0], t => t.Type != null)?.Type(text);
                    break;
                case "menu":
                    if (Application.Current?.MainPage is MasterDetailPage masterDetail)
                        masterDetail.IsPresented = !masterDetail.IsPresented;
                    break;
                case "back":
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        PopupNavigation.Instance.PopAsync();
                    else if (Application.Current?.MainPage?.SendBackButtonPressed() != true)
                        Console.WriteLine("(back was not handled: a phone would leave the app)");
                    break;
                case "quit":
                    Application.Current?.SendSleep();
                    _loop.Quit();
                    break;
                default:
                    Console.WriteLine("(commands: tap <id or text>, type <id> <text>, menu, back, wait <seconds or text>, quit)");
                    break;
            }
        }

        private Target Find(string key, Func<Target, bool> can)
        {
            var found = _targets.Where(can).FirstOrDefault(t => t.AutomationId == key)
                ?? _targets.Where(can).FirstOrDefault(t => t.Text == key)
                ?? _targets.Where(can).FirstOrDefault(t => t.Text != null && t.Text.Contains(key, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                Console.WriteLine($"(nothing on the screen answers to '{key}')");
            return found;
        }

        private static Page Current(Page page) => Current(page, out _);

        private static Page Current(Page page, out TabbedPage tabbedPage)
        {
            tabbedPage = null;
            while (true)
            {
                // The platform enables each page it shows; a page's alerts wait until then.
                if (page != null)
                    page.IsPlatformEnabled = true;
                var modal = page?.Navigation.ModalStack.LastOrDefault();
                if (modal != null && modal != page)
                {
                    page = modal;
                    continue;
                }

                switch (page)
                {
                    case NavigationPage navigation when navigation.CurrentPage != null:
                        page = navigation.CurrentPage;
                        continue;
                    case TabbedPage tabbed when tabbed.CurrentPage != null:
                        tabbedPage = tabbed;
                        page = tabbed.CurrentPage;
                        continue;
                    case MasterDetailPage masterDetail when masterDetail.Detail != null && !masterDetail.IsPresented:
                        page = masterDetail.Detail;
                        continue;
                    default:
                        return page;
                }
            }
        }

        private void Render(StringBuilder text, List<Target> targets)
        {
            var root = Application.Current?.MainPage;
            var page = Current(root, out var tabbed);
            text.AppendLine();
            if (page == null)
            {
                text.AppendLine("=== (no page) ===");
                return;
            }

            if (page is MasterDetailPage masterDetail)
            {
                text.AppendLine($"=== {masterDetail.Master?.Title} (side menu; 'menu' closes it) ===");
                Walk(masterDetail.Master, text, targets, null, 1);
                page = Current(masterDetail.Detail, out tabbed);
            }

            if (tabbed != null)
            {
                foreach (var tab in tabbed.Children)
                    Add(targets, text, 0, "tab", tab.AutomationId, tab.Title + (tab == tabbed.CurrentPage ? " (shown)" : string.Empty), () => tabbed.CurrentPage = tab, null);
            }

            text.AppendLine($"=== {page.Title} ({page.GetType().Name}){(page.IsBusy ? " busy" : string.Empty)} ===");
            foreach (var item in page.ToolbarItems)
                Add(targets, text, 1, "toolbar", item.AutomationId, item.Text, () => ((IMenuItemController)item).Activate(), null);
            if (root is MasterDetailPage && !((MasterDetailPage)root).IsPresented)
                text.AppendLine("  (side menu: 'menu' opens it)");
            Walk(page, text, targets, null, 1);

            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                popup.IsPlatformEnabled = true;
                targets.Clear();
                text.AppendLine($"--- popup {popup.Title} ({popup.GetType().Name}) ---");
                Walk(popup, text, targets, null, 1);
            }

            foreach (var dialog in _dialogs)
            {
                text.AppendLine(dialog.Text);
                text.AppendLine("  " + string.Join("  ", dialog.Buttons.Select(b => $"[{b.Button}]")));
            }
        }

        private static void Add(List<Target> targets, StringBuilder text, int depth, string kind, string automationId, string shown, Action tap, Action<string> type)
        {
            targets.Add(new Target { AutomationId = automationId, Text = shown, Tap = tap, Type = type });
            text.Append(' ', depth * 2).Append('[').Append(kind).Append("] ").Append(shown);
            if (!string.IsNullOrEmpty(automationId))
                text.Append("  #").Append(automationId);
            text.AppendLine();
        }

        private static void Walk(Element element, StringBuilder text, List<Target> targets, Action tapOfParent, int depth)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;

            var id = element.AutomationId;
            var tap = tapOfParent;
            if (element is View view)
            {
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                    tap = () => gesture.SendTapped(view);
            }

            switch (element)
            {
                case Button button:
                    Add(targets, text, depth, "button", id, button.Text, button.SendClicked, null);
                    return;
                case Label label:
                    var shown = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(shown))
                    {
                        if (tap != null || !string.IsNullOrEmpty(id))
                            Add(targets, text, depth, "text", id, shown, tap, null);
                        else
                            text.Append(' ', depth * 2).AppendLine(shown);
                    }

                    return;
                case Picker picker:
                    Add(targets, text, depth, "picker", id,
                        $"{picker.Title} = {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)")}; items: "
                        + string.Join(", ", picker.Items.Select((item, index) => $"{index + 1}) {item}")),
                        null, value => Pick(picker, value));
                    return;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    Add(targets, text, depth, "entry", id, $"{input.GetValue(InputView.TextProperty)} ({placeholder})", null,
                        value => input.SetValue(InputView.TextProperty, value));
                    return;
                case Switch toggle:
                    Add(targets, text, depth, "switch", id, toggle.IsToggled ? "on" : "off", () => toggle.IsToggled = !toggle.IsToggled, null);
                    return;
                case CheckBox check:
                    Add(targets, text, depth, "check", id, check.IsChecked ? "on" : "off", () => check.IsChecked = !check.IsChecked, null);
                    return;
                case DatePicker date:
                    Add(targets, text, depth, "date", id, date.Date.ToString("d"), null,
                        value => date.Date = DateTime.Parse(value, System.Globalization.CultureInfo.CurrentCulture));
                    return;
                case TimePicker time:
                    Add(targets, text, depth, "time", id, time.Time.ToString(), null, value => time.Time = TimeSpan.Parse(value));
                    return;
                case ListView list:
                    WalkItems(list.ItemsSource, list.ItemTemplate, list, item => list.SelectedItem = item, text, targets, depth);
                    return;
                case ItemsView items:
                    WalkItems(items.ItemsSource, items.ItemTemplate, items,
                        item => { if (items is SelectableItemsView selectable) selectable.SelectedItem = item; }, text, targets, depth);
                    return;
            }

            // A control of a vendor stand-in with a command and a text is shown as one button.
            var command = element.GetType().GetProperty("Command")?.GetValue(element) as ICommand;
            var buttonText = element.GetType().GetProperty("Text")?.GetValue(element) as string;
            if (command != null && buttonText != null)
            {
                var parameter = element.GetType().GetProperty("CommandParameter")?.GetValue(element);
                Add(targets, text, depth, "button", id, buttonText, () => command.Execute(parameter), null);
                return;
            }

            if (element.GetType().GetProperty("Hint")?.GetValue(element) is string hint && hint.Length > 0)
                text.Append(' ', depth * 2).AppendLine(hint + ":");
            if (tap != null && tap != tapOfParent && !string.IsNullOrEmpty(id))
                Add(targets, text, depth, "tap", id, string.Empty, tap, null);
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, text, targets, tap, depth);
        }

        private static void WalkItems(IEnumerable source, DataTemplate template, Element owner, Action<object> select, StringBuilder text, List<Target> targets, int depth)
        {
            if (source == null)
                return;
            foreach (var item in source)
            {
                var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template)?.CreateContent();
                var itemView = content is ViewCell cell ? cell.View : content as View;
                if (itemView == null)
                {
                    Add(targets, text, depth, "item", null, (content as TextCell)?.Text ?? item?.ToString(), () => select(item), null);
                    continue;
                }

                itemView.BindingContext = item;
                itemView.Parent = owner;
                text.Append(' ', depth * 2).AppendLine("- item");
                Walk(itemView, text, targets, () => select(item), depth + 1);
            }
        }

        private static void Pick(Picker picker, string value)
        {
            var index = picker.Items.IndexOf(value);
            if (index < 0 && int.TryParse(value, out var number))
                index = number - 1;
            if (index < 0 || index >= picker.Items.Count)
                Console.WriteLine($"(the picker has no item '{value}')");
            else
                picker.SelectedIndex = index;
        }
    }
}
