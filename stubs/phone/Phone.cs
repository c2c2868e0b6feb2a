// Phone stand-in: the text screen, its input, and the phone's dialogs. Tests drive the same object.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using TK.CustomMap;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CaldeNo.Phone
{
    public class Phone : IUserDialogs
    {
        class Dialog
        {
            public string Title, Message;
            public string[] Choices;
            public int BackChoice = -1;
            public readonly TaskCompletionSource<int> Done = new TaskCompletionSource<int>();
        }

        readonly object gate = new object();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> notes = new List<string>();
        readonly List<Page> shown = new List<Page>();
        List<(string Text, Action Tap)> taps = new List<(string, Action)>();
        List<ToolbarItem> toolbar = new List<ToolbarItem>();
        Page laidOut;
        string loading, toast, drawn = "";
        UiThread ui;

        public Phone(string folder, string platform = "Android")
        {
            Folder = folder;
            Platform = platform;
        }

        public string Folder { get; }
        public string Platform { get; }
        public bool HasQuit { get; private set; }

        /// <summary>Every device line of this run, in order.</summary>
        public List<string> DeviceLog { get; } = new List<string>();

        /// <summary>Raised with the screen's text each time it changes.</summary>
        public event Action<string> Drawn;

        public void Start()
        {
            Directory.CreateDirectory(Folder);
            Plugins.PhoneSeam.Folder = Folder;
            Plugins.PhoneSeam.AppVersion = typeof(Phone).Assembly.GetName().Version.ToString(2);
            Plugins.PhoneSeam.DeviceLine = line => { lock (gate) { DeviceLog.Add(line); notes.Add("» " + line); } Changed(); };
            Plugin.Permissions.CrossPermissions.Current.Reset();
            while (PopupNavigation.PopupStack.Count > 0) PopupNavigation.PopAsync();
            Data.SQLite.SQLiteMethods.GetConnection?.Close();
            Data.SQLite.SQLiteMethods.GetConnection = null;
            UserDialogs.Instance = this;

            // The app's HTTP replies come back on the thread pool: enough threads that none waits.
            ThreadPool.SetMinThreads(32, 32);
            ui = new UiThread(e => Note("! error: " + (e.InnerException ?? e).Message), AfterWork);
            Device.PlatformServices = new PlatformServices(ui, Platform, Plugins.PhoneSeam.DeviceLine, () => HasQuit = true);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            ui.Enqueue(() => new App());
        }

        public void Stop()
        {
            ui.Invoke(() =>
            {
                foreach (var page in shown) page.SendDisappearing();
                shown.Clear();
                return 0;
            });
            ui.Stop();
        }

        /// <summary>True when a dialog is open, or nothing is loading, queued or timed.</summary>
        public bool IsIdle
        {
            get { lock (gate) return dialogs.Count > 0 || (loading == null && ui.IsQuiet); }
        }

        /// <summary>Waits until the app has been idle for a moment.</summary>
        public void WaitIdle(int seconds = 150)
        {
            var clock = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            while (clock.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                if (!IsIdle) quietSince = clock.Elapsed;
                else if (clock.Elapsed - quietSince > TimeSpan.FromMilliseconds(250)) return;
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs the work on the UI thread and returns its result.</summary>
        public T Invoke<T>(Func<T> work) => ui.Invoke(work);

        /// <summary>The screen as it is now.</summary>
        public string Text => ui.Invoke(Render);

        /// <summary>One input line: N, tN, menu, back, net wifi|cellular|none, gps LAT LNG, gps off, quit.</summary>
        public void Command(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            int Work()
            {
                lock (gate) { notes.Clear(); toast = null; }
                switch (words[0])
                {
                    case "quit": HasQuit = true; break;
                    case "menu": if (Application.Current.MainPage is MasterDetailPage md) md.IsPresented = true; break;
                    case "back": Back(); break;
                    case "net": Plugins.PhoneSeam.Network = words.ElementAtOrDefault(1) ?? "wifi"; break;
                    case "gps" when words.Length == 3 && Number(words[1], out var lat) && Number(words[2], out var lng):
                        Plugins.PhoneSeam.Gps = new Plugin.Geolocator.Abstractions.Position(lat, lng);
                        break;
                    case "gps" when words.ElementAtOrDefault(1) == "off":
                        Plugins.PhoneSeam.Gps = null;
                        break;
                    default:
                        if (words[0].StartsWith("t") && int.TryParse(words[0].Substring(1), out var t) && t >= 1 && t <= toolbar.Count)
                            ((IMenuItemController)toolbar[t - 1]).Activate();
                        else if (int.TryParse(words[0], out var n)) TapNumber(n);
                        else Note("? " + line);
                        break;
                }
                return 0;
            }
            // Before Start, only the device's settings (net, gps) can be given.
            if (ui == null) Work();
            else ui.Invoke(Work);
        }

        static bool Number(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>Taps the thing, or picks the dialog choice, whose text is the given text, else the shortest that holds it.</summary>
        public void Tap(string text)
        {
            var number = ui.Invoke(() =>
            {
                Render();
                Dialog dialog;
                lock (gate) dialog = dialogs.LastOrDefault();
                var texts = dialog?.Choices.ToList() ?? taps.Select(x => x.Text).ToList();
                var i = texts.FindIndex(x => x == text);
                if (i < 0) i = texts.FindIndex(x => x == texts.Where(y => y.Contains(text)).OrderBy(y => y.Length).FirstOrDefault());
                return i + 1;
            });
            if (number == 0) throw new InvalidOperationException($"Nothing to tap reads \"{text}\" on:\n{Text}");
            Command(number.ToString());
        }

        void TapNumber(int n)
        {
            Dialog dialog;
            lock (gate) dialog = dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (n >= 1 && n <= dialog.Choices.Length) Close(dialog, n - 1);
                return;
            }
            if (n >= 1 && n <= taps.Count) taps[n - 1].Tap();
        }

        void Back()
        {
            Dialog dialog;
            lock (gate) dialog = dialogs.LastOrDefault();
            if (dialog != null) Close(dialog, dialog.BackChoice);
            else if (PopupNavigation.PopupStack.LastOrDefault() is Rg.Plugins.Popup.Pages.PopupPage popup)
            {
                if (!popup.SendBackButtonPressed()) PopupNavigation.PopAsync();
            }
            else if (Application.Current.MainPage is MasterDetailPage md && md.IsPresented) md.IsPresented = false;
            else if (!Application.Current.MainPage.SendBackButtonPressed()) HasQuit = true;
        }

        void Note(string line)
        {
            lock (gate) notes.Add(line);
            Changed();
        }

        void Changed()
        {
            if (ui != null && !ui.IsCurrent) ui.Enqueue(() => { });
        }

        /// <summary>After each burst of UI work: pages get Appearing and Disappearing, and the screen is drawn.</summary>
        void AfterWork()
        {
            var main = Application.Current?.MainPage;
            if (main == null) return;
            if (laidOut != main)
            {
                laidOut = main;
                main.Layout(new Rectangle(0, 0, 360, 640));
            }
            var now = new List<Page> { main, Leaf(main) }.Distinct().ToList();
            foreach (var page in shown.Except(now).ToList()) page.SendDisappearing();
            foreach (var page in now.Except(shown).ToList()) page.SendAppearing();
            shown.Clear();
            shown.AddRange(now);
            var text = Render();
            if (text == drawn) return;
            drawn = text;
            Drawn?.Invoke(text);
        }

        static Page Leaf(Page page)
        {
            while (true)
            {
                if (page is MasterDetailPage md) page = md.Detail;
                else if (page is NavigationPage nav && nav.CurrentPage != null) page = nav.CurrentPage;
                else return page;
            }
        }

        string Render()
        {
            taps = new List<(string, Action)>();
            toolbar = new List<ToolbarItem>();
            var lines = new List<string>();
            var main = Application.Current?.MainPage;
            Dialog dialog;
            lock (gate) dialog = dialogs.LastOrDefault();
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            var numbered = dialog == null && popup == null;

            lines.Add($"[{Platform} · {Plugins.PhoneSeam.Network} · {OrientationHandler.Lock}]");
            if (main != null)
            {
                var md = main as MasterDetailPage;
                var page = md != null && md.IsPresented ? md.Master : Leaf(main);
                var canOpen = md != null && !md.IsPresented && (md.Detail as NavigationPage)?.Navigation.NavigationStack.Count <= 1;
                lines.Add((canOpen ? "≡ " : "") + page.Title);
                toolbar = page.ToolbarItems.ToList();
                if (toolbar.Count > 0)
                    lines.Add(string.Join("   ", toolbar.Select((t, i) => $"t{i + 1} " + Join(t.Text, Source(t.IconImageSource)))));
                if (page is ContentPage content) Block(content.Content, lines, numbered);
            }
            foreach (var open in PopupNavigation.PopupStack)
            {
                lines.Add("┌─ popup");
                Block(open.Content, lines, dialog == null && open == popup);
                lines.Add("└─");
            }
            lock (gate)
            {
                if (loading != null) lines.Add("… " + loading);
                if (toast != null) lines.Add("» " + toast);
                if (dialog != null)
                {
                    lines.Add("┌─ " + (dialog.Title ?? "dialog"));
                    if (!string.IsNullOrEmpty(dialog.Message)) lines.Add("│ " + dialog.Message.Replace("\n", "\n│ "));
                    lines.Add("│ " + string.Join("   ", dialog.Choices.Select((c, i) => $"[{i + 1}] {c}")));
                    lines.Add("└─");
                }
                lines.AddRange(notes);
            }
            return string.Join("\n", lines);
        }

        void Block(View view, List<string> lines, bool numbered)
        {
            if (view == null || !view.IsVisible) return;
            switch (view)
            {
                case ListView list:
                    if (list.Header is View header) Block(header, lines, numbered);
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (var i = 0; i < cells.Count; i++)
                    {
                        var (cell, index) = (cells[i], i);
                        lines.Add(Numbered(numbered, () => list.NotifyRowTapped(index, cell), () => CellText(cell, numbered)));
                    }
                    return;
                case TableView table:
                    var model = ((ITableViewController)table).Model;
                    for (var s = 0; s < model.GetSectionCount(); s++)
                    {
                        lines.Add(model.GetSectionTitle(s));
                        for (var r = 0; r < model.GetRowCount(s); r++)
                        {
                            var (section, row) = (s, r);
                            lines.Add(Numbered(numbered, () => model.RowSelected(section, row), () => CellText(model.GetCell(section, row), numbered)));
                        }
                    }
                    return;
                case TKCustomMap map:
                    map.OnRendered();
                    lines.Add(MapText(map));
                    return;
            }
            var children = Children(view);
            if (Tappable(view) || IsRow(view) || children.Count == 0)
            {
                var text = Inline(view, numbered);
                if (text.Length > 0) lines.Add(text.Replace("\n", "\n    "));
            }
            else
                foreach (var child in children) Block(child, lines, numbered);
        }

        string Inline(View view, bool numbered) =>
            view == null || !view.IsVisible ? ""
            : Numbered(numbered && Tappable(view), () => Activate(view), () => Content(view, numbered) ?? "");

        string Content(View view, bool numbered)
        {
            string text;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    break;
                case Button button:
                    text = !string.IsNullOrEmpty(button.Text) ? button.Text
                        : Join(Children((View)button.Parent).Where(Overlays).Select(c => Content(c, false)).ToArray()) is var icon && icon.Length > 0 ? icon : "button";
                    break;
                case Image image:
                    text = Source(image.Source);
                    break;
                case ListView _:
                case TableView _:
                case TKCustomMap _:
                    var lines = new List<string>();
                    Block(view, lines, numbered);
                    text = string.Join(" ", lines);
                    break;
                default:
                    text = Join(Children(view).Where(c => !Overlays(c)).Select(c => Inline(c, numbered)).ToArray());
                    break;
            }
            return text;
        }

        string CellText(Cell cell, bool numbered) =>
            cell is ViewCell vc ? Inline(vc.View, numbered)
            : cell is TextCell tc ? Join(tc.Text, string.IsNullOrEmpty(tc.Detail) ? null : "— " + tc.Detail)
            : "";

        /// <summary>Gives a tappable thing the next number, before the things inside it get theirs.</summary>
        string Numbered(bool numbered, Action tap, Func<string> content)
        {
            if (!numbered) return content();
            var n = taps.Count;
            taps.Add((null, tap));
            var text = content();
            taps[n] = (text, tap);
            return $"[{n + 1}] " + text;
        }

        static void Activate(View view)
        {
            if (view is Button button) ((IButtonController)button).SendClicked();
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
        }

        static bool Tappable(View view) =>
            view.IsEnabled && !view.InputTransparent && (view is Button || view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        /// <summary>Views drawn on one line: horizontal stacks, and grids of one row that hold no list or map.</summary>
        static bool IsRow(View view) =>
            view is StackLayout stack && stack.Orientation == StackOrientation.Horizontal ||
            view is Grid grid && grid.RowDefinitions.Count <= 1 && !grid.Children.Any(c => c is ListView || c is TableView || c is TKCustomMap);

        /// <summary>An icon or text drawn over a button that has no text of its own: it shows as the button.</summary>
        static bool Overlays(View view) =>
            view.InputTransparent && view.Parent is View parent && Children(parent).Any(c => c is Button b && string.IsNullOrEmpty(b.Text));

        static List<View> Children(View view) => ((IElementController)view).LogicalChildren.OfType<View>().ToList();

        static string Source(ImageSource source) =>
            source is FileImageSource file ? $"({file.File})" : source is StreamImageSource ? "(photo)" : source != null ? "(image)" : null;

        static string Join(params string[] parts) => string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));

        static string MapText(TKCustomMap map)
        {
            var c = CultureInfo.InvariantCulture;
            var region = map.MapRegion;
            var me = map.UserPosition;
            return string.Format(c, "map: {0} at {1:0.0000},{2:0.0000} radius {3:0.#} m; pins: {4}; routes: {5}; me: {6}",
                map.MapType, region.Center.Latitude, region.Center.Longitude, region.Radius.Meters,
                string.Join(", ", map.Pins.Select(p => p.Title)), map.Routes.Count(),
                me == null ? "unknown" : string.Format(c, "{0:0.0000},{1:0.0000}", me.Value.Latitude, me.Value.Longitude));
        }

        #region Dialogs (UserDialogs.Instance)

        Task<int> Open(string title, string message, int backChoice, params string[] choices)
        {
            var dialog = new Dialog { Title = title, Message = message, Choices = choices, BackChoice = backChoice };
            lock (gate) dialogs.Add(dialog);
            Changed();
            return dialog.Done.Task;
        }

        void Close(Dialog dialog, int choice)
        {
            lock (gate) dialogs.Remove(dialog);
            // Code that awaits a dialog with no context of its own goes on at once, here on the UI
            // thread, so the phone never looks idle between an answer and what the app does with it.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try { dialog.Done.SetResult(choice); }
            finally { SynchronizationContext.SetSynchronizationContext(context); }
        }

        public void ShowLoading(string title = null)
        {
            lock (gate) loading = title ?? "";
            Changed();
        }

        public void HideLoading()
        {
            lock (gate) loading = null;
            Changed();
        }

        /// <summary>
        /// The message stays on the screen until the next input line clears it, whereas a platform
        /// toast goes away by itself after a short time.
        /// </summary>
        public void Toast(string message)
        {
            lock (gate) toast = message;
            Changed();
        }

        /// <summary>
        /// The cancel token is ignored here, so cancelling it leaves the dialog open and its task
        /// waiting, while Acr.UserDialogs dismisses the dialog on cancel.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null) =>
            Open(title, message, 0, okText ?? new AlertConfig().OkText);

        /// <summary>
        /// Only the message, title and ok text are used; the config's OnAction callback, which
        /// Acr.UserDialogs calls when the alert closes, is never called here.
        /// </summary>
        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null) =>
            AlertAsync(config.Message, config.Title, config.OkText);

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
            await Open(title, message, 1, okText ?? "Ok", cancelText ?? "Cancel") == 0;

        /// <summary>
        /// As with alerts, the config's OnAction callback is never called and the cancel token is
        /// ignored.
        /// </summary>
        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null) =>
            ConfirmAsync(config.Message, config.Title, config.OkText, config.CancelText);

        /// <summary>
        /// The cancel token is ignored here as well, so cancelling it never closes the sheet.
        /// </summary>
        public async Task<string> ActionSheetAsync(string title = null, string cancelButton = null, string destructiveButton = null, CancellationToken? cancelToken = null, params string[] otherButtons)
        {
            var choices = otherButtons.Concat(new[] { destructiveButton, cancelButton }).Where(c => c != null).ToArray();
            var choice = await Open(title, null, cancelButton != null ? choices.Length - 1 : -1, choices);
            return choice < 0 ? null : choices[choice];
        }

        #endregion
    }
}
