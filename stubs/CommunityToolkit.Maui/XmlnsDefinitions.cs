// Stands in for the XAML namespace mapping of CommunityToolkit.Maui (not served here): the pages
// reach its views through the toolkit's xmlns.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
