// The phone stand-in's screen: draws the shown page as lines of text and taps, types and goes back on it.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStandIn;

public record Row(ListView List, int Group, int Index, Cell Cell);          // a ListView row target
public record CvItem(CollectionView View, object Item);                      // a CollectionView item target

public sealed class UiHost
{
    public Application App { get; private set; }
    public readonly List<object> Alerts = new();                 // AlertArguments / ActionSheetArguments / PromptArguments, newest last
    public List<object> Targets { get; } = new();                // "#n" -> element of the last Render()
    readonly List<Element> _seen = new();                        // every element dumped (for lookup by text)
    readonly Dictionary<Element, object> _rowOf = new();         // ViewCell / CollectionView item root -> its Row / CvItem
    HashSet<Page> _shown = new();
    static readonly ConditionalWeakTable<object, View> CvViews = new();

    public UiHost(Func<Application> create)
    {
        HostPlatform.Init();
        // Alerts, action sheets and prompts are only collected here and never shown. The task each
        // one carries stays pending until Answer or Back sets its result, whereas Android shows a
        // dialog.
        MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, a) => Alerts.Add(a));
        MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, a) => Alerts.Add(a));
        MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (_, a) => Alerts.Add(a));
        App = create();
        App.DescendantAdded += (_, e) => Enable(e.Element);
        App.ModalPushing += (_, e) => Enable(e.Modal);
        Enable(App);
        App.SendStart();                                          // what LoadApplication does on Android
        Settle();
    }

    static void Enable(Element e)   // what renderers do: mark platform-enabled so DisplayAlert etc. are sent, not queued
    {
        foreach (var x in System.Linq.Enumerable.Prepend(e.Descendants(), e))
            if (x is VisualElement v && !v.IsPlatformEnabled) { v.IsPlatformEnabled = true; v.FocusChangeRequested += OnFocusRequest; }
    }
    static VisualElement _focused;
    static void OnFocusRequest(object s, VisualElement.FocusRequestArgs a) { SetFocus(a.Focus ? (VisualElement)s : null); a.Result = true; }
    static void SetFocus(VisualElement v)   // Focus()/Unfocus() and typing move IsFocused => Focused/Unfocused events
    {
        if (_focused == v) return;
        _focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        (_focused = v)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
    }

    // ---- what is on screen ----
    public Page TopPage => App.NavigationProxy.ModalStack.LastOrDefault() ?? App.MainPage;
    public Page CurrentPage => Leaf(TopPage);
    static Page Leaf(Page p) => p switch
    {
        NavigationPage n => Leaf(n.CurrentPage),
        FlyoutPage f => Leaf(f.IsPresented ? f.Flyout : f.Detail),
        TabbedPage t => Leaf(t.CurrentPage ?? t.Children.FirstOrDefault()),
        CarouselPage c => Leaf(c.CurrentPage ?? c.Children.FirstOrDefault()),
        _ => p
    };
    static IEnumerable<Page> Visible(Page p) => p switch   // pages a phone shows at once (containers + leaves)
    {
        NavigationPage n => Visible(n.CurrentPage).Prepend2(p),
        FlyoutPage f => (f.IsPresented ? Visible(f.Flyout) : Enumerable.Empty<Page>()).Concat(Visible(f.Detail)).Prepend2(p),
        TabbedPage t => Visible(t.CurrentPage).Prepend2(p),
        CarouselPage c => Visible(c.CurrentPage).Prepend2(p),
        null => Enumerable.Empty<Page>(),
        _ => new[] { p }
    };

    /// Pump the main loop until nothing is queued, sending Appearing/Disappearing as the visible pages change.
    public void Settle(int quietMs = 30)
    {
        // Appearing and Disappearing are worked out here by comparing the visible pages from one
        // round to the next, not raised by renderers as on Android. If the set keeps changing, the
        // loop still stops after 100 rounds.
        for (int i = 0; i < 100; i++)
        {
            HostPlatform.Loop.RunFor(quietMs);               // pump queued work (timers/IO continuations) for quietMs
            Enable(TopPage);
            var now = Visible(TopPage).ToHashSet();
            var gone = _shown.Where(p => !now.Contains(p)).ToList();
            var come = Visible(TopPage).Where(p => !_shown.Contains(p)).ToList();
            _shown = now;
            if (gone.Count == 0 && come.Count == 0) return;
            foreach (var p in gone) p.SendDisappearing();
            foreach (var p in come) p.SendAppearing();
        }
    }

    // ---- text dump ----
    public string Render()
    {
        Targets.Clear(); _seen.Clear(); _rowOf.Clear();
        var sb = new StringBuilder();
        var page = CurrentPage;
        var chain = new List<Page>();
        for (Element e = page; e is Page pg; e = e.Parent) chain.Add(pg);
        var nav = chain.OfType<NavigationPage>().FirstOrDefault();
        var back = nav != null && nav.Navigation.NavigationStack.Count > 1 ? "< " : "";
        sb.Append($"=== {back}{page.Title} [{page.GetType().Name}]{(page.IsBusy ? " (busy)" : "")}");
        var tbi = chain.SelectMany(p => p.ToolbarItems).ToList();
        if (tbi.Count > 0) sb.Append("  toolbar: " + string.Join(" ", tbi.Select(t => $"{T(t)}{t.Text}")));
        sb.AppendLine();
        if (page.Parent is TabbedPage tp) sb.AppendLine("  tabs: " + string.Join(" | ", tp.Children.Select(c => (c == tp.CurrentPage ? "*" : "") + T(c) + c.Title)));
        if (chain.OfType<FlyoutPage>().FirstOrDefault() is { IsPresented: false } fp) sb.AppendLine($"  {T(fp)}[menu]");
        Dump(page is ContentPage cp ? cp.Content : page, 1, sb);
        foreach (var a in Alerts) sb.AppendLine(a switch
        {
            AlertArguments x => $"  !! ALERT \"{x.Title}\": {x.Message}  {(x.Accept != null ? $"[{x.Accept}] " : "")}[{x.Cancel}]",
            ActionSheetArguments x => $"  !! SHEET \"{x.Title}\": " + string.Join(" ", new[] { x.Destruction }.Concat(x.Buttons).Append(x.Cancel).Where(b => b != null).Select(b => $"[{b}]")),
            PromptArguments x => $"  !! PROMPT \"{x.Title}\": {x.Message} (placeholder {x.Placeholder})  [{x.Accept}] [{x.Cancel}]",
            _ => ""
        });
        return sb.ToString();
    }

    string T(object o) { Targets.Add(o); return $"#{Targets.Count} "; }
    static string Q(string s) => s == null ? "null" : "\"" + s + "\"";
    static string Id(Element e) => string.IsNullOrEmpty(e.AutomationId) ? "" : $" ({e.AutomationId})";

    void Dump(Element e, int depth, StringBuilder sb)
    {
        if (e == null || e is VisualElement { IsVisible: false }) return;
        _seen.Add(e);
        var pad = new string(' ', depth * 2);
        var off = e is VisualElement { IsEnabled: false } ? " (disabled)" : "";
        var tap = e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        string line = e switch
        {
            Label l => $"{(tap ? T(l) : "")}Label{Id(l)} {Q(l.FormattedText?.ToString() ?? l.Text)}",
            Entry x => $"{T(x)}Entry{Id(x)} = {Q(x.IsPassword && x.Text != null ? new string('*', x.Text.Length) : x.Text)} ph={Q(x.Placeholder)}",
            Editor x => $"{T(x)}Editor{Id(x)} = {Q(x.Text)}",
            SearchBar x => $"{T(x)}SearchBar{Id(x)} = {Q(x.Text)}",
            Button x => $"{T(x)}Button{Id(x)} [{x.Text}]",
            ImageButton x => $"{T(x)}ImageButton{Id(x)} {x.Source}",
            Switch x => $"{T(x)}Switch{Id(x)} {(x.IsToggled ? "ON" : "off")}",
            CheckBox x => $"{T(x)}CheckBox{Id(x)} {(x.IsChecked ? "[x]" : "[ ]")}",
            Picker x => $"{T(x)}Picker{Id(x)} {Q(x.Title)} = {Q(x.SelectedItem == null ? null : x.ItemDisplayBinding == null ? x.SelectedItem.ToString() : x.Items[x.SelectedIndex])} of [{string.Join(", ", x.Items)}]",
            DatePicker x => $"{T(x)}DatePicker{Id(x)} {x.Date:yyyy-MM-dd}",
            TimePicker x => $"{T(x)}TimePicker{Id(x)} {x.Time}",
            Slider x => $"{T(x)}Slider{Id(x)} {x.Value}",
            Stepper x => $"{T(x)}Stepper{Id(x)} {x.Value}",
            Image x => $"Image {x.Source}",
            ActivityIndicator x => x.IsRunning ? "ActivityIndicator (running)" : null,
            ListView x => $"ListView{Id(x)}",
            CollectionView x => $"CollectionView{Id(x)}",
            _ => tap ? $"{T(e)}{e.GetType().Name}{Id(e)} (tappable)" : null
        };
        if (line != null) { sb.Append(pad).Append(line).AppendLine(off); depth++; pad += "  "; }
        foreach (var extra in StandInViews.Lines(e)) sb.Append(pad).AppendLine(extra);
        if (e is ListView lv)
        {
            var til = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (!lv.IsGroupingEnabled) for (int i = 0; i < til.Count; i++) DumpCell(new Row(lv, 0, i, til[i]), depth, sb);
            else for (int g = 0; g < til.Count; g++)
                {
                    var grp = til.GetGroup(g); sb.Append(pad).AppendLine($"-- {(grp.HeaderContent as TextCell)?.Text ?? grp.ListProxy.ProxiedEnumerable?.ToString()}");
                    for (int i = 0; i < grp.Count; i++) DumpCell(new Row(lv, g, i, grp[i]), depth + 1, sb);
                }
            return;
        }
        if (e is CollectionView cv)
        {
            foreach (var item in (cv.ItemsSource as IEnumerable) ?? Array.Empty<object>())
            {
                var tmpl = cv.ItemTemplate is DataTemplateSelector s ? s.SelectTemplate(item, cv) : cv.ItemTemplate;
                sb.Append(pad).AppendLine($"{T(new CvItem(cv, item))}item{(Equals(cv.SelectedItem, item) ? " (selected)" : "")}{(tmpl == null ? " " + item : "")}");
                if (tmpl == null) continue;
                // Each item's view is built once and kept for as long as the item object lives, so
                // later renders reuse it. On a device the list instead creates and recycles views
                // as rows scroll.
                var view = CvViews.GetValue(item, _ => { var vw = (View)tmpl.CreateContent(); vw.BindingContext = item; vw.Parent = cv; return vw; });
                _rowOf[view] = Targets[^1];
                Dump(view, depth + 1, sb);
            }
            return;
        }
        foreach (var c in ((IElementController)e).LogicalChildren) Dump(c, depth, sb);
    }

    void DumpCell(Row r, int depth, StringBuilder sb)
    {
        var pad = new string(' ', depth * 2);
        var text = r.Cell switch
        {
            TextCell t => $"{Q(t.Text)}{(t.Detail != null ? " / " + Q(t.Detail) : "")}",
            SwitchCell s => $"{Q(s.Text)} {(s.On ? "ON" : "off")}",
            EntryCell x => $"{Q(x.Label)} = {Q(x.Text)}",
            _ => ""
        };
        var sel = Equals(r.List.SelectedItem, r.Cell.BindingContext) ? " (selected)" : "";
        var tag = T(r);
        var ctx = r.Cell.ContextActions.Count > 0 ? "  ctx: " + string.Join(" ", r.Cell.ContextActions.Select(m => $"{T(m)}{m.Text}")) : "";
        sb.Append(pad).AppendLine($"{tag}row {text}{sel}{ctx}");
        _rowOf[r.Cell] = r;
        if (r.Cell is ViewCell vc) Dump(vc.View, depth + 1, sb);
    }

    // ---- acting ----
    public object Find(string key)
    {
        if (key.StartsWith('#') && int.TryParse(key[1..], out var n)) return Targets[n - 1];
        Render();
        return Targets.FirstOrDefault(t => t is Element e && e.AutomationId == key)
            ?? Targets.FirstOrDefault(t => Text(t) == key)
            ?? _seen.FirstOrDefault(e => e.AutomationId == key || Text(e) == key)
            ?? throw new KeyNotFoundException("no target " + key);
    }
    static string Text(object t) => t switch
    {
        Button b => b.Text, Label l => l.Text, MenuItem m => m.Text, FlyoutPage => "menu", Page p => p.Title,
        Row { Cell: TextCell c } => c.Text, _ => null
    };

    public void Type(string key, string text)
    {
        switch (Find(key))
        {
            // Characters are appended without regard to MaxLength, which the Android renderer
            // enforces while the user types.
            case InputView iv: SetFocus(iv); if (!string.IsNullOrEmpty(iv.Text)) iv.Text = ""; foreach (var c in text) iv.Text += c; break;   // typed key by key: Focused + TextChanged
            case EntryCell ec: ec.Text = text; break;
            case var t: throw new InvalidOperationException($"cannot type into {t}");
        }
    }
    public void Enter(string key) { if (Find(key) is IEntryController ec) ec.SendCompleted(); else if (Find(key) is SearchBar sb) ((ISearchBarController)sb).OnSearchButtonPressed(); }

    public void Tap(string key) => Tap(Find(key), key);
    void Tap(object t, string key)
    {
        // A disabled target throws here; on a device, a tap on a disabled control does nothing.
        if (t is VisualElement { IsEnabled: false } || t is MenuItem { IsEnabled: false }) throw new InvalidOperationException($"{key} is disabled");
        switch (t)
        {
            case Button b: ((IButtonController)b).SendPressed(); ((IButtonController)b).SendReleased(); ((IButtonController)b).SendClicked(); break;
            case ImageButton ib: ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); break;
            case MenuItem mi: ((IMenuItemController)mi).Activate(); break;      // ToolbarItem, context action
            case Row r: if (r.List.IsGroupingEnabled) r.List.NotifyRowTapped(r.Group, r.Index, r.Cell); else r.List.NotifyRowTapped(r.Index, r.Cell); break;
            // This sets SelectedItem directly and never checks SelectionMode, whereas on a device
            // a tap selects nothing when the mode is None.
            case CvItem c: c.View.SelectedItem = c.Item; break;
            case Switch s: s.IsToggled = !s.IsToggled; break;
            case CheckBox c: c.IsChecked = !c.IsChecked; break;
            case Page p when p.Parent is TabbedPage tp: tp.CurrentPage = p; break;
            case FlyoutPage f: f.IsPresented = !f.IsPresented; break;
            case Element e:
                for (var x = e; x != null; x = x.Parent)
                {
                    if (x is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } gs) { foreach (var g in gs) g.SendTapped(v); return; }   // every recognizer, as a device does
                    if (_rowOf.TryGetValue(x, out var row)) { Tap(row, key); return; }   // plain view inside a list row taps the row
                }
                throw new InvalidOperationException($"{key} is not tappable");
        }
    }

    public void Pick(string key, string value)
    {
        switch (Find(key))
        {
            case Picker p: p.SelectedIndex = int.TryParse(value, out var i) ? i : p.Items.IndexOf(value); break;
            case DatePicker d: d.Date = DateTime.Parse(value); break;
            case TimePicker tp: tp.Time = TimeSpan.Parse(value); break;
            case Slider s: s.Value = double.Parse(value); break;
            case Stepper s: s.Value = double.Parse(value); break;
            case Switch s: s.IsToggled = bool.Parse(value); break;
            case var t: throw new InvalidOperationException($"cannot pick on {t}");
        }
    }

    /// Answer the newest alert: by button text, or "ok"/"cancel"; prompt: text to enter (cancel => null).
    public void Answer(string answer)
    {
        var a = Alerts.LastOrDefault() ?? throw new InvalidOperationException("no alert");
        Alerts.Remove(a);
        switch (a)
        {
            case AlertArguments x: x.SetResult(answer == x.Accept || answer == "ok" && x.Accept != null); break;
            case ActionSheetArguments x: x.SetResult(answer == "cancel" ? x.Cancel : answer); break;
            case PromptArguments x: x.SetResult(answer == "cancel" || answer == x.Cancel ? null : answer); break;
        }
    }

    /// Hardware back: like Android, goes to the top modal / MainPage's SendBackButtonPressed, else pops the modal.
    public void Back()
    {
        if (Alerts.Count > 0) { Answer("cancel"); return; }
        var top = TopPage;
        if (top is FlyoutPage { IsPresented: true } f) { f.IsPresented = false; return; }
        if (top.SendBackButtonPressed()) return;
        if (App.NavigationProxy.ModalStack.Count > 0) _ = App.NavigationProxy.PopModalAsync();
        else Console.WriteLine("[back at root: app would close]");
    }
}

static class Ext { public static IEnumerable<T> Prepend2<T>(this IEnumerable<T> s, T x) => System.Linq.Enumerable.Prepend(s, x); }
