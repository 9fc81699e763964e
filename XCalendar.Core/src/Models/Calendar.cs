// The app's modified XCalendar.Core: one calendar page of days with the order calendar's day states.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using XCalendar.Core.Enums;
using XCalendar.Core.Extensions;
using XCalendar.Core.Interfaces;

namespace XCalendar.Core.Models
{
    /// <summary>
    /// The days of one calendar page. With AutoRows the page is the navigated month in whole
    /// weeks; otherwise it is Rows rows starting with the week of NavigatedDate, so a 4-week page
    /// opened today covers the server's order calendar (Monday of this week plus 27 days).
    /// CalType DISPLAY puts seven days in a row, DAYLY one. Each day gets its state from DayStates.
    /// Changing a setting rebuilds the days once they exist; before the first UpdateDays nothing
    /// is built.
    /// </summary>
    public class Calendar<T> : INotifyPropertyChanged where T : ICalendarDay, new()
    {
        private DateTime? _selectedDate;
        private Dictionary<DateTime, DayState> _states = new Dictionary<DateTime, DayState>();

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Raised at the end of every UpdateDays.</summary>
        public event EventHandler? DaysUpdated;

        public ObservableCollection<T> Days { get; } = new ObservableCollection<T>();

        /// <summary>The seven weekdays in the order of a row, starting with the week start.</summary>
        public ObservableRangeCollection<DayOfWeek> DayNamesOrder { get; } = new ObservableRangeCollection<DayOfWeek>();

        private DateTime _navigatedDate = DateTime.Today;
        public DateTime NavigatedDate { get => _navigatedDate; set => SetLayout(ref _navigatedDate, value); }

        private int _rows = 6;
        public int Rows { get => _rows; set => SetLayout(ref _rows, value); }

        private bool _autoRows = true;
        /// <summary>Show the whole navigated month instead of Rows rows.</summary>
        public bool AutoRows { get => _autoRows; set => SetLayout(ref _autoRows, value); }

        private bool _autoRowsIsConsistent = true;
        /// <summary>With AutoRows, always six weeks, so every month has the same height.</summary>
        public bool AutoRowsIsConsistent { get => _autoRowsIsConsistent; set => SetLayout(ref _autoRowsIsConsistent, value); }

        private PageStartMode _pageStartMode = PageStartMode.Normal;
        public PageStartMode PageStartMode { get => _pageStartMode; set => SetLayout(ref _pageStartMode, value); }

        private int _calType = (int)XCalTypes.DISPLAY;
        /// <summary>An XCalTypes value.</summary>
        public int CalType { get => _calType; set => SetLayout(ref _calType, value); }

        private int _forwardsNavigationAmount = 1;
        public int ForwardsNavigationAmount { get => _forwardsNavigationAmount; set => Set(ref _forwardsNavigationAmount, value); }

        private int _backwardsNavigationAmount = -1;
        public int BackwardsNavigationAmount { get => _backwardsNavigationAmount; set => Set(ref _backwardsNavigationAmount, value); }

        private SelectionAction _selectionAction;
        public SelectionAction SelectionAction { get => _selectionAction; set => Set(ref _selectionAction, value); }

        private SelectionType _selectionType;
        public SelectionType SelectionType { get => _selectionType; set => Set(ref _selectionType, value); }

        private string? _dayStates;
        /// <summary>
        /// The day-state text of the order calendar (see DayState.Parse); dates it does not list
        /// have no offer and are invalid.
        /// </summary>
        public string? DayStates
        {
            get => _dayStates;
            set
            {
                _states = DayState.Parse(value);
                SetLayout(ref _dayStates, value);
            }
        }

        private string? _xUrl;
        /// <summary>
        /// Order page with session, "{url}?{token}&amp;target=ORDER"; a day's Xurl is this plus
        /// "&amp;day=yyyy-MM-dd". Empty: the page is built from ZBestellCommandPar's Url and Token.
        /// </summary>
        public string? XUrl { get => _xUrl; set => SetLayout(ref _xUrl, value); }

        private double _generalFontsize;
        /// <summary>Fontsize of every day; 0 is the platform's default size.</summary>
        public double GeneralFontsize { get => _generalFontsize; set => SetLayout(ref _generalFontsize, value); }

        private double _dayHeightRequest = -1;
        /// <summary>DayHeightrequest of every day; -1 lets the view size it.</summary>
        public double DayHeightRequest { get => _dayHeightRequest; set => SetLayout(ref _dayHeightRequest, value); }

        private BestellCommandData? _zBestellCommandPar;
        /// <summary>The account's order data, handed to every CalendarDay.</summary>
        public BestellCommandData? ZBestellCommandPar { get => _zBestellCommandPar; set => SetLayout(ref _zBestellCommandPar, value); }

        /// <summary>Moves NavigatedDate by amount months (negative goes back) and rebuilds the page.</summary>
        public void NavigateCalendar(int amount)
        {
            NavigatedDate = NavigatedDate.AddMonths(amount);
        }

