// Stands in for DXContentPresenter of DevExpress.Maui.Core (DevExpress .NET MAUI controls, not
// served here): the caption inside a DXButton's ControlTemplate. It shows Content as its text;
// Icon is there for the template's images to bind to.
namespace DevExpress.Maui.Core;

public class DXContentPresenter : Label
{
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(DXContentPresenter),
        propertyChanged: (bindable, _, newValue) => ((DXContentPresenter)bindable).Text = newValue?.ToString());
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(DXContentPresenter));
    public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(Size), typeof(DXContentPresenter));

    public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public Size IconSize { get => (Size)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }
}
