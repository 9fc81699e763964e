// The app's modified XCalendar.Core: calendar settings.
namespace XCalendar.Core.Enums
{
    /// <summary>What ChangeDateSelection does with the tapped date.</summary>
    public enum SelectionAction
    {
        None = 0,
        /// <summary>The tapped date becomes the only selected date.</summary>
        SelectSingle = 1
    }

    /// <summary>What a selection selects.</summary>
    public enum SelectionType
    {
        None = 0,
        Day = 1
    }

    /// <summary>
    /// First day of each calendar row. The weekday values equal System.DayOfWeek; Normal starts the
    /// week on Monday, like the order calendar the server sends (Monday plus 27 days).
    /// </summary>
    public enum PageStartMode
    {
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Normal = 7
    }
}
