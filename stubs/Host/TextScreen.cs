// Stands in for the phone's screen and touch input: after each change (and every 250 ms while an animation runs) it
// prints the current page (or popup, or alert) with its title bar, toolbar, visible texts, buttons, switches, pickers,
// entries, sliders and signature pads, and it reads typed lines:
//   tap <target>                   a button, toolbar item, switch, check box, list item, signature pad (draws one
//                                  stroke) or anything with a tap gesture; on an entry it focuses it (Focused)
//   type <target> <text>           text into an entry or editor: focuses it, sets the text and leaves it (Unfocused);
//                                  a picker's item by text or number, a date, a time or a slider's number likewise
//   hold <target>                  a long press on a list item (the list raises ItemHolding)
//   drag <target> <to target>      drags a list item onto the place of another item of its list (a list that drags)
//   network off|on                 the phone loses or regains its network (CALLAREL_NETWORK=off starts it offline)
//   menu                           opens or closes the side menu of a master-detail page
//   back                           the device's back button
//   wait <seconds or text>         waits that long, or until the screen shows that text (at most 120 s)
//   quit                           the app goes to sleep and the process ends
// A target is an AutomationId or a shown text (exact, else contained); <target>@N takes the N-th of its matches. A
// view without an AutomationId answers to its nearest ancestor's, shown as "#Id" too. A target in a disabled view, or
// whose command cannot execute, does not act: "('<target>' is disabled)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using SignaturePad.Forms;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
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
            public Element Element;
            public Func<bool> Blocked;
            public Action Tap;
            public Action<string> Type;
            public SfListView List;
            public object Item;
        }

        /// <summary>
        /// What a view passes on to the views inside it: the tap that reaches it, the AutomationId it answers to, a
        /// command that blocks the tap, and the list item it belongs to.
        /// </summary>
        private sealed class Scope
        {
            public Action Tap;
            public string AutomationId;
            public Func<bool> Blocked;
            public SfListView List;
            public object Item;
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
                    if (target != null && Usable(target, argument))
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

                    var input = Find(words[0], t => t.Type != null);
                    if (input != null && Usable(input, words[0]))
                        input.Type(text);
                    break;
                case "hold":
                    var held = Match(argument, t => t.List != null);
                    if (held == null)
                        Console.WriteLine(Match(argument, t => true) != null ? $"(a long press on '{argument}' does nothing: no list item)" : $"(nothing on the screen answers to '{argument}')");
                    else if (Usable(held, argument))
                        held.List.SendItemHolding(held.Item);
                    break;
                case "drag":
                    Drag(argument);
                    break;
                case "network":
                    if (argument != "on" && argument != "off")
                        Console.WriteLine("(network on or network off)");
                    else if (NetworkSwitch.Switch(argument == "on"))
                        Console.WriteLine($"[Network] {argument}");
                    else
                        Console.WriteLine($"(the network is already {argument})");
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
                    Console.WriteLine("(commands: tap <target>, type <target> <text>, hold <target>, drag <target> <to target>, "
                        + "network on|off, menu, back, wait <seconds or text>, quit; a target is an id or a text, <target>@N the N-th)");
                    break;
            }
        }

        /// <summary>
        /// The two targets of one list whose keys, split at some space, make up the argument.
        /// </summary>
        private void Drag(string argument)
        {
            var words = argument.Split(' ');
            for (var split = 1; split < words.Length; split++)
            {
                var item = Match(string.Join(" ", words.Take(split)), t => t.List != null);
                var onto = Match(string.Join(" ", words.Skip(split)), t => t.List != null);
                if (item == null || onto == null || item.List != onto.List)
                    continue;
                if (Usable(item, argument) && !item.List.SendItemDragged(item.Item, onto.Item))
                    Console.WriteLine("(that list does not drag its items)");
                return;
            }

            Console.WriteLine($"(no two items of one list answer to '{argument}')");
        }

        private static bool Usable(Target target, string key)
        {
            if (Enabled(target.Element) && target.Blocked?.Invoke() != true)
                return true;
            Console.WriteLine($"('{key}' is disabled)");
            return false;
        }

        /// <summary>
        /// A view is enabled when it and every view around it is.
        /// </summary>
        private static bool Enabled(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled || element is MenuItem item && !item.IsEnabled)
                    return false;
            }

            return true;
        }

        private Target Find(string key, Func<Target, bool> can)
        {
            var found = Match(key, can);
            if (found == null)
                Console.WriteLine($"(nothing on the screen answers to '{key}')");
            return found;
        }

        /// <summary>
        /// The first target (or with "@N" the N-th) whose AutomationId is the key, else whose text is the key, else
        /// whose text contains it.
        /// </summary>
        private Target Match(string key, Func<Target, bool> can)
        {
            var number = 1;
            var numbered = Regex.Match(key, @"^(.+)@(\d+)$");
            if (numbered.Success)
            {
                key = numbered.Groups[1].Value;
                number = int.Parse(numbered.Groups[2].Value, CultureInfo.InvariantCulture);
            }

            var candidates = _targets.Where(can).ToList();
            foreach (var matches in new Func<Target, bool>[]
            {
                t => t.AutomationId == key,
                t => t.Text == key,
                t => t.Text != null && t.Text.Contains(key, StringComparison.OrdinalIgnoreCase)
            })
            {
                var found = candidates.Where(matches).ToList();
                if (found.Count > 0)
                    return number <= found.Count ? found[number - 1] : null;
            }

            return null;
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

            var top = new Scope();
            if (page is MasterDetailPage masterDetail)
            {
                text.AppendLine($"=== {masterDetail.Master?.Title} (side menu; 'menu' closes it) ===");
                Walk(masterDetail.Master, text, targets, top, 1);
                page = Current(masterDetail.Detail, out tabbed);
            }

            if (tabbed != null)
            {
                foreach (var tab in tabbed.Children)
                    Add(targets, text, 0, "tab", tab.AutomationId, tab.Title + (tab == tabbed.CurrentPage ? " (shown)" : string.Empty),
                        new Target { Element = tab, Tap = () => tabbed.CurrentPage = tab });
            }

            text.AppendLine($"=== {page.Title} ({page.GetType().Name}){(page.IsBusy ? " busy" : string.Empty)} ===");
            // The navigation bar: the title views of the tabbed page and of its page, then the toolbar items of both.
            foreach (var owner in new Page[] { tabbed, page }.Where(p => p != null))
                Walk(NavigationPage.GetTitleView(owner), text, targets, top, 1);
            foreach (var item in page.ToolbarItems.Concat(tabbed?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>()))
                Add(targets, text, 1, "toolbar", item.AutomationId, item.Text, new Target { Element = item, Tap = () => ((IMenuItemController)item).Activate() });
            if (root is MasterDetailPage && !((MasterDetailPage)root).IsPresented)
                text.AppendLine("  (side menu: 'menu' opens it)");
            Walk(page, text, targets, top, 1);

            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                popup.IsPlatformEnabled = true;
                // A popup whose background lets taps through (a toast) leaves the page beneath it tappable.
                if (!popup.BackgroundInputTransparent)
                    targets.Clear();
                text.AppendLine($"--- popup {popup.Title} ({popup.GetType().Name}) ---");
                Walk(popup, text, targets, top, 1);
            }

            foreach (var dialog in _dialogs)
            {
                text.AppendLine(dialog.Text);
                text.AppendLine("  " + string.Join("  ", dialog.Buttons.Select(b => $"[{b.Button}]")));
            }
        }

        private static void Add(List<Target> targets, StringBuilder text, int depth, string kind, string automationId, string shown, Target target)
        {
            target.AutomationId = automationId;
            target.Text = shown;
            targets.Add(target);
            text.Append(' ', depth * 2).Append('[').Append(kind).Append("] ").Append(shown);
            if (!string.IsNullOrEmpty(automationId))
                text.Append("  #").Append(automationId);
            text.AppendLine();
        }

        private static void Walk(Element element, StringBuilder text, List<Target> targets, Scope scope, int depth)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;

            // A view without an AutomationId answers to its nearest ancestor's.
            var ownId = element.AutomationId;
            var id = string.IsNullOrEmpty(ownId) ? scope.AutomationId : ownId;
            var command = element.GetType().GetProperty("Command")?.GetValue(element) as ICommand;
            var parameter = element.GetType().GetProperty("CommandParameter")?.GetValue(element);
            Func<bool> blockedByCommand = command != null ? () => !command.CanExecute(parameter) : (Func<bool>)null;
            var tap = scope.Tap;
            var blocked = scope.Blocked;
            if (element is View view)
            {
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    tap = () => gesture.SendTapped(view);
                    blocked = blockedByCommand;
                }
            }

            // The views of an item of a vendor list belong to that item (a long press, a drag).
            var list = scope.List;
            var listItem = scope.Item;
            if (element.Parent?.Parent is SfListView owner && element.Parent == owner.Content && owner.DataSource?.DisplayItems.Contains(element.BindingContext) == true)
            {
                list = owner;
                listItem = element.BindingContext;
            }

            var inner = new Scope { Tap = tap, AutomationId = id, Blocked = blocked, List = list, Item = listItem };
            Target Of(Action act = null, Action<string> type = null) =>
                new Target { Element = element, Tap = act, Type = type, Blocked = act != null && act == tap ? blocked : null, List = list, Item = listItem };

            switch (element)
            {
                case Button button:
                    Add(targets, text, depth, "button", id, button.Text, Of(button.SendClicked));
                    return;
                case Label label:
                    var shown = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(shown))
                    {
                        if (tap != null || !string.IsNullOrEmpty(id))
                            Add(targets, text, depth, "text", id, shown, Of(tap));
                        else
                            text.Append(' ', depth * 2).AppendLine(shown);
                    }

                    return;
                case Picker picker:
                    Add(targets, text, depth, "picker", id,
                        $"{picker.Title} = {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)")}; items: "
                        + string.Join(", ", picker.Items.Select((item, index) => $"{index + 1}) {item}")),
                        Of(type: value => Enter(picker, () => Pick(picker, value))));
                    return;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    Add(targets, text, depth, "entry", id, $"{input.GetValue(InputView.TextProperty)} ({placeholder})",
                        Of(() => Focus(input), value => Enter(input, () => input.SetValue(InputView.TextProperty, value))));
                    return;
                case Switch toggle:
                    Add(targets, text, depth, "switch", id, toggle.IsToggled ? "on" : "off", Of(() => toggle.IsToggled = !toggle.IsToggled));
                    return;
                case CheckBox check:
                    Add(targets, text, depth, "check", id, check.IsChecked ? "on" : "off", Of(() => check.IsChecked = !check.IsChecked));
                    return;
                case DatePicker date:
                    Add(targets, text, depth, "date", id, date.Date.ToString("d"),
                        Of(type: value => Enter(date, () => date.Date = DateTime.Parse(value, CultureInfo.CurrentCulture))));
                    return;
                case TimePicker time:
                    Add(targets, text, depth, "time", id, time.Time.ToString(), Of(type: value => Enter(time, () => time.Time = TimeSpan.Parse(value))));
                    return;
                case Slider slider:
                    Add(targets, text, depth, "slider", id, $"{Number(slider.Value)} ({Number(slider.Minimum)}–{Number(slider.Maximum)})",
                        Of(type: value =>
                        {
                            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                                Enter(slider, () => slider.Value = number);
                            else
                                Console.WriteLine($"(the slider takes a number, not '{value}')");
                        }));
                    return;
                case ListView listView:
                    WalkItems(listView.ItemsSource, listView.ItemTemplate, listView, item => listView.SelectedItem = item, text, targets, inner, depth);
                    return;
                case ItemsView items:
                    WalkItems(items.ItemsSource, items.ItemTemplate, items,
                        item => { if (items is SelectableItemsView selectable) selectable.SelectedItem = item; }, text, targets, inner, depth);
                    return;
                case SignaturePadView pad:
                    // Each tap draws one stroke of the pen, a little lower than the one before.
                    Add(targets, text, depth, "pad", id, pad.IsBlank ? "blank" : "signed", Of(() =>
                    {
                        var y = 20 + 10 * pad.Points.Count(p => p == Point.Zero);
                        pad.AddStroke(new[] { new Point(10, y + 20), new Point(40, y), new Point(70, y + 20), new Point(100, y) });
                    }));
                    break;
            }

            // A control of a vendor stand-in with a text and a command (or a button of its own) is shown as one button; a
            // tap on it is its own tap where it has one (raising Clicked, then running the command), and it does not act
            // while the command cannot execute.
            var buttonText = element.GetType().GetProperty("Text")?.GetValue(element) as string;
            var innerButton = (element as ContentView)?.Content as Button;
            if (buttonText != null && (command != null || innerButton != null && tap != scope.Tap))
            {
                var shownText = innerButton?.Text ?? buttonText;
                var press = tap != scope.Tap ? tap : () => command.Execute(parameter);
                Add(targets, text, depth, "button", id, shownText, new Target { Element = element, Tap = press, Blocked = blockedByCommand, List = list, Item = listItem });
                return;
            }

            if (element.GetType().GetProperty("Hint")?.GetValue(element) is string hint && hint.Length > 0)
                text.Append(' ', depth * 2).AppendLine(hint + ":");
            if (tap != null && tap != scope.Tap && !string.IsNullOrEmpty(ownId))
                Add(targets, text, depth, "tap", ownId, string.Empty, Of(tap));
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, text, targets, inner, depth);
        }

        private static void WalkItems(IEnumerable source, DataTemplate template, Element owner, Action<object> select, StringBuilder text, List<Target> targets, Scope scope, int depth)
        {
            if (source == null)
                return;
            foreach (var item in source)
            {
                var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template)?.CreateContent();
                var itemView = content is ViewCell cell ? cell.View : content as View;
                if (itemView == null)
                {
                    Add(targets, text, depth, "item", scope.AutomationId, (content as TextCell)?.Text ?? item?.ToString(),
                        new Target { Element = owner, Tap = () => select(item) });
                    continue;
                }

                itemView.BindingContext = item;
                itemView.Parent = owner;
                text.Append(' ', depth * 2).AppendLine("- item");
                Walk(itemView, text, targets, new Scope { Tap = () => select(item), AutomationId = scope.AutomationId }, depth + 1);
            }
        }

        private static string Number(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// Input as on a phone: the view gets the focus, takes the value and loses the focus again.
        /// </summary>
        private static void Enter(VisualElement view, Action set)
        {
            Focus(view);
            set();
            Unfocus(view);
        }

        private static VisualElement _focused;

        /// <summary>
        /// Focuses a view as its renderer would (IsFocused set from the renderer raises Focused); the view focused
        /// before loses the focus. The view's own Focus() and Unfocus() requests are answered the same way.
        /// </summary>
        private static void Focus(VisualElement view)
        {
            view.FocusChangeRequested -= OnFocusChangeRequested;
            view.FocusChangeRequested += OnFocusChangeRequested;
            if (_focused != null && _focused != view)
                Unfocus(_focused);
            _focused = view;
            if (!view.IsFocused)
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        private static void Unfocus(VisualElement view)
        {
            if (_focused == view)
                _focused = null;
            if (view.IsFocused)
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        private static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            if (args.Focus)
                Focus((VisualElement)sender);
            else
                Unfocus((VisualElement)sender);
            args.Result = true;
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
