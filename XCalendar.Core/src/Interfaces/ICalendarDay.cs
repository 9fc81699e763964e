// The app's modified XCalendar.Core: what Calendar<T> sets on each day.
using System.ComponentModel;

// Oblivious on purpose: CalendarDay declares these strings as string and EventDay as string?, both
// implement this interface without nullability warnings.
#nullable disable

namespace XCalendar.Core.Interfaces
{
    /// <summary>
    /// One day cell of a Calendar&lt;T&gt;. The calendar sets every member in UpdateDay.
    /// </summary>
    public interface ICalendarDay : INotifyPropertyChanged
    {
        DateTime DateTime { get; set; }
        bool IsSelected { get; set; }
        bool IsCurrentMonth { get; set; }
        bool IsToday { get; set; }
        bool IsInvalid { get; set; }

        // Day state from Calendar.DayStates
        bool IsBooked { get; set; }
        bool IsHoliday { get; set; }
        bool IsVacation { get; set; }
        bool IsClosed { get; set; }
        bool NoCatering { get; set; }
        bool IsOfferable { get; set; }
        bool IsOrderable { get; set; }
        bool IsCancelable { get; set; }
        bool NoOffer { get; set; }
        bool Displayinweekview { get; set; }
        int WeekOfYear { get; set; }
        string Closinggroup { get; set; }
        string Closingdetail { get; set; }
        string DisplayOrder { get; set; }
        string DisplayCancel { get; set; }

        // Order page of the day and the calendar-wide display values
        string Xurl { get; set; }
        double Fontsize { get; set; }
        double DayHeightrequest { get; set; }
    }
}
