// Stand-in for CommunityToolkit.Maui's XAML namespace (xmlns "http://schemas.microsoft.com/dotnet/2022/maui/toolkit").
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
