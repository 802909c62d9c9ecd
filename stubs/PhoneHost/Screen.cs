// Stands in for the phone (the device and its platform): what the phone's display shows, read
// from the page tree as text, and the touches and typing a person does on it.
using System.Collections;
using System.Reflection;
using System.Text;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using LiveChartsCore.SkiaSharpView.Maui;

namespace PhoneHost;

/// <summary>
/// Draws a page as numbered lines; each number is something the person can touch, type into or
/// pick from. It reads the page tree only, as a platform does.
/// </summary>
internal sealed class Screen(string pictures)
{
    private static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!;
    private readonly Dictionary<ItemsView, (List<object> Items, List<View> Views)> _realized = new();
    private readonly List<Func<string, string>> _targets = [];
    private StringBuilder _text;
    private int _charts;

    /// <summary>
    /// The numbered things of the last drawing (index 0 is number 1): each takes what the person
    /// typed after the number and returns why it could not be done, or null.
    /// </summary>
    public IReadOnlyList<Func<string, string>> Targets => _targets;

    public string Draw(Element root)
    {
        _targets.Clear();
        _text = new StringBuilder();
        _charts = 0;
        Walk(root, 0);
        return _text.ToString();
    }

    private void Line(int depth, string text) => _text.Append(new string(' ', 2 * depth)).AppendLine(text);

    /// <summary>A disabled element takes no touch and no typing, as on a phone.</summary>
    private string Number(VisualElement element, Action<string> act)
    {
        _targets.Add(value =>
        {
            if (!element.IsEnabled)
                return "Está deshabilitado.";
            act(value);
            return null;
        });
        return $"[{_targets.Count}]";
    }

    /// <summary>A picker takes the number of one of its options.</summary>
    private string Number(VisualElement element, int options, Action<int> pick) =>
        Number(element, value =>
        {
            if (int.TryParse(value, out var option) && option >= 1 && option <= options)
                pick(option - 1);
        });

    private void Walk(Element element, int depth)
    {
        if (element is VisualElement { IsVisible: false })
            return;
        var disabled = element is VisualElement { IsEnabled: false } ? " (deshabilitado)" : "";
        switch (element)
        {
            case Label label:
                var text = label.FormattedText?.ToString() ?? label.Text;
                if (!string.IsNullOrWhiteSpace(text))
                    Line(depth, text.Trim());
                return;
            case TextEditBase edit:
                var help = edit.HasError ? edit.ErrorText : edit.HelpText;
                var shown = edit is PasswordEdit ? new string('•', edit.Text?.Length ?? 0) : edit.Text;
                Line(depth, $"{Number(edit, value => edit.Text = value)} {edit.LabelText ?? edit.PlaceholderText}: «{shown}»{(string.IsNullOrEmpty(help) ? "" : $"  ({help})")}{disabled}");
                return;
            case InputView input:
                var entryText = input is Entry { IsPassword: true } ? new string('•', input.Text?.Length ?? 0) : input.Text;
                Line(depth, $"{Number(input, value => input.Text = value)} {input.Placeholder}: «{entryText}»{disabled}");
                return;
            case ComboBoxEdit combo:
                var items = combo.ItemsSource?.Cast<object>().ToList() ?? [];
                string Shown(object item) => combo.DisplayMember is { } member ? item?.GetType().GetProperty(member)?.GetValue(item)?.ToString() : item?.ToString();
                Line(depth, $"{Number(combo, items.Count, i => combo.SelectedItem = items[i])} {combo.LabelText}: «{Shown(combo.SelectedItem)}»  elija: {string.Join(" · ", items.Select((item, i) => $"{i + 1} {Shown(item)}"))}{disabled}");
                return;
            case Picker picker:
                var options = picker.Items;
                Line(depth, $"{Number(picker, options.Count, i => picker.SelectedIndex = i)} {picker.Title}: «{picker.SelectedItem}»  elija: {string.Join(" · ", options.Select((item, i) => $"{i + 1} {item}"))}{disabled}");
                return;
            case Button button:
                // A touch here raises only Clicked, unlike a phone's Button, which also raises
                // Pressed and Released.
                Line(depth, $"{Number(button, _ => ((IButton)button).Clicked())} ({button.Text}){disabled}");
                return;
            case DXButton dxButton:
                var caption = dxButton.Content as string ?? TextIn(dxButton);
                if (string.IsNullOrEmpty(caption))
                    caption = (dxButton.Icon as FileImageSource)?.File;
                var off = dxButton.Command?.CanExecute(dxButton.CommandParameter) == false ? " (deshabilitado)" : disabled;
                Line(depth, $"{Number(dxButton, _ => Tap(dxButton))} ({caption}){off}");
                return;
            case DXPopup popup:
                Line(depth, "┌ ventana");
                Walk(popup.Content, depth + 1);
                Line(depth, "└");
                return;
            case TabView tabs:
                Line(depth, string.Join("  ", tabs.Items.Select((tab, i) => $"{Number(tabs, _ => tabs.SelectedItemIndex = i)} {(i == tabs.SelectedItemIndex ? $"«{tab.HeaderText?.Trim()}»" : tab.HeaderText?.Trim())}")));
                break;
            case CartesianChart chart:
                var path = Path.Combine(pictures, $"grafico{++_charts}.png");
                chart.SaveImage(path);
                foreach (var series in chart.Series ?? [])
                    Line(depth, $"serie {series.Name}: {string.Join(" ", ((IEnumerable)series.Values ?? Array.Empty<object>()).Cast<object>())}");
                Line(depth, $"gráfico dibujado en {path}");
                return;
            case ActivityIndicator { IsRunning: true }:
                Line(depth, "(cargando…)");
                return;
            case ItemsView list:
                DrawItems(list, depth);
                return;
        }
        if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
        {
            // Something tappable with no words on it is told by its picture.
            var picture = string.IsNullOrWhiteSpace(TextIn(view)) ? PictureIn(view) : null;
            Line(depth, $"{Number(view, _ => Tap(view))} toque{(picture == null ? ":" : $" ({picture})")}");
            depth++;
        }
        var children = ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().ToList();
        if (IsRow(element) && children.All(c => c is Label or Image or BoxView))
        {
            var row = string.Join(" ", children.OfType<Label>().Where(l => l.IsVisible).Select(l => (l.FormattedText?.ToString() ?? l.Text)?.Trim()).Where(t => !string.IsNullOrEmpty(t)));
            if (row.Length > 0)
                Line(depth, row);
            return;
        }
        foreach (var child in children)
            Walk(child, depth);
    }

