// Stands in for TextEdit of DevExpress.Maui.Editors (DevExpress .NET MAUI controls, not served
// here): a single-line text editor.
namespace DevExpress.Maui.Editors;

public class TextEdit : TextEditBase
{
}
