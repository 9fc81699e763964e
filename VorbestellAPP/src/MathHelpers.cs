/*
 * Sums two scaled amounts into one double payment value, logging and alerting on any exception.
 */
using System;

namespace VorbestellAPP
{
  public static  class MathHelpers
  {
    public static double CountZahlbetrag(_Amount credit, _Amount bankbalance)
    {
      double d = 0;
      try
      {
        // Example: 1250/100 + 500/100 = 17.5. A zero factor yields infinity or NaN, not an
        // exception.
        d = (double)credit.value / (double)credit.factor +
          (double)bankbalance.value / (double)bankbalance.factor;
      }
      catch (Exception ex)
      {
        ErrorLogger.ShowErrorLog(true, ex.Message, "CountZahlbetrag", "MathHelpers");
      }
      return d;
    }
  }
}
