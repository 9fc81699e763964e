/*
 * Cuts a bound string down to at most the number of characters given as the converter parameter,
 * for one-way use only.
 */
using CommunityToolkit.Maui.Converters;

namespace VorbestellAPP.Converters;

public class StringCharLimitConverter : ICommunityToolkitValueConverter
{
    public object? DefaultConvertReturnValue => null;

    public object? DefaultConvertBackReturnValue => null;
    
    public Type ToType { get; } = typeof(string);

    public Type? FromType => typeof(object);

    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        try
        {
            if (value == null) return "";
            var tMessage = (string)value;
            // A null or "0" parameter gives 0 and so an empty result, and so does any failure: a
            // non-string value or a negative limit throws and lands in the catch. For example,
            // "Hallo Welt" with parameter 5 gives "Hallo".
            var tSLimit = System.Convert.ToInt32(parameter);
            if (tSLimit == 0) return "";
            return tSLimit < tMessage.Length ? tMessage.Substring(0, tSLimit) : tMessage;
        }
        catch
        {
            return "";
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter,
        System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
