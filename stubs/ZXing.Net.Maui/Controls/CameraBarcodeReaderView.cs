// Stand-in for ZXing.Net.Maui's CameraBarcodeReaderView: the camera preview that reports the codes it sees.
namespace ZXing.Net.Maui.Controls;

public class CameraBarcodeReaderView : View
{
    public static readonly BindableProperty OptionsProperty =
        BindableProperty.Create(nameof(Options), typeof(BarcodeReaderOptions), typeof(CameraBarcodeReaderView),
            defaultValueCreator: _ => new BarcodeReaderOptions());

    public static readonly BindableProperty CameraLocationProperty =
        BindableProperty.Create(nameof(CameraLocation), typeof(CameraLocation), typeof(CameraBarcodeReaderView), CameraLocation.Rear);

    public static readonly BindableProperty IsTorchOnProperty =
        BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(CameraBarcodeReaderView), false);

    public static readonly BindableProperty IsDetectingProperty =
        BindableProperty.Create(nameof(IsDetecting), typeof(bool), typeof(CameraBarcodeReaderView), true);

    public BarcodeReaderOptions Options
    {
        get => (BarcodeReaderOptions)GetValue(OptionsProperty);
        set => SetValue(OptionsProperty, value);
    }

    public CameraLocation CameraLocation
    {
        get => (CameraLocation)GetValue(CameraLocationProperty);
        set => SetValue(CameraLocationProperty, value);
    }

    public bool IsTorchOn
    {
        get => (bool)GetValue(IsTorchOnProperty);
        set => SetValue(IsTorchOnProperty, value);
    }

    public bool IsDetecting
    {
        get => (bool)GetValue(IsDetectingProperty);
        set => SetValue(IsDetectingProperty, value);
    }

    public event EventHandler<BarcodeDetectionEventArgs>? BarcodesDetected;

    /// <summary>The camera sees a QR code with this value.</summary>
    public void SeeBarcode(string value)
    {
        // Only IsDetecting and the QR flag of Options gate a report; CameraLocation, IsTorchOn,
        // AutoRotate and Multiple are kept but change nothing here, unlike on the library's
        // camera.
        if (!IsDetecting || (Options.Formats & BarcodeFormat.QrCode) == 0)
            return;
        BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs(new[] { new BarcodeResult(value, BarcodeFormat.QrCode) }));
    }
}
