/*
 * Creates navigation pages styled for the current app theme, and scales a font size.
 */
using System;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace VorbestellAPP
{
  public static  class PageUtils
  {
    public static NavigationPage CreateNP(Page page)
    {
      NavigationPage np = null;
      try 
      {
        np = new NavigationPage(page);
        // Unspecified uses the light colors. If Application.Current is null, the exception is
        // logged and np is returned already built but unstyled.
        switch(Application.Current.RequestedTheme)
        {
          case AppTheme.Light:
            np.BarBackgroundColor = App.LightMenuColor;
            np.BarTextColor = App.LightMenuTextColor;
            break;
          case AppTheme.Dark:
            np.BarBackgroundColor = App.DarkMenuColor;
            np.BarTextColor = App.DarkMenuTextColor;
            break;
          case AppTheme.Unspecified:
            np.BarBackgroundColor = App.LightMenuColor;
            np.BarTextColor = App.LightMenuTextColor;
            break;
        }
      }
      catch(Exception ex)
      {
        ErrorLogger.ShowErrorLog(true, ex.Message, "CreateNP", "PageUtils");
      }
      return np;
    }
    public static NewNaviPage CreateNewNP(Page page, string iconName)
    {
      // This returns null only if the NewNaviPage constructor throws.
      NewNaviPage np = null;
      try 
      {
        np = new NewNaviPage(page, iconName);

        np.Title = "back";
        switch (Application.Current.RequestedTheme)
        {
          case AppTheme.Light:
            np.BarBackgroundColor = App.LightMenuColor;
            break;
          case AppTheme.Dark:
            np.BarBackgroundColor = App.DarkMenuColor;
            break;
          case AppTheme.Unspecified:
            np.BarBackgroundColor = App.LightMenuColor;
            break;
        }
        // Bar text is red for every theme.
        np.BarTextColor = Colors.Red;
      }
      catch (Exception ex)
      {
        ErrorLogger.ShowErrorLog(true, ex.Message, "CreateNewNP", "PageUtils");
      }
      return np;
    }
    /// <summary>
    /// Example: 16 * 1.1875 = 19. Convert.ToInt32 rounds halves to even, so 2 gives 2.375, which
    /// becomes 2. Negative input gives a positive size.
    /// </summary>
    public static int CountNameFontSize(int x)
    {
      return Convert.ToInt32(Math.Abs(x * 1.1875));
    }
  }
}
