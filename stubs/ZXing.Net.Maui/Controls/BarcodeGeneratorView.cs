// Stand-in for ZXing.Net.Maui's BarcodeGeneratorView: shows Value as a barcode, encoded by ZXing.Net.
using ZXing.Common;

namespace ZXing.Net.Maui.Controls;

public class BarcodeGeneratorView : View
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(string), typeof(BarcodeGeneratorView),
            propertyChanged: (b, _, _) => ((BarcodeGeneratorView)b).Encode());

    public static readonly BindableProperty FormatProperty =
        BindableProperty.Create(nameof(Format), typeof(BarcodeFormat), typeof(BarcodeGeneratorView), BarcodeFormat.QrCode,
            propertyChanged: (b, _, _) => ((BarcodeGeneratorView)b).Encode());

    public string? Value
    {
        get => (string?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public BarcodeFormat Format
    {
        get => (BarcodeFormat)GetValue(FormatProperty);
        set => SetValue(FormatProperty, value);
    }

    /// <summary>The encoded code, one cell per module (quiet zone included); null while Value is empty.</summary>
    public BitMatrix? Matrix { get; private set; }

    /// <summary>
    /// Encodes on each Value or Format change into Matrix, which the ZXing.Net.Maui view lacks;
    /// that view draws the code through its platform handler instead.
    /// </summary>
    void Encode()
    {
        Matrix = string.IsNullOrEmpty(Value)
            ? null
            : new BarcodeWriterGeneric
            {
                Format = ToZXingFormat(Format),
                Options = new EncodingOptions { Width = 0, Height = 0 }, // 0: one cell per module
            }.Encode(Value);
        OnPropertyChanged(nameof(Matrix));
    }

    static global::ZXing.BarcodeFormat ToZXingFormat(BarcodeFormat format) => format switch
    {
        BarcodeFormat.QrCode => global::ZXing.BarcodeFormat.QR_CODE,
        _ => throw new NotSupportedException($"Barcode format {format}"),
    };
}
