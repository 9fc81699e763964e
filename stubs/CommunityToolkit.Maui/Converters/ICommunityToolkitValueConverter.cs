// Stand-in for CommunityToolkit.Maui's ICommunityToolkitValueConverter: a value converter that names its types and fallback values.
namespace CommunityToolkit.Maui.Converters;

public interface ICommunityToolkitValueConverter : IValueConverter
{
    /// <summary>Returned by Convert instead of throwing when Options suppress converter exceptions.</summary>
    object? DefaultConvertReturnValue { get; }

    /// <summary>Returned by ConvertBack instead of throwing when Options suppress converter exceptions.</summary>
    object? DefaultConvertBackReturnValue { get; }

    Type ToType { get; }

    Type? FromType { get; }
}
