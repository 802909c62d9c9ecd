// Stands in for CardView of DevExpress.Maui.Editors (DevExpress .NET MAUI controls, not served
// here): a bordered container with rounded corners; taps reach its GestureRecognizers.
using Microsoft.Maui.Controls.Shapes;

namespace DevExpress.Maui.Editors;

public class CardView : Border
{
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CardView),
        propertyChanged: (bindable, _, newValue) => ((CardView)bindable).Stroke = (Color)newValue);
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(CardView),
        propertyChanged: (bindable, _, newValue) => ((CardView)bindable).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)newValue });

    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
}