        /// <summary>
        /// Applies SelectionAction to the date when SelectionType is Day: SelectSingle makes it the
        /// only selected date. Otherwise nothing changes.
        /// </summary>
        public void ChangeDateSelection(DateTime dateTime)
        {
            if (SelectionType != SelectionType.Day || SelectionAction != SelectionAction.SelectSingle)
            {
                return;
            }

            _selectedDate = dateTime.Date;
            foreach (T day in Days)
            {
                day.IsSelected = day.DateTime.Date == _selectedDate;
            }
        }

        /// <summary>
        /// Builds the page for navigationDate: as many days as the layout asks for, reusing the
        /// day objects already in Days, each filled by UpdateDay. Raises DaysUpdated.
        /// </summary>
        public void UpdateDays(DateTime navigationDate)
        {
            DayOfWeek weekStart = PageStartMode == PageStartMode.Normal ? DayOfWeek.Monday : (DayOfWeek)PageStartMode;
            List<DayOfWeek> names = Enumerable.Range(0, 7).Select(i => (DayOfWeek)(((int)weekStart + i) % 7)).ToList();
            if (!DayNamesOrder.SequenceEqual(names))
            {
                DayNamesOrder.ReplaceRange(names);
            }

            DateTime first;
            int count;
            if (AutoRows)
            {
                DateTime firstOfMonth = new DateTime(navigationDate.Year, navigationDate.Month, 1);
                first = firstOfMonth.FirstDayOfWeek(weekStart);
                int weeks = AutoRowsIsConsistent ? 6 : ((firstOfMonth.AddMonths(1) - first).Days + 6) / 7;
                count = weeks * 7;
            }
            else
            {
                first = navigationDate.FirstDayOfWeek(weekStart);
                count = Rows * (CalType == (int)XCalTypes.DAYLY ? 1 : 7);
            }

            while (Days.Count > count && Days.Count > 0)
            {
                Days.RemoveAt(Days.Count - 1);
            }
            while (Days.Count < count)
            {
                Days.Add(new T());
            }
            for (int i = 0; i < Days.Count; i++)
            {
                UpdateDay(Days[i], first.AddDays(i));
            }

            DaysUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets everything a day shows for the given date: its place relative to today, the
        /// navigated month and the selection, its state from DayStates, its order page and the
        /// calendar-wide font size, height and order data.
        /// </summary>
        public virtual void UpdateDay(T day, DateTime date)
        {
            DateTime dayDate = date.Date;
            _states.TryGetValue(dayDate, out DayState? state);

            day.DateTime = date;
            day.IsCurrentMonth = date.Year == NavigatedDate.Year && date.Month == NavigatedDate.Month;
            day.IsToday = dayDate == DateTime.Today;
            day.IsSelected = dayDate == _selectedDate;
            day.IsInvalid = state?.IsInvalid ?? true;

            day.IsBooked = state?.IsBooked ?? false;
            day.IsHoliday = state?.IsHoliday ?? false;
            day.IsVacation = state?.IsVacation ?? false;
            day.IsClosed = state?.IsClosed ?? false;
            day.NoCatering = state?.NoCatering ?? false;
            day.IsOfferable = state?.IsOfferable ?? false;
            day.IsOrderable = state?.IsOrderable ?? false;
            day.IsCancelable = state?.IsCancelable ?? false;
            day.NoOffer = state?.NoOffer ?? true;
            day.Displayinweekview = state?.Displayinweekview ?? false;
            day.WeekOfYear = state != null && state.WeekOfYear > 0 ? state.WeekOfYear : ISOWeek.GetWeekOfYear(dayDate);
            day.Closinggroup = state?.Closinggroup ?? "";
            day.Closingdetail = state?.Closingdetail ?? "";
            day.DisplayOrder = state?.DisplayOrder ?? "";
            day.DisplayCancel = state?.DisplayCancel ?? "";

            day.Xurl = DayUrl(dayDate, state);
            day.Fontsize = GeneralFontsize;
            day.DayHeightrequest = DayHeightRequest;
            if (day is CalendarDay calendarDay)
            {
                calendarDay.ZBestellCommandPar = ZBestellCommandPar;
            }
        }

        /// <summary>
        /// The order page of a day that is booked or orderable (not invalid); null for every other
        /// day and when no order page is known.
        /// </summary>
        private string? DayUrl(DateTime date, DayState? state)
        {
            if (state == null || state.IsInvalid)
            {
                return null;
            }

            string? orderPage = XUrl;
            if (string.IsNullOrEmpty(orderPage))
            {
                Ess_order? order = ZBestellCommandPar?.data_ess_order;
                if (order == null || string.IsNullOrEmpty(order.Url))
                {
                    return null;
                }
                orderPage = order.Url + "/?" + order.Token + "&target=ORDER";
            }
            return orderPage + "&day=" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool Set<TValue>(ref TValue field, TValue value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        // A setting that shapes the days: once the page exists it is rebuilt for NavigatedDate.
        private void SetLayout<TValue>(ref TValue field, TValue value, [CallerMemberName] string? propertyName = null)
        {
            if (Set(ref field, value, propertyName) && Days.Count > 0)
            {
                UpdateDays(NavigatedDate);
            }
        }
    }
}
