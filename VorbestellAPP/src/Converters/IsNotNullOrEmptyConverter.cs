using System.Collections;
using System.Globalization;
using CommunityToolkit.Maui.Converters;

namespace VorbestellAPP.Converters;

public class IsNotNullOrEmptyConverter : BaseConverterOneWay<object?, bool>
{
    private bool _defaultConvertReturnValue;

    /// <summary>
    /// Override the converter to return a specific value, otherwise a ConverterFailedException is thrown.
    /// </summary>
    public override bool DefaultConvertReturnValue
    {
        get => _defaultConvertReturnValue;
        set
        {
            if (_defaultConvertReturnValue == value)
            {
                return;
            }

            _defaultConvertReturnValue = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Converter <see cref="object"/> to the corresponding <see cref="bool"/> value.
    /// </summary>
    /// <param name="value">The <see cref="object"/> to be converted.</param>
    /// <param name="culture"><see cref="CultureInfo"/>.</param>
    /// <returns>A <see cref="bool"/> that represents if the value is not null and not an empty collection.</returns>
    public override bool ConvertFrom(object? value, CultureInfo? culture = null) => IsNotNullOrEmpty(value);
    
    /// <summary>
    /// null gives false, and a non-empty enumerable gives true. Strings are enumerable, so "" gives
    /// false. Any other non-null value gives true.
    /// </summary>
    internal static bool IsNotNullOrEmpty(object? value)
    {
        return value switch
        {
            null => false,
            IEnumerable enumerable => enumerable.Cast<object?>().Any(),
            _ => true,
        };
    }
}
