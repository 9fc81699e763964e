/*
 * Helpers that turn strings into layout values: a width request sized to text length, and a
 * Thickness parsed from comma-separated numbers.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System;

namespace VorbestellAPP
{
  public static class FormsHelper
  {
    /// <summary>
    /// Example: "abc" with step 8 and minwidth 40 gives max(24, 40), which returns "40".
    /// </summary>
    public static string CountWidthRequest(string s, int step, int minwidth)
    {
      return Math.Max(s.Length * step, minwidth).ToString();
    }
    public static Thickness MakeThickness(string thickness)
    {
      try
      {
        if (thickness == null)
        {
          return new Thickness(0);
        }
        string[] vals = thickness.Split(',');
        if (vals.Length < 2)
        {
          return new Thickness(Convert.ToDouble(vals[0]));
        }
        if (vals.Length < 3)
        {
          return new Thickness(Convert.ToDouble(vals[0]), Convert.ToDouble(vals[1]));
        }
        if (vals.Length < 4)
        {
          return new Thickness(Convert.ToDouble(vals[0]), Convert.ToDouble(vals[1]), Convert.ToDouble(vals[2]), Convert.ToDouble(vals[2]));
        }
        return new Thickness(Convert.ToDouble(vals[0]), Convert.ToDouble(vals[1]), Convert.ToDouble(vals[2]), Convert.ToDouble(vals[3]));
      }
      catch (Exception ex)
      {
      }
      return new Thickness(0);
    }
  }
}
