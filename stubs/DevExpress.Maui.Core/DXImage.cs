// Stands in for DXImage of DevExpress.Maui.Core (DevExpress .NET MAUI controls, not served here):
// an image whose glyph is tinted with GlyphColor.
namespace DevExpress.Maui.Core;

public class DXImage : Image
{
    public static readonly BindableProperty GlyphColorProperty = BindableProperty.Create(nameof(GlyphColor), typeof(Color), typeof(DXImage));

    public Color GlyphColor { get => (Color)GetValue(GlyphColorProperty); set => SetValue(GlyphColorProperty, value); }
}
