// Stand-in for ZXing.Net.Maui's barcode types: formats, reader options, detection results.
namespace ZXing.Net.Maui;

[Flags]
public enum BarcodeFormat
{
    QrCode = 1,
}

public static class BarcodeFormats
{
    /// <summary>Every format the reader knows.</summary>
    public const BarcodeFormat All = BarcodeFormat.QrCode;
}

public enum CameraLocation
{
    Rear,
}

public class BarcodeReaderOptions
{
    /// <summary>The formats the reader looks for.</summary>
    public BarcodeFormat Formats { get; set; } = BarcodeFormats.All;

    /// <summary>Also look for codes in rotated pictures.</summary>
    public bool AutoRotate { get; set; }

    /// <summary>Report every code in a picture, not only the first.</summary>
    public bool Multiple { get; set; }
}

public sealed class BarcodeResult
{
    public BarcodeResult(string value, BarcodeFormat format)
    {
        Value = value;
        Format = format;
    }

    public string Value { get; }

    public BarcodeFormat Format { get; }
}

public sealed class BarcodeDetectionEventArgs : EventArgs
{
    public BarcodeDetectionEventArgs(BarcodeResult[] results) => Results = results;

    public BarcodeResult[] Results { get; }
}
