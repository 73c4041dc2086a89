// The stand-in Android device's screen: what a renderer-less Xamarin.Forms app needs from the platform to show its
// pages (pages appear and disappear, list rows appear, web views load their page), and the screen drawn as text with
// a number for each element that commands address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Controls.LockScreen.Android;
using System.Threading.Tasks;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace PocketDoctor.StandIn
{
    public sealed partial class AndroidDevice
    {
        // Rows a list shows before the user scrolls.
        const int RowsOnScreen = 10;

        readonly List<object> targets = new List<object>();
        readonly List<ToolbarItem> toolbar = new List<ToolbarItem>();
        readonly List<ListView> shownLists = new List<ListView>();
        readonly List<WebView> shownWebViews = new List<WebView>();
        readonly List<Page> appeared = new List<Page>();
        readonly HashSet<NavigationPage> navigationPages = new HashSet<NavigationPage>();
        readonly ConditionalWeakTable<ListView, HashSet<object>> shownItems = new ConditionalWeakTable<ListView, HashSet<object>>();
        readonly ConditionalWeakTable<WebView, WebPage> webPages = new ConditionalWeakTable<WebView, WebPage>();
        HttpClient web;

        class Row { public ListView List; public int Group; public int Index; public Cell Cell; public Cell Header; }
        class WebPage { public WebViewSource Source; public string Address; public string Text; }

        // The page on top: the last modal page, else the main page.
        static Page TopRoot()
        {
            var app = Application.Current;
            if (app == null)
                return null;
            var modals = app.NavigationProxy.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
        }

        // The pages a renderer would have on screen: containers, their current pages, a flyout's menu and detail.
        static IEnumerable<Page> PageChain(Page page)
        {
            if (page == null)
                return Enumerable.Empty<Page>();
            var inner = page is FlyoutPage flyout ? PageChain(flyout.Flyout).Concat(PageChain(flyout.Detail))
                : page is IPageContainer<Page> container ? PageChain(Current(container))
                : Enumerable.Empty<Page>();
            return new[] { page }.Concat(inner);
        }

        // A navigation page shows the top of its stack, as Android's renderer does: a push queued before the page had
        // its navigation lands on the stack without becoming CurrentPage.
        static Page Current(IPageContainer<Page> container)
        {
            return container is NavigationPage nav ? nav.Navigation.NavigationStack.LastOrDefault() : container.CurrentPage;
        }

        // The pages the user sees: like PageChain, but a flyout shows its menu only while presented.
        static List<Page> ShownChain(Page page)
        {
            var chain = new List<Page>();
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail)
                    : page is IPageContainer<Page> container ? Current(container)
                    : null;
            }
            return chain;
        }

        // One layout pass: pages appear or disappear; then list rows appear and web views load. True when it did something.
        bool Layout()
        {
            var visible = PageChain(TopRoot()).ToList();
            bool changed = false;
            // As Android's navigation page renderer: a page leaves the stack when its pop has run, a loop turn later.
            foreach (var nav in visible.OfType<NavigationPage>().Where(navigationPages.Add))
                ((INavigationPageController)nav).PopRequested += (s, e) => e.Task = PopLater();
            foreach (var page in appeared.Where(p => !visible.Contains(p)).Reverse().ToList())
            {
                appeared.Remove(page);
                page.SendDisappearing();
                changed = true;
            }
            foreach (var page in visible.Where(p => !appeared.Contains(p)).ToList())
            {
                appeared.Add(page);
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                changed = true;
            }
            if (changed)
                return true;
            Render();
            foreach (var list in shownLists.ToList())
                changed |= ShowRows(list, RowsOnScreen);
            foreach (var webView in shownWebViews.ToList())
                changed |= Load(webView);
            return changed;
        }

        static async Task<bool> PopLater()
        {
            await Task.Yield();
            return true;
        }

        /// <summary>
        /// This stub raises ItemAppearing only for the first ten rows of each shown list, whatever
        /// the screen size, and only once per item for as long as the list lives, because
        /// shownItems remembers every item already sent. Rows whose BindingContext is null are
        /// skipped, and ItemDisappearing is never raised. Android's ListView raises ItemAppearing
        /// again each time a row scrolls back into view, and ItemDisappearing as rows leave it.
        /// </summary>
        bool ShowRows(ListView list, int count)
        {
            var shown = shownItems.GetOrCreateValue(list);
            bool changed = false;
            foreach (var row in Rows(list).Take(count).ToList())
            {
                var item = row.Cell.BindingContext;
                if (item == null || !shown.Add(item))
                    continue;
                list.SendCellAppearing(row.Cell);
                changed = true;
            }
            return changed;
        }

        bool Load(WebView webView)
        {
            var source = webView.Source;
            var address = source is UrlWebViewSource url ? url.Url : (source as HtmlWebViewSource)?.BaseUrl;
            if (webPages.TryGetValue(webView, out var page) && page.Source == source && page.Address == address)
                return false;
            page = new WebPage { Source = source, Address = address };
            webPages.AddOrUpdate(webView, page);
            if (source == null)
                return true;
            var controller = (IWebViewController)webView;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, address);
            controller.SendNavigating(navigating);
            if (navigating.Cancel)
                return true;
            var result = WebNavigationResult.Success;
            try
            {
                if (web == null)
                    web = new HttpClient();
                // A URL source is fetched here with HttpClient, and the call blocks the loop until
                // the whole page has arrived. Only the page's plain text is kept, after its
                // scripts have run. Android's WebView loads the page asynchronously and draws the
                // HTML with its styles and images. If the fetch throws, Navigated is sent with
                // Failure, and the error message becomes the page text.
                page.Text = PlainText(RunScripts(source is HtmlWebViewSource html ? html.Html : web.GetStringAsync(address).GetAwaiter().GetResult(), address));
            }
            catch (Exception e)
            {
                page.Text = "(page not loaded: " + e.Message + ")";
                result = WebNavigationResult.Failure;
            }
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, address, result));
            return true;
        }

        // As Android's web view, runs the page's inline scripts with the page's address as location (Jint); a
        // location.replace loads the new address in its place.
        string RunScripts(string html, string address)
        {
            // Android's WebView runs every script of a page against a full DOM; this stub does
            // much less. It runs only tags written exactly as <script>, with no attributes, so src
            // or type scripts are skipped. Scripts see only a location object with hash, search,
            // pathname and replace, so a script that touches anything else throws and is ignored.
            // Pages whose address is not an absolute http or https URL run no script. After five
            // replace hops the last page fetched is returned without its own scripts being run.
            for (int hops = 0; hops < 5 && Uri.TryCreate(address, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http"); hops++)
            {
                string next = null;
                var engine = new Jint.Engine().SetValue("location", new { hash = uri.Fragment, search = uri.Query, pathname = uri.AbsolutePath,
                    replace = new Action<string>(target => next = new Uri(uri, target).AbsoluteUri) });
                foreach (Match script in Regex.Matches(html, @"<script>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    try { engine.Execute(script.Groups[1].Value); } catch (Exception) { }   // a failing script leaves the page as it is
                }
                if (next == null)
                    break;
                html = web.GetStringAsync(address = next).GetAwaiter().GetResult();
            }
            return html;
        }

        static string PlainText(string html)
        {
            html = Regex.Replace(html ?? "", @"<(script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/div|/tr|/li|/h\d|/table|/title)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(/td|/th)\b[^>]*>", " ", RegexOptions.IgnoreCase);
            html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            return string.Join("\n", html.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l != ""));
        }

        static IEnumerable<Row> Rows(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++)
                    yield return new Row { List = list, Group = -1, Index = i, Cell = items[i] };
                yield break;
            }
            for (int g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                for (int i = 0; i < group.Count; i++)
                    yield return new Row { List = list, Group = g, Index = i, Cell = group[i], Header = group.HeaderContent };
            }
        }

        object Target(int n)
        {
            if (n < 1 || n > targets.Count)
                throw new ArgumentException("no element " + n + " on the screen");
            return targets[n - 1];
        }

        static bool HasTaps(View view) { return view.GestureRecognizers.OfType<TapGestureRecognizer>().Any(); }

        void TapTarget(object target)
        {
            switch (target)
            {
                case Row row:
                    if (row.Cell is ViewCell viewCell && viewCell.View != null && HasTaps(viewCell.View))
                        TapTarget(viewCell.View);
                    else if (row.Group < 0)
                        row.List.NotifyRowTapped(row.Index, row.Cell);
                    else
                        row.List.NotifyRowTapped(row.Group, row.Index, row.Cell);
                    return;
                case Page tab:
                    ((TabbedPage)tab.Parent).CurrentPage = tab;
                    return;
                case Button button:
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
            }
            // Anything else: the nearest view with a tap gesture takes the tap, else the list row it is in.
            for (var element = target as Element; element != null && !(element is Page); element = element.Parent)
            {
                if (element is View view && HasTaps(view))
                {
                    if (view.IsEnabled)
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1).ToList())
                            tap.SendTapped(view);
                    return;
                }
                if (element is Cell cell && cell.Parent is ListView list)
                {
                    TapTarget(Rows(list).First(r => r.Cell == cell));
                    return;
                }
            }
        }

        // Draws the screen as text and numbers its elements (targets) and toolbar items.
        string Render()
        {
            targets.Clear();
            toolbar.Clear();
            shownLists.Clear();
            shownWebViews.Clear();
            var text = new StringBuilder();
            var root = TopRoot();
            if (life == Life.Finished)
                text.AppendLine("(the app is closed)");
            else if (!asleep && Locker.Current != null)
            {
                text.AppendLine("-- lock: " + Locker.Current.Prompt + " --");
                text.AppendLine(Locker.Current.Mode == LockScreenMode.SetPasscode ? "(passcode N, twice, sets it; back leaves it)" : "(passcode N unlocks)");
            }
            else if (life == Life.Stopped)
                text.AppendLine("(the app is in the background)");
            else if (root != null)
            {
                var chain = ShownChain(root);
                var top = chain.Last();
                text.AppendLine("== " + top.Title + " (" + top.GetType().Name + ") ==");
                toolbar.AddRange(chain.SelectMany(p => p.ToolbarItems));
                if (toolbar.Count > 0)
                    text.AppendLine("toolbar: " + string.Join("  ", toolbar.Select((t, i) => "[T" + (i + 1) + "] " + t.Text)));
                foreach (var tabs in chain.OfType<TabbedPage>())
                    foreach (var tab in tabs.Children)
                        Line(text, 0, tab, "tab " + tab.Title + (tab == tabs.CurrentPage ? " *" : ""));
                foreach (var child in top.LogicalChildren)
                    Walk(child, 0, text);
            }
            if (userDialogs?.GetProperty("Showing")?.GetValue(null) is Array loading)
                foreach (dynamic d in loading)
                    text.AppendLine("(loading: " + d.Title + (d.IsDeterministic ? " " + d.PercentComplete + "%" : "") + ")");
            text.Append(InputsShown());
            foreach (var dialog in dialogs)
            {
                text.AppendLine("-- dialog: " + dialog.Title + " --");
                if (!string.IsNullOrEmpty(dialog.Message))
                    text.AppendLine(dialog.Message);
                text.AppendLine(dialog.Buttons.Count == 0 ? "(back closes it)" : "answer: " + string.Join("  ", dialog.Buttons.Select((b, i) => "[" + i + "] " + b)));
            }
            lock (events)
                foreach (var e in events)
                    text.AppendLine(e);
            return text.ToString();
        }

        void Line(StringBuilder text, int depth, object target, string description)
        {
            targets.Add(target);
            text.Append(' ', depth * 2).Append('[').Append(targets.Count).Append("] ").AppendLine(description);
        }

        void Walk(Element element, int depth, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible || element is BoxView)
                return;
            switch (element)
            {
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Line(text, depth, indicator, "(loading)");
                    return;
                case ListView list:
                    DrawList(list, depth, text);
                    return;
                case WebView webView:
                    shownWebViews.Add(webView);
                    webPages.TryGetValue(webView, out var page);
                    Line(text, depth, webView, "web " + (page?.Source is HtmlWebViewSource ? "(html)" : page?.Address));
                    foreach (var line in (page?.Text ?? "").Split('\n').Where(l => l != ""))
                        text.Append(' ', depth * 2 + 4).AppendLine(line);
                    return;
                case DaldeTec.Controls.SeriesViewer chart:
                    Line(text, depth, chart, "chart (" + chart.GetType().Name + ")");
                    foreach (var series in chart.Series.OfType<DaldeTec.Controls.CategorySeries>())
                        text.Append(' ', depth * 2 + 4).AppendLine(SeriesText(series));
                    return;
            }
            var description = Describe(element);
            if (description != null)
            {
                if (description != "" || element is View v && HasTaps(v))
                    Line(text, depth, element, description);
                return;
            }
            if (element is View view && HasTaps(view))
                Line(text, depth++, view, "tap-area");
            if (!(element is Layout) && element.LogicalChildren.Count == 0)
                Line(text, depth, element, "(" + element.GetType().Name + ")");
            foreach (var child in element.LogicalChildren)
                Walk(child, depth, text);
        }

        void DrawList(ListView list, int depth, StringBuilder text)
        {
            shownLists.Add(list);
            Line(text, depth, list, "list" + (list.IsRefreshing ? " (refreshing)" : ""));
            if (list.HeaderElement != null)
                Walk(list.HeaderElement, depth + 1, text);
            Cell header = null;
            foreach (var row in Rows(list))
            {
                if (row.Header != null && row.Header != header)
                    text.Append(' ', depth * 2 + 2).AppendLine("-- " + CellText(row.Header) + " --");
                header = row.Header;
                Line(text, depth + 1, row, CellText(row.Cell));
                if (row.Cell is ViewCell viewCell && viewCell.View != null)
                    foreach (var control in Controls(viewCell.View).Where(c => c != viewCell.View))
                        Line(text, depth + 2, control, Describe(control) ?? "tap-area: " + string.Join(" | ", Texts(control)));
            }
            if (list.FooterElement != null)
                Walk(list.FooterElement, depth + 1, text);
        }

        // What a row shows: a text cell's text and detail, or the texts of a view cell's views.
        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell: return string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
                case SwitchCell switchCell: return switchCell.Text + ": " + (switchCell.On ? "on" : "off");
                case EntryCell entryCell: return entryCell.Label + ": " + entryCell.Text;
                case ViewCell viewCell: return viewCell.View == null ? "" : string.Join(" | ", Texts(viewCell.View));
                default: return "";
            }
        }

        static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<string>();
            var own = element is Label label ? LabelText(label) : element is Button button ? button.Text : element is InputView input ? input.Text : null;
            return (string.IsNullOrEmpty(own) ? Enumerable.Empty<string>() : new[] { own })
                .Concat(element.LogicalChildren.SelectMany(Texts));
        }

        // The views inside a row that take input of their own.
        static IEnumerable<View> Controls(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<View>();
            bool control = element is Button || element is ImageButton || element is InputView || element is Switch || element is CheckBox
                || element is Picker || element is SearchBar || element is View view && HasTaps(view);
            return (control ? new[] { (View)element } : Enumerable.Empty<View>()).Concat(element.LogicalChildren.SelectMany(Controls));
        }

        // A line for a view that draws itself; "" draws nothing; null for containers and unknown views.
        static string Describe(Element element)
        {
            string Hint(string s) => string.IsNullOrEmpty(s) ? "" : " \"" + s + "\"";
            switch (element)
            {
                case Button button: return "button " + (string.IsNullOrEmpty(button.Text) ? ImageName(button.ImageSource) : button.Text);
                case ImageButton imageButton: return "button " + ImageName(imageButton.Source);
                case Entry entry: return "entry" + Hint(entry.Placeholder) + ": " + (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text);
                case Editor editor: return "editor" + Hint(editor.Placeholder) + ": " + editor.Text;
                case SearchBar search: return "search" + Hint(search.Placeholder) + ": " + search.Text;
                case Picker picker:
                    var items = picker.Items.ToList();
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
                    return "picker" + Hint(picker.Title) + ": " + selected + " [" + string.Join(", ", items.Select((s, i) => i + " " + s)) + "]";
                case DatePicker date: return "date " + date.Date.ToString("yyyy-MM-dd");
                case TimePicker time: return "time " + time.Time.ToString(@"hh\:mm");
                case Switch toggle: return "switch " + (toggle.IsToggled ? "on" : "off");
                case CheckBox check: return "check " + (check.IsChecked ? "on" : "off");
                case Label label: return LabelText(label);
                case Image image: return "image " + ImageName(image.Source);
                default: return null;
            }
        }

        // A chart series as its renderer would draw it: its kind, its y axis's range (NaN: fitted to the data) and each
        // item's value, at the label of its category (the item in the same place of the x axis's items).
        static string SeriesText(DaldeTec.Controls.CategorySeries series)
        {
            object Member(object item, string path) => path == null ? item : item?.GetType().GetProperty(path)?.GetValue(item);
            var categories = series.XAxis?.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var points = (series.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                .Select((item, i) => (i < categories.Count ? Member(categories[i], series.XAxis.Label) : i) + " " + Member(item, series.ValueMemberPath));
            return series.GetType().Name + " (y " + series.YAxis?.MinimumValue + " to " + series.YAxis?.MaximumValue + "): " + string.Join(", ", points);
        }

        static string LabelText(Label label)
        {
            return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text ?? "";
        }

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case null: return "(none)";
                default: return "(" + source.GetType().Name + ")";
            }
        }
    }
}
