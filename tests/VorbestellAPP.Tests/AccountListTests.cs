/*
 * Tests the account list screen (MensaOrderPage) from start to finish. Each test logs one of the
 * known accounts into the app through the PhoneTestBase helpers, drives the app with text commands
 * such as tap, web, push and answer, and checks the screen text each command returns, for example
 * "[Button Portal] Max Muster" or "(on LightGreen)". The portal tests read the web view's address
 * off the screen and follow links with web commands. Other tests change the server side first, by
 * removing a device link or by restarting the server with an edited seed, and then check the alert
 * the app shows.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace VorbestellAPP.Tests;

public class AccountListTests : PhoneTestBase
{
    /// <summary>
    /// Customer guid of the max.muster account: it is matched against the seed's customers, against
    /// the Ebon address and against the guid of the counter push.
    /// </summary>
    const string Max = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a01";
    /// <summary>
    /// Customer guid of the paul.klein account, whose device link is removed in the session test.
    /// </summary>
    const string Paul = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a05";
    /// <summary>
    /// Takes the address from the web view's screen line. For example, "[WebView webView]
    /// /Portal/4711/?abc" gives "/Portal/4711/?abc". A screen without that line gives an empty
    /// string, because a failed match has an empty group.
    /// </summary>
    static string WebViewUrl(string screen) => Regex.Match(screen, @"\[WebView webView\] (\S+)").Groups[1].Value;

    [Fact]
    public void TileShowsTheButtonsItsProjectAllowsAndTheFourWeekStrip()
    {
        string max = StartAndLogIn("4711", "max.muster", "geheim1");

        Assert.StartsWith("== MensaOrderPage", max.TrimStart());
        foreach (string button in new[] { "[Button Portal] Max Muster", "[Button Kalender]", "[Button Nachrichten]", "[Button Konto]", "[Button Ebon]", "[Button Ausweis]" })
            Assert.Contains(button, max);
        Assert.DoesNotContain("[Button Speiseplan]", max);
        // The pattern matches labels that hold only a number from 1 to 99, which are the day
        // numbers. 28 of them means four weeks of seven days.
        Assert.Equal(28, Regex.Matches(max, @"^\[Label\] [1-9]\d?$", RegexOptions.Multiline).Count);
        Assert.StartsWith("== MensaOrderPage", Run("refresh").TrimStart());
    }

    [Fact]
    public void OrderInThePortalBooksTheDayAndDefaultAspxClosesTheBrowserAndTheRefreshedStripShowsIt()
    {
        string before = StartAndLogIn("4711", "max.muster", "geheim1");
        Assert.DoesNotContain("(on LightGreen)", before);

        string browser = Run("tap Portal");
        Assert.True(browser.TrimStart().StartsWith("== BrowserPage"), browser);
        string url = WebViewUrl(browser);
        Assert.Matches(@"/Portal/4711/\?\w+$", url);
        string portal = Run("web");
        // Group 1 is the order link inside the parentheses, and group 2 is the last number of the
        // order value. So "…&order=x-y-07&menu=1" gives "07", which int.Parse turns into 7 to
        // match the strip's "[Label] 7".
        Match order = Regex.Match(portal, @"\(([^()\s]+&order=\d+-\d+-(\d+)&menu=1)\)");
        Assert.Contains("Bestellt für", Run("web " + order.Groups[1].Value));
        // Loading /Default.aspx in the web view closes the browser and returns to the list.
        string list = Run("web /Default.aspx");
        Assert.StartsWith("== MensaOrderPage", list.TrimStart());
        Assert.Contains("[Button Portal] Max Muster", list);
        // Only after refresh does the ordered day show the LightGreen background that was absent
        // before the order.
        Assert.Contains($"[Label] {int.Parse(order.Groups[2].Value)} (on LightGreen)", Run("refresh"));
    }

    [Theory]
    [InlineData("KontoBild", @"/Portal/4711/\?\w+&target=KONTO$")]
    [InlineData("Nachrichten", @"/Portal/4711/\?\w+&target=Mitteilung$")]
    [InlineData("Ebon", @"/Publish/BON/BON_VIEW\.aspx\?cid=" + Max + "&pid=4711&dev=APP$")]
    public void TileButtonOpensItsPortalPageThroughAutomaticLogin(string button, string url)
    {
        StartAndLogIn("4711", "max.muster", "geheim1");

        string screen = Run("tap " + button);

        Assert.StartsWith("== BrowserPage", screen.TrimStart());
        Assert.Matches(url, WebViewUrl(screen));
        Assert.Contains("WEB ", Run("web"));
    }

    [Fact]
    public void MenuPlanOpensTheConsumerPageAndDefaultAspxReturnsToTheList()
    {
        string paul = StartAndLogIn("4712", "paul.klein", "geheim5");
        Assert.Contains("[Button Speiseplan]", paul);
        Assert.DoesNotContain("[Button Kalender]", paul);
        Assert.DoesNotContain("[Button Ebon]", paul);

        string screen = Run("tap Speiseplan");

        Assert.StartsWith("== BrowserPageConsumer", screen.TrimStart());
        Assert.EndsWith("/Speiseplan/4712", WebViewUrl(screen));
        Assert.Contains("Speiseplan", Run("web"));
        Assert.StartsWith("== MensaOrderPage", Run("web /Default.aspx").TrimStart());
    }

    [Fact]
    public void ErrorPageReturnsToTheListWithItsAlert()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        Run("tap Portal");
        Run("web");

        string screen = Run("web /Error.html");

        Assert.Contains("ALERT Fehler: deaktiviert [OK]", screen);
        Assert.Contains("== MensaOrderPage", Run("answer OK"));
    }

    [Fact]
    public void RemovedDeviceLinkEndsTheSessionAndOpensLoginPagePrefilled()
    {
        StartAndLogIn("4712", "paul.klein", "geheim5");
        // The link is removed on the server while the app still holds its session, so the next
        // portal tap runs into the ended session.
        RemoveDeviceLink(Paul).GetAwaiter().GetResult();

        string screen = Run("tap Portal");

        Assert.Contains("ALERT Info: Sitzung beendet [OK]", screen);
        Assert.Contains("== LoginPage", screen);
        Assert.Contains("[Entry ProjektNrEntry] 4712", screen);
        Assert.Contains("[Entry BenutzernameEntry] paul.klein", screen);
    }

    [Theory]
    [InlineData("4711", "max.muster", "geheim1", "Kalender", "== CreateCalendarPage")]
    [InlineData("4712", "paul.klein", "geheim5", "Speiseplan", "== BrowserPageConsumer")]
    public void AutomaticLoginKeepsTheStoredProfileForTheNextStart(string projekt, string user, string password, string button, string page)
    {
        StartAndLogIn(projekt, user, password);
        Run("tap Portal");
        Run("web /Default.aspx");
        // Quit and StartPhone run a second start without logging in, so the button only works if
        // the profile stored by the automatic login survived.
        Quit();

        StartPhone();

        Assert.Contains(page, Run("tap " + button));
    }

    [Fact]
    public void CartNoticeShowsBeforeTheOrderWhenTheCounterIsNotZero()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        // The updatecounter push sets the pending-order counter to 2, and that 2 must appear in
        // the notice that comes before the calendar page.
        Run($"push body=x showpopup=false function=updatecounter guid={Max} cntpendingorder=2");

        string screen = Run("tap Kalender");

        Assert.Matches(@"ALERT Info: .* 2 .*\[OK\]", screen);
        Assert.Contains("== CreateCalendarPage", screen);
    }

    [Theory]
    [InlineData("device", "Ihr Gerät ist zur Zeit gesperrt")]
    [InlineData("account", "Ihr Konto ist zur Zeit gesperrt")]
    public async Task LockAtTheCentreShowsItsAlertAndKeepsTheTile(string locked, string alert)
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        // The operator locks this phone or Max at the centre, which then runs on with that seed.
        var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip })!;
        if (locked == "device")
            seed["lockedDevices"]!.AsArray().Add(JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "preferences.json")))![""]!["security"]!.GetValue<string>());
        else
            seed["customers"]!.AsArray().First(c => (string)c!["guid"]! == Max)!["locked"] = true;
        string seedFile = Path.Combine(Path.GetDirectoryName(StatePath)!, "seed.json");
        File.WriteAllText(seedFile, seed.ToJsonString());
        await Server.StopAsync();
        // The restart keeps the same URL and state file; only the seed differs, so the logged-in
        // app meets the lock on its next request.
        Server = EssServer.EssServerApp.Create(new[] { "--urls", ServerUrl, "--seed", seedFile, "--state", StatePath });
        await Server.StartAsync();

        string screen = Run("tap Portal");

        Assert.Contains(alert, screen);
        // Answering the alert leaves the list page shown, with the tile kept.
        Assert.Contains("== MensaOrderPage", Run("answer OK"));
    }
}
