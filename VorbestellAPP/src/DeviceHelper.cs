/*
 * Static checks on the running device's idiom and platform, read from MAUI DeviceInfo, plus a
 * mapping from a device-name string to one of three platform labels.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using VorbestellAPP.Services;

namespace VorbestellAPP
{
  public static class DeviceHelper
  {
    public static bool DeviceIsTablet()
    {
      return (DeviceInfo.Idiom == DeviceIdiom.Tablet) ? true : false;
    }
    public static bool DeviceIsPhone()
    {
      return (DeviceInfo.Idiom == DeviceIdiom.Phone) ? true : false;
    }
    public static bool BSIsAndroid()
    {
      return (DeviceInfo.Platform == DevicePlatform.Android) ? true : false;
    }
    public static bool BSIsIOS()
    {
      if (DeviceInfo.Platform == DevicePlatform.iOS)
      {
        return true;
      }
      return false;
    }
    public static bool BSIsUWP()
    {
      if (DeviceInfo.Platform == DevicePlatform.WinUI)
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Case-sensitive comparison: "UWP" or "Windows" gives "Windows", and "iOS" or "IOS" gives
    /// "IOS". Any other text, including "ios", falls through to "Android". A null xdev throws.
    /// </summary>
    public static string GetDeviceType(string xdev)
    {
      if (xdev.CompareTo("UWP") == 0 || xdev.CompareTo("Windows") == 0)
      {
        return "Windows";
      }
      if (xdev.CompareTo("iOS") == 0 || xdev.CompareTo("IOS") == 0)
      {
        return "IOS";
      }
      return "Android";
    }
  }

}
