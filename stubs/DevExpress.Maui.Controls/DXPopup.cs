// Stands in for DXPopup of DevExpress.Maui.Controls (DevExpress .NET MAUI controls, not served
// here): a popup whose content is visible only while IsOpen.
namespace DevExpress.Maui.Controls;

public class DXPopup : ContentView
{
    public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false, BindingMode.TwoWay,
        propertyChanged: (bindable, _, newValue) => ((DXPopup)bindable).IsVisible = (bool)newValue);
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXPopup));

    public DXPopup()
    {
        IsVisible = false;
    }

    public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
}
