/*
 * Holds one URL string in a static field shared by the whole app; it reads as null until SetUrl is
 * first called.
 */
using Microsoft.Maui.Storage;

namespace VorbestellAPP {
  using Microsoft.Maui.Graphics;
  using Image = Microsoft.Maui.Controls.Image;

  internal static class Data
  {
    private static string url;
    public static string GetURL()
    {
      return url;
    }
    public static void SetUrl(string xurl)
    {
      url = xurl;
    }
  }
}
