// Stands in for ComboBoxEdit of DevExpress.Maui.Editors (DevExpress .NET MAUI controls, not served
// here): a picker over ItemsSource, each item shown as its DisplayMember property, else as its
// ToString(). Picking sets SelectedItem; SelectedValue is the picked item itself, and setting it
// picks the equal item.
using System.Collections;

namespace DevExpress.Maui.Editors;

public class ComboBoxEdit : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxEdit));
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
        propertyChanged: (bindable, _, newValue) => ((ComboBoxEdit)bindable).SelectedValue = newValue);
    public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
        propertyChanged: (bindable, _, newValue) => ((ComboBoxEdit)bindable).PickValue(newValue));
    public static readonly BindableProperty DisplayMemberProperty = BindableProperty.Create(nameof(DisplayMember), typeof(string), typeof(ComboBoxEdit));
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(ComboBoxEdit));
    public static readonly BindableProperty StartIconProperty = BindableProperty.Create(nameof(StartIcon), typeof(ImageSource), typeof(ComboBoxEdit));
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ComboBoxEdit));

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
    public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public ImageSource StartIcon { get => (ImageSource)GetValue(StartIconProperty); set => SetValue(StartIconProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    /// <summary>
    /// A value with no equal item in ItemsSource leaves SelectedItem as it is.
    /// </summary>
    void PickValue(object value)
    {
        var item = ItemsSource?.Cast<object>().FirstOrDefault(i => Equals(i, value));
        if (item is not null || value is null)
            SelectedItem = item;
    }
}
