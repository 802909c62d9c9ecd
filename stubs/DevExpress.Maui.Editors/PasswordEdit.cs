// Stands in for PasswordEdit of DevExpress.Maui.Editors (DevExpress .NET MAUI controls, not served
// here): a text editor whose text is shown masked.
namespace DevExpress.Maui.Editors;

public class PasswordEdit : TextEditBase
{
}
