// Stands in for MultilineEdit of DevExpress.Maui.Editors (DevExpress .NET MAUI controls, not
// served here): a text editor that takes several lines.
namespace DevExpress.Maui.Editors;

public class MultilineEdit : TextEditBase
{
}
