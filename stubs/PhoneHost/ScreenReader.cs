// Stands in for the phone's screen (host): reads the app's visible elements as text lines.
using System.Runtime.CompilerServices;
using PhoneStandIn;
using ZXing.Net.Maui.Controls;

namespace PhoneHost;

sealed class ScreenReader
{
    /// <summary>A visible element with its x:Name and the text it shows (what `tap X` matches).</summary>
    public sealed record Spot(Element Element, string? Name, string? Text);

    readonly List<string> lines = new();
    readonly List<Spot> spots = new();
    // Item views of a CollectionView, made once per item, as the platform's item recycler would.
    readonly ConditionalWeakTable<ItemsView, List<(object Item, View View)>> realized = new();
    // A new ItemsSource gets a new adapter on the platform: every item is bound again.
    readonly ConditionalWeakTable<ItemsView, object> shownSource = new();

    /// <summary>The screen, top first: dialogs, popups (newest first), the page, then the command's output lines.</summary>
    public string Read(List<string> output)
    {
        try
        {
            Scan();
        }
        catch (Exception e)
        {
            lines.Add($"CRASH {e.GetType().FullName}: {e.Message}");
            Console.Error.WriteLine(e);
        }
        output.AddRange(PhoneState.TakeOutput());
        return string.Join("\n", lines.Concat(output));
    }

    /// <summary>The nth visible element (in screen order) that matches.</summary>
    public Element? Find(Func<Spot, bool> match, int nth)
    {
        Scan();
        return spots.Where(match).Skip(nth - 1).FirstOrDefault()?.Element;
    }

    void Scan()
    {
        lines.Clear();
        spots.Clear();
        foreach (var dialog in PhoneState.Dialogs.Reverse())
        {
            var message = OneLine(dialog.Message);
            lines.Add($"{dialog.Kind.ToUpperInvariant()} {dialog.Title}{(message.Length > 0 ? ": " + message : "")} [{string.Join("|", dialog.Buttons)}]");
        }
        foreach (var popup in Mopups.Services.MopupService.Instance.PopupStack.Reverse())
        {
            lines.Add($"== Popup {popup.GetType().Name}");
            Walk(popup);
        }
        var page = CurrentPage();
        if (page == null)
        {
            lines.Add("== (no page)");
            return;
        }
        lines.Add($"== {page.GetType().Name} {page.Title}".TrimEnd());
        Walk(page);
    }

    static Page? CurrentPage()
    {
        var window = PhoneState.Window;
        if (window == null)
            return null;
        var page = window.Navigation.ModalStack.Count > 0 ? window.Navigation.ModalStack[^1] : window.Page;
        while (true)
        {
            var inner = page switch
            {
                Shell shell => shell.CurrentPage,
                NavigationPage navigation => navigation.CurrentPage,
                FlyoutPage flyout => flyout.Detail,
                TabbedPage tabbed => tabbed.CurrentPage,
                _ => null,
            };
            if (inner == null)
                return page;
            page = inner;
        }
    }

