// Stand-in for CommunityToolkit.Maui's BaseConverterOneWay: a typed one-way converter.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public abstract class BaseConverterOneWay<TFrom, TTo> : BindableObject, ICommunityToolkitValueConverter
{
    public abstract TTo DefaultConvertReturnValue { get; set; }

    public Type ToType => typeof(TTo);

    public Type? FromType => typeof(TFrom);

    object? ICommunityToolkitValueConverter.DefaultConvertReturnValue => DefaultConvertReturnValue;

    object? ICommunityToolkitValueConverter.DefaultConvertBackReturnValue => null;

    public abstract TTo ConvertFrom(TFrom value, CultureInfo? culture = null);

    /// <summary>
    /// targetType is ignored here, unlike the toolkit, whose converters also check that targetType
    /// can take TTo.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        try
        {
            if (value is not TFrom && !(value is null && default(TFrom) is null))
                throw new ArgumentException($"Value needs to be of type {typeof(TFrom)}", nameof(value));
            return ConvertFrom((TFrom)value!, culture);
        }
        catch (Exception) when (Options.ShouldSuppressExceptionsInConverters)
        {
            return DefaultConvertReturnValue;
        }
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException("One-way converter.");
}
