// The app's modified XCalendar.Core: the app's names for the calendar settings.
namespace XCalendar.Core.Enums
{
    /// <summary>Values of Calendar.CalType.</summary>
    public enum XCalTypes
    {
        /// <summary>Grid of seven days a row (the 4-week strip on an account tile).</summary>
        DISPLAY = 0,
        /// <summary>One day a row (the order calendar page).</summary>
        DAYLY = 1
    }

    /// <summary>Casts 1:1 to SelectionAction.</summary>
    public enum SelectionActions
    {
        NONE = SelectionAction.None
    }

    /// <summary>Casts 1:1 to SelectionType.</summary>
    public enum SelectionTypes
    {
        NONE = SelectionType.None
    }

    /// <summary>Casts 1:1 to PageStartMode.</summary>
    public enum PageStartModes
    {
        NORMAL = PageStartMode.Normal
    }
}
