/*
 * Checks, without a phone, how XCalendar.Core's Calendar lays out month and day pages and applies
 * day states. Fixed dates are used so the expected first days and counts can be worked out by
 * hand. Build applies each test's settings and then computes the page for the navigated date.
 */
using XCalendar.Core.Enums;
using XCalendar.Core.Models;

namespace VorbestellAPP.Tests;

/// <summary>The rules of XCalendar.Core's Calendar that the tile strip and the calendar page rest on.</summary>
public class CalendarRulesTests
{
    static Calendar<CalendarDay> Build(Action<Calendar<CalendarDay>> setup, DateTime navigated)
    {
        var calendar = new Calendar<CalendarDay>();
        setup(calendar);
        // NavigatedDate and UpdateDays come after the setup so Rows, CalType, DayStates and the
        // start mode are already in place when the days are filled.
        calendar.NavigatedDate = navigated;
        calendar.UpdateDays(navigated);
        return calendar;
    }

    [Fact]
    public void MonthPageStartsOnTheWeekStartAndMarksTheNavigatedMonth()
    {
        var calendar = Build(c => { c.AutoRows = true; c.PageStartMode = PageStartMode.Normal; }, new DateTime(2026, 2, 10));

        Assert.Equal(DayOfWeek.Monday, calendar.DayNamesOrder[0]);
        // 1 February 2026 is a Sunday, so a Monday-first page begins six days earlier on 26
        // January; 42 days are six weeks, February's 28 of them in the current month.
        Assert.Equal(new DateTime(2026, 1, 26), calendar.Days[0].DateTime.Date);
        Assert.Equal(42, calendar.Days.Count);
        Assert.Equal(28, calendar.Days.Count(d => d.IsCurrentMonth));
    }

    [Fact]
    public void DaylyPageHasItsRowsFromTheWeekOfTheDateAndNavigatesByMonths()
    {
        var calendar = Build(c =>
        {
            c.AutoRows = false;
            c.Rows = 28;
            c.CalType = (int)XCalTypes.DAYLY;
            c.PageStartMode = PageStartMode.Sunday;
            c.ForwardsNavigationAmount = 1;
        }, new DateTime(2026, 12, 16));

        Assert.Equal(28, calendar.Days.Count);
        // 16 December 2026 is a Wednesday, so the Sunday-start page begins on 13 December and
        // holds the 28 rows as single days.
        Assert.Equal(new DateTime(2026, 12, 13), calendar.Days[0].DateTime.Date);

        // A forward step of 1 moves the navigated date by a month, 16 December to 16 January, and
        // the page restarts on that week's Sunday, 10 January 2027.
        calendar.NavigateCalendar(calendar.ForwardsNavigationAmount);

        Assert.Equal(new DateTime(2027, 1, 16), calendar.NavigatedDate);
        Assert.Equal(new DateTime(2027, 1, 10), calendar.Days[0].DateTime.Date);
    }

    /// <summary>
    /// Both forms must give the same flags, so the state parser accepts keys and values with or
    /// without quotes, including an unquoted value with a comma and a space.
    /// </summary>
    [Theory]
    // the unquoted text DiverseHelpers.MakeCalendarDataJson writes, and the quoted form ParceBackProfileData makes of it
    [InlineData("{days : [{date:16.12.2026,isBooked:true,isInvalid:false,noOffer:false,isOrderable:true,closingdetail:Menü 1, Nudeln,display_order:15.12.2026 12:00,display_cancel:16.12.2026 08:00},{date:19.12.2026,isBooked:false,isInvalid:false,noOffer:false,isClosed:true}]}")]
    [InlineData("{\"days\" : [{\"date\":\"16.12.2026\",\"isBooked\":true,\"isInvalid\":false,\"noOffer\":false,\"isOrderable\":true,\"closingdetail\":\"Menü 1, Nudeln\",\"display_order\":\"15.12.2026 12:00\",\"display_cancel\":\"16.12.2026 08:00\"},{\"date\":\"19.12.2026\",\"isBooked\":false,\"isInvalid\":false,\"noOffer\":false,\"isClosed\":true}]}")]
    public void DayStatesSetEachDaysFlagsAndOrderPage(string dayStates)
    {
        var calendar = Build(c =>
        {
            c.AutoRows = true;
            c.DayStates = dayStates;
            c.XUrl = "http://portal/?token&target=ORDER";
        }, new DateTime(2026, 12, 1));
        CalendarDay Day(int d) => calendar.Days.Single(x => x.DateTime.Date == new DateTime(2026, 12, d));

        Assert.True(Day(16).IsBooked && Day(16).IsOrderable && !Day(16).IsInvalid);
        Assert.Equal("Menü 1, Nudeln", Day(16).Closingdetail);
        Assert.Equal("15.12.2026 12:00", Day(16).DisplayOrder);
        Assert.Equal("16.12.2026 08:00", Day(16).DisplayCancel);
        // Only a day listed as orderable gets an Xurl: the calendar's XUrl with &day= and the ISO
        // date appended; day 17, absent from the states, is invalid with no offer and no link.
        Assert.Equal("http://portal/?token&target=ORDER&day=2026-12-16", Day(16).Xurl);
        Assert.True(Day(19).IsClosed && !Day(19).IsBooked);
        Assert.True(Day(17).IsInvalid && Day(17).NoOffer);
        Assert.Null(Day(17).Xurl);
    }
}
