/*
 * Sends push messages into the phone and checks their effects. These are the push token saved in
 * preferences and sent with the login, alerts from a body, URL popups from OPEN_URL and openlink,
 * and counter updates on the account tile. Popup keeps only the part of a screen before the
 * account list header, so assertions see the popup drawn over the list.
 */
using System.Text.Json;

namespace VorbestellAPP.Tests;

public class PushTests : PhoneTestBase
{
    const string MaxGuid = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a01";
    string StartAndLogIn() => StartAndLogIn("4711", "max.muster", "geheim1");

    static string Popup(string screen) => screen.Split("== MensaOrderPage")[0];

    [Fact]
    public void TokenIsSavedAndSentWithTheLogin()
    {
        StartAndLogIn();

        using var preferences = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, "preferences.json")));
        string token = preferences.RootElement.GetProperty("").GetProperty("firebasetoken").GetString()!;
        using var server = JsonDocument.Parse(File.ReadAllText(StatePath));
        // Single also asserts that the login left exactly one link on the server.
        var link = server.RootElement.GetProperty("links").EnumerateArray().Single();
        Assert.NotEmpty(token);
        // The token the phone saved must be the notifyToken of that link.
        Assert.Equal(token, link.GetProperty("notifyToken").GetString());
    }

    [Fact]
    public void BodyShowsTheAlertUnlessShowpopupSaysOtherwise()
    {
        StartAndLogIn();

        Assert.Contains("ALERT Pushmitteilung1: Essen ist fertig [OK]", Run("push \"body=Essen ist fertig\""));
        Assert.DoesNotContain("ALERT", Run("answer OK"));
        // showpopup=false keeps a push from raising an alert even though it has a body.
        Assert.DoesNotContain("ALERT", Run("push body=leise showpopup=false"));
    }

    [Theory]
    [InlineData("/Default.aspx", true)]
    [InlineData("/gibtsnicht", false)]
    public void OpenUrlShowsThePopupOnlyForAReachableUrl(string path, bool shown)
    {
        StartAndLogIn();
        string url = ServerUrl + path;

        // action_data is single-quoted so its JSON stays one argument; the six-second wait gives
        // the phone time to try the URL before the screen is read.
        Run($"push body=x title=Neuigkeit action_key=OPEN_URL action_data='{{\"url\":\"{url}\",\"customer_guid\":\"{MaxGuid}\"}}' showpopup=false");
        string popup = Popup(Run("wait 6"));

        if (shown)
        {
            Assert.Contains("== Popup BrowserPopupPage", popup);
            Assert.Contains("[Label PushMessageTitel] Neuigkeit", popup);
            Assert.Contains("[Label] Max Muster", popup);
            Assert.Contains("[WebView PopupWebView] " + url, popup);
            Run("web");
            // Opening /Error.html inside the popup brings up an error alert instead of the page.
            Assert.Contains("ALERT Fehler: deaktiviert [OK]", Run("web /Error.html"));
            Run("answer OK");
            Assert.DoesNotContain("== Popup", Run("tap CloseButton"));
        }
        else
            Assert.DoesNotContain("== Popup", popup);
    }

    [Fact]
    public void OpenUrlPushedBeforeTheListOpensOnceTheListShows()
    {
        StartPhone();
        string url = ServerUrl + "/Default.aspx";
        // The push arrives while only LoginPage shows; its popup must open once the login reaches
        // the account list.
        Run($"push body=x title=Neuigkeit action_key=OPEN_URL action_data='{{\"url\":\"{url}\",\"customer_guid\":\"{MaxGuid}\"}}' showpopup=false");
        Run("wait 6");

        WaitFor(LogIn("4711", "max.muster", "geheim1"), screen => screen.TrimStart().StartsWith("== MensaOrderPage"));

        Assert.Contains("[WebView PopupWebView] " + url, Popup(Run("wait 6")));
    }

    [Fact]
    public void OpenLinkShowsThePopupAndABackgroundTapClosesIt()
    {
        StartAndLogIn();

        string screen = Run($"push body=x function=openlink gotolink={ServerUrl}/Default.aspx showpopup=false");

        Assert.Contains("[WebView PopupWebView] " + ServerUrl + "/Default.aspx", Popup(screen));
        Assert.DoesNotContain("== Popup", Run("tap background"));
    }

    [Fact]
    public void UpdateCounterChangesTheTilesCounters()
    {
        StartAndLogIn();

        string screen = Run($"push body=x showpopup=false function=updatecounter guid={MaxGuid} cntpendingorder=5 cnt_notification_unread=3");

        // The unread count goes on the Nachrichten button and the pending order count on the label
        // right after it.
        Assert.Contains("[Button Nachrichten] 3\n[Label] 5\n", screen);
    }
}
