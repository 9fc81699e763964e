using CommunityToolkit.Maui.Converters;

namespace VorbestellAPP.Converters;

public class EnumToStringConverter : ICommunityToolkitValueConverter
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
            // Only a DayOfWeek value gives a day name, in the given culture, such as "Montag" for
            // de-DE. Other values fall back to ToString().
            return value is DayOfWeek day ? culture.DateTimeFormat.GetDayName(day) : value.ToString();
        }
        catch
        {
            return value?.ToString();
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter,
        System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
