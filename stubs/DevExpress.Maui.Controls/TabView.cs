// Stands in for TabView of DevExpress.Maui.Controls (DevExpress .NET MAUI controls, not served
// here): tabs given as TabViewItems; only the item at SelectedItemIndex is visible.
using System.Collections.ObjectModel;

namespace DevExpress.Maui.Controls;

/// <summary>
/// No header panel is drawn, so HeaderText and the header colors and alignment are only stored, and
/// the tab changes only when SelectedItemIndex is set; DevExpress's TabView shows each item's
/// header in a panel and selects a tab when its header is tapped.
/// </summary>
[ContentProperty(nameof(Items))]
public class TabView : Grid
{
    public static readonly BindableProperty SelectedItemIndexProperty = BindableProperty.Create(nameof(SelectedItemIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
        propertyChanged: (bindable, _, _) => ((TabView)bindable).ShowSelected());
    public static readonly BindableProperty HeaderPanelBackgroundColorProperty = BindableProperty.Create(nameof(HeaderPanelBackgroundColor), typeof(Color), typeof(TabView));
    public static readonly BindableProperty HeaderPanelContentAlignmentProperty = BindableProperty.Create(nameof(HeaderPanelContentAlignment), typeof(LayoutAlignment), typeof(TabView), LayoutAlignment.Start);
    public static readonly BindableProperty ItemHeaderTextColorProperty = BindableProperty.Create(nameof(ItemHeaderTextColor), typeof(Color), typeof(TabView));
    public static readonly BindableProperty SelectedItemHeaderTextColorProperty = BindableProperty.Create(nameof(SelectedItemHeaderTextColor), typeof(Color), typeof(TabView));
    public static readonly BindableProperty SelectedItemIndicatorColorProperty = BindableProperty.Create(nameof(SelectedItemIndicatorColor), typeof(Color), typeof(TabView));

    public TabView()
    {
        Items.CollectionChanged += (_, _) =>
        {
            Children.Clear();
            foreach (var item in Items)
                Children.Add(item);
            ShowSelected();
        };
    }

    public ObservableCollection<TabViewItem> Items { get; } = [];
    public int SelectedItemIndex { get => (int)GetValue(SelectedItemIndexProperty); set => SetValue(SelectedItemIndexProperty, value); }
    public Color HeaderPanelBackgroundColor { get => (Color)GetValue(HeaderPanelBackgroundColorProperty); set => SetValue(HeaderPanelBackgroundColorProperty, value); }
    public LayoutAlignment HeaderPanelContentAlignment { get => (LayoutAlignment)GetValue(HeaderPanelContentAlignmentProperty); set => SetValue(HeaderPanelContentAlignmentProperty, value); }
    public Color ItemHeaderTextColor { get => (Color)GetValue(ItemHeaderTextColorProperty); set => SetValue(ItemHeaderTextColorProperty, value); }
    public Color SelectedItemHeaderTextColor { get => (Color)GetValue(SelectedItemHeaderTextColorProperty); set => SetValue(SelectedItemHeaderTextColorProperty, value); }
    public Color SelectedItemIndicatorColor { get => (Color)GetValue(SelectedItemIndicatorColorProperty); set => SetValue(SelectedItemIndicatorColorProperty, value); }

    void ShowSelected()
    {
        for (var i = 0; i < Items.Count; i++)
            Items[i].IsVisible = i == SelectedItemIndex;
    }
}
