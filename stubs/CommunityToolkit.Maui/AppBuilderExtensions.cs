// Stands in for the app builder hook of CommunityToolkit.Maui (not served here). The app calls it
// from MauiProgram; that call is also what makes the compiled app reference this assembly, so
// the XAML compiler finds the toolkit's xmlns (it reads XmlnsDefinition only from referenced
// assemblies).
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