    private static bool IsRow(Element element) => element is HorizontalStackLayout || element is StackLayout { Orientation: StackOrientation.Horizontal };

    /// <summary>A list shows each item through its template, as the platform realizes it.</summary>
    private void DrawItems(ItemsView list, int depth)
    {
        var items = list.ItemsSource?.Cast<object>().ToList() ?? [];
        if (!_realized.TryGetValue(list, out var realized) || !realized.Items.SequenceEqual(items))
        {
            // Every item gets its own view, rebuilt only when the item list changes. This is
            // unlike a phone's CollectionView, which creates views only for the items on screen
            // and reuses them.
            realized = (items, items.Select(item => Realize(list, item)).ToList());
            _realized[list] = realized;
        }
        if (items.Count == 0 && list.EmptyView is View empty)
        {
            empty.Parent ??= list;
            Walk(empty, depth);
        }
        else if (items.Count == 0 && list.EmptyView != null)
            Line(depth, list.EmptyView.ToString());
        var selectable = list as SelectableItemsView;
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (selectable is { SelectionMode: not SelectionMode.None })
            {
                var chosen = selectable.SelectedItem == item || selectable.SelectedItems?.Contains(item) == true ? "✓" : " ";
                Line(depth, $"{Number(selectable, _ => Select(selectable, item))} {chosen} elemento {i + 1}:");
            }
            else
                Line(depth, $"• elemento {i + 1}:");
            if (realized.Views[i] is { } itemView)
                Walk(itemView, depth + 1);
            else
                Line(depth + 1, item?.ToString() ?? "");
        }
    }

    private static View Realize(ItemsView list, object item)
    {
        var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
        if (template?.CreateContent() is not View view)
            return null;
        view.BindingContext = item;
        view.Parent = list;
        return view;
    }

    /// <summary>A touch on an item selects it (or, with several allowed, toggles it).</summary>
    private static void Select(SelectableItemsView list, object item)
    {
        if (list.SelectionMode == SelectionMode.Single)
            list.SelectedItem = item;
        else if (list.SelectedItems.Contains(item))
            list.SelectedItems.Remove(item);
        else
            list.SelectedItems.Add(item);
    }

    private static void Tap(View view)
    {
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            SendTapped.Invoke(tap, [view, null]);
    }

    private static string PictureIn(Element element) => element is Image { Source: FileImageSource file }
        ? file.File
        : ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(PictureIn).FirstOrDefault(p => p != null);

    /// <summary>The words a person reads on a view, e.g. a button drawn by its template.</summary>
    private static string TextIn(Element element) => element switch
    {
        Label label => label.FormattedText?.ToString() ?? label.Text,
        _ => string.Join(" ", ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Concat(element is DXButton { Content: Element content } ? [content] : [])
            .Select(TextIn).Where(t => !string.IsNullOrWhiteSpace(t))),
    };
}