    void Walk(Element element)
    {
        if (element is VisualElement { IsVisible: false } and not Page)
            return;
        var name = NameOf(element);
        string? text = null;
        string? line = null;
        switch (element)
        {
            case Label label:
                text = OneLine(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
                    : label.UpdateFormsText(label.Text, label.TextTransform));
                if (!string.IsNullOrEmpty(text))
                    line = Line("Label", name, text) + Background(label);
                break;
            case Button button:
                text = OneLine(button.UpdateFormsText(button.Text, button.TextTransform));
                line = Line("Button", name, string.IsNullOrEmpty(text) ? Source(button.ImageSource) : text) + Disabled(button);
                break;
            case ImageButton imageButton:
                text = Source(imageButton.Source);
                line = Line("ImageButton", name, text) + Disabled(imageButton);
                break;
            case Image image:
                text = Source(image.Source);
                line = Line("Image", name, text);
                break;
            case InputView input:
                var shown = string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})"
                    : input is Entry { IsPassword: true } ? new string('*', input.Text.Length) : OneLine(input.Text);
                line = Line(input is Editor ? "Editor" : "Entry", name, shown) + Disabled(input);
                break;
            case Switch toggle:
                line = Line("Switch", name, toggle.IsToggled ? "on" : "off");
                break;
            case CheckBox check:
                line = Line("CheckBox", name, check.IsChecked ? "on" : "off");
                break;
            case WebView web:
                line = Line("WebView", name, web.Source switch
                {
                    UrlWebViewSource url => url.Url,
                    HtmlWebViewSource => "(html)",
                    _ => null,
                });
                break;
            case BarcodeGeneratorView qr:
                line = Line("QR", name, qr.Value);
                break;
            case CameraBarcodeReaderView:
                line = Line("Camera", name, null);
                break;
            case ActivityIndicator { IsRunning: true }:
                line = Line("ActivityIndicator", name, "running");
                break;
            case RefreshView { IsRefreshing: true }:
                line = Line("RefreshView", name, "refreshing");
                break;
        }
        if (line != null)
            lines.Add(line);
        spots.Add(new Spot(element, name, text));

        switch (element)
        {
            case ItemsView items:
                WalkItems(items);
                break;
            case ListView list:
                foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                    WalkCell(cell);
                break;
            case TableView table:
                foreach (var section in table.Root)
                    foreach (var cell in section)
                        WalkCell(cell);
                break;
            case Label or Button or ImageButton or Image or InputView:
                break;
            default:
                foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().ToList())
                    Walk(child);
                break;
        }
    }

    void WalkCell(Cell cell)
    {
        switch (cell)
        {
            case TextCell textCell:
                lines.Add(Line("TextCell", NameOf(cell), $"{textCell.Text} {textCell.Detail}".Trim()));
                spots.Add(new Spot(cell, NameOf(cell), textCell.Text));
                break;
            case ViewCell viewCell when viewCell.View != null:
                Walk(viewCell.View);
                break;
        }
    }

    /// <summary>A CollectionView shows header, each item through its template (or its text), footer.</summary>
    void WalkItems(ItemsView view)
    {
        if (view is StructuredItemsView { Header: View header })
            Walk(header);
        var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        if (items.Count == 0)
        {
            if (view.EmptyView is View empty)
                Walk(empty);
            else if (view.EmptyView != null)
                lines.Add(Line("Label", null, view.EmptyView.ToString()));
        }
        var old = realized.GetOrCreateValue(view);
        if (shownSource.TryGetValue(view, out var source) && !ReferenceEquals(source, view.ItemsSource))
        {
            foreach (var gone in old)
                view.RemoveLogicalChild(gone.View);
            old.Clear();
        }
        if (view.ItemsSource != null)
            shownSource.AddOrUpdate(view, view.ItemsSource);
        var now = new List<(object Item, View View)>();
        // Every item gets a view here, including items that would lie out of sight. MAUI's
        // CollectionView on a phone only makes views for items near the visible area, so in this
        // host off-screen items are listed and can be tapped.
        foreach (var item in items)
        {
            var i = old.FindIndex(o => SameItem(o.Item, item));
            View itemView;
            if (i >= 0)
            {
                itemView = old[i].View;
                old.RemoveAt(i);
            }
            else
            {
                var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                var content = template?.CreateContent();
                itemView = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item.ToString() };
                itemView.BindingContext = item;
                view.AddLogicalChild(itemView);
            }
            now.Add((item, itemView));
        }
        foreach (var gone in old)
            view.RemoveLogicalChild(gone.View);
        realized.AddOrUpdate(view, now);
        foreach (var (_, itemView) in now)
            Walk(itemView);
        if (view is StructuredItemsView { Footer: View footer })
            Walk(footer);
    }

    static bool SameItem(object a, object b) =>
        a is string || a.GetType().IsValueType ? a.Equals(b) : ReferenceEquals(a, b);

    /// <summary>The element's x:Name: MAUI's XAML (XamlC and source generator) sets StyleId to it.</summary>
    static string? NameOf(Element element) => string.IsNullOrEmpty(element.StyleId) ? null : element.StyleId;

    static string Line(string kind, string? name, string? value) =>
        $"[{kind}{(string.IsNullOrEmpty(name) ? "" : " " + name)}]{(string.IsNullOrEmpty(value) ? "" : " " + value)}";

    static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

    /// <summary>A background that stands out from the white screen, by its colour's name: " (on LightGreen)".</summary>
    static string Background(VisualElement element)
    {
        var color = element.BackgroundColor;
        if (color == null || color.Alpha == 0 || color.Equals(Colors.White))
            return "";
        var named = typeof(Colors).GetFields().FirstOrDefault(f => color.Equals(f.GetValue(null)));
        return $" (on {named?.Name ?? color.ToArgbHex()})";
    }

    static string? Source(ImageSource? source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString(),
        FontImageSource font => font.Glyph,
        StreamImageSource stream => StreamLine(stream),
        null => null,
        _ => "(image)",
    };

    /// <summary>An image from bytes (e.g. decoded base64): "(stream JPEG 424 bytes)".</summary>
    static string StreamLine(StreamImageSource source)
    {
        using Stream? stream = source.Stream?.Invoke(CancellationToken.None).GetAwaiter().GetResult();
        using var bytes = new MemoryStream();
        stream?.CopyTo(bytes);
        byte[] b = bytes.ToArray();
        string kind = b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8 ? "JPEG" : b.Length > 4 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' ? "PNG" : "data";
        return $"(stream {kind} {b.Length} bytes)";
    }

    static string OneLine(string? text) => (text ?? "").Replace("\r\n", "\n").Replace("\n", " / ").Trim();
}
