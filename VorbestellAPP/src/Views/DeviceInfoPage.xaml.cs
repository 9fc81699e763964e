using Microsoft.Maui.Controls.Xaml;
using VorbestellAPP.Helpers;



namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeviceInfoPage : ContentPage
{
	public DeviceInfoPage()
	{
		// The named TextCells only exist after InitializeComponent, so every Detail assignment
		// below must follow it. Each reads the platform's device info once at construction and is
		// not refreshed later.
		InitializeComponent();

		// Gerätetyp
		devicetype.Detail = Microsoft.Maui.Devices.DeviceInfo.DeviceType.ToString();

        // Ist es ein Mobile TEIl
        idiom.Detail = Microsoft.Maui.Devices.DeviceInfo.Idiom.ToString();

        // Hersteller des Gerätes 
        manufacturer.Detail = Microsoft.Maui.Devices.DeviceInfo.Manufacturer.ToString();

        // Welches Modell
        modell.Detail = Microsoft.Maui.Devices.DeviceInfo.Model.ToString();

        // Name des Gerätes
        name.Detail = Microsoft.Maui.Devices.DeviceInfo.Name.ToString();

        // Welches OS verwendet wird (Android)
        platform.Detail = Microsoft.Maui.Devices.DeviceInfo.Platform.ToString();

        // Version
        version.Detail = Microsoft.Maui.Devices.DeviceInfo.Version.ToString();

        // String Version
        versionstring.Detail = Microsoft.Maui.Devices.DeviceInfo.VersionString.ToString();

        // IMEI Nummer
		imeinumber.Detail = DiverseHelpers.GetImei();

    }
}
