// Stands in for TabViewItem of DevExpress.Maui.Controls (DevExpress .NET MAUI controls, not served
// here): one tab of a TabView, its header text and its content.
namespace DevExpress.Maui.Controls;

public class TabViewItem : ContentView
{
    public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabViewItem));

    public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
}
