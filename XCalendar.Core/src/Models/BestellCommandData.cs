// The app's modified XCalendar.Core: the calendar's copy of VorbestellAPP.BestellCommandData (the library cannot reference the app).
namespace XCalendar.Core.Models
{
    /// <summary>
    /// An account's order data and its cart counter, handed by the calendar to every CalendarDay.
    /// </summary>
    public class BestellCommandData
    {
        public Ess_order data_ess_order;
        public string WKCounter;

        public BestellCommandData(Ess_order order, string wkCounter)
        {
            data_ess_order = order;
            WKCounter = wkCounter;
        }
    }
}
