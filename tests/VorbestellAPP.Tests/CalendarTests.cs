/*
 * Exercises the phone's calendar page against the server's day data. It checks which four weeks
 * the page shows, the order and cancel deadlines of a day, month navigation, ordering through the
 * portal web view, and what stays when the server refuses a refresh. The helpers read the phone's
 * screen text with regular expressions: Days collects the dates of all day cards, DayCard cuts out
 * one card's lines, and TapDay taps a card by its full date label. NextOrderable works out from
 * the current clock which day should be orderable, so the tests hold on any date.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace VorbestellAPP.Tests;

public class CalendarTests : PhoneTestBase
{
    const string Max = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a01";

    /// <summary>Taps the date label of a day card (its text is "weekday dd.MM.yyyy").</summary>
    string TapDay(string screen, DateTime day) =>
        Run("tap " + Regex.Match(screen, @"\[Label XDay\] (\S+ " + Regex.Escape(day.ToString("dd.MM.yyyy")) + ")").Groups[1].Value);

    /// <summary>The lines of one day card, from its date label to the next card's week label.</summary>
    static string DayCard(string screen, DateTime day)
    {
        // Each following line is taken while it does not start with the week label, so a card ends
        // before the next week's label and the last card runs to the end of the screen.
        var m = Regex.Match(screen, @"\[Label XDay\] \S+ " + Regex.Escape(day.ToString("dd.MM.yyyy")) + @"\n((?:(?!\[Label KalWoche\]).*\n?)*)");
        Assert.True(m.Success, "no card for " + day.ToString("dd.MM.yyyy") + " in\n" + screen);
        return m.Value;
    }

    static List<DateTime> Days(string screen) => Regex.Matches(screen, @"\[Label XDay\] \S+ (\d\d\.\d\d\.\d{4})")
        .Select(m => DateTime.ParseExact(m.Groups[1].Value, "dd.MM.yyyy", CultureInfo.InvariantCulture)).ToList();

    static string Month(DateTime date) => "[Label] " + string.Format("{0:MMMM yyyy}", date);

    /// <summary>The stand-in's first weekday whose order deadline (the day before, 12:00) is still ahead.</summary>
    static DateTime NextOrderable()
    {
        // Starting tomorrow, weekends are skipped, as is any day whose deadline is at most a
        // minute away; on a Thursday at 12:30, Friday's deadline has passed, so the following
        // Monday is chosen.
        DateTime day = DateTime.Today.AddDays(1);
        while (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday || day.AddDays(-1).AddHours(12) <= DateTime.Now.AddMinutes(1))
            day = day.AddDays(1);
        return day;
    }

    [Fact]
    public void CalendarShowsTheDayStatesMovesByMonthAndAnOrderedDayComesBackBooked()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        string calendar = Run("tap Kalender");
        // Subtracting the day-of-week number goes back to this week's Sunday, the page's first day
        // and the start of the 28 days asserted below.
        DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
        DateTime day = NextOrderable();
        DateTime saturday = sunday.AddDays(6);

        Assert.StartsWith("== CreateCalendarPage", calendar.TrimStart());
        Assert.Contains(Month(DateTime.Today), calendar);
        Assert.Equal(Enumerable.Range(0, 28).Select(i => sunday.AddDays(i)), Days(calendar));
        string orderable = DayCard(calendar, day);
        // Before the order, the orderable day's card shows no menu button.
        Assert.DoesNotContain("[Button MenueBut] Menü", orderable);
        Assert.Contains("[Label Bestellschluss] " + day.AddDays(-1).ToString("dd.MM.yyyy") + " 12:00", orderable);
        Assert.Contains("[Label Stornoschluss] " + day.ToString("dd.MM.yyyy") + " 08:00", orderable);
        Assert.DoesNotContain("[Image IBestellschluss]", DayCard(calendar, saturday));

        // The next page begins on the Sunday of the week holding the same date a month on, and
        // going back returns to the first page's Sunday.
        string next = Run("tap >");
        Assert.Contains(Month(DateTime.Today.AddMonths(1)), next);
        DateTime later = DateTime.Today.AddMonths(1);
        Assert.Equal(later.AddDays(-(int)later.DayOfWeek), Days(next)[0]);
        Assert.Equal(sunday, Days(Run("tap <"))[0]);

        string browser = TapDay(calendar, day);
        Assert.StartsWith("== BrowserPage", browser.TrimStart());
        Assert.EndsWith("&target=ORDER&day=" + day.ToString("yyyy-MM-dd"), Regex.Match(browser, @"\[WebView webView\] (\S+)").Groups[1].Value);
        string portal = Run("web");
        // The order link for menu 1 is taken from its parenthesised target on the portal screen
        // and opened in the web view.
        string order = Regex.Match(portal, @"\(([^()\s]+&order=[\d-]+&menu=1)\)").Groups[1].Value;
        Assert.Contains("Bestellt für", Run("web " + order));

        string back = Run("tap CloseButton");

        Assert.StartsWith("== CreateCalendarPage", back.TrimStart());
        // The order was placed in the web view, so the booked menu can reach this card only
        // through the calendar's data from the server.
        Assert.Contains("[Button MenueBut] Menü 1 Nudeln mit Tomatensoße", DayCard(back, day));
    }

    [Fact]
    public async Task RefusedRefreshKeepsTheStoredDaysAndAClosedDayOpensNothing()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        // With the link removed the refresh is refused, yet the calendar opens with the days
        // stored at login, deadlines included.
        await RemoveDeviceLink(Max);
        DateTime day = NextOrderable();
        DateTime saturday = DateTime.Today.AddDays(6 - (int)DateTime.Today.DayOfWeek);

        string calendar = Run("tap Kalender");

        Assert.StartsWith("== CreateCalendarPage", calendar.TrimStart());
        Assert.Contains("[Label Bestellschluss] " + day.AddDays(-1).ToString("dd.MM.yyyy") + " 12:00", DayCard(calendar, day));
        // Tapping the Saturday card keeps the calendar page, as a closed day opens no browser.
        Assert.StartsWith("== CreateCalendarPage", TapDay(calendar, saturday).TrimStart());
        Assert.StartsWith("== MensaOrderPage", Run("tap CloseButton").TrimStart());
    }
}
