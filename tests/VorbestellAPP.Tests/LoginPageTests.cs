/*
 * Drives the login page: main menu navigation, login errors, the password toggle, QR codes of
 * several formats, used or expired tickets, and the registration and info pages. Scan opens the
 * camera and scans a code. AnswerAlerts then accepts each alert with its first button until no
 * alert is left, so tests can assert on every screen that passed, alerts included.
 */
namespace VorbestellAPP.Tests;

public class LoginPageTests : PhoneTestBase
{
    // Answers every open alert with its first button; returns all screens seen, alerts included.
    string AnswerAlerts(string screen)
    {
        string seen = screen;
        string? alert;
        while ((alert = screen.Split('\n').FirstOrDefault(l => l.StartsWith("ALERT "))) != null)
        {
            // The buttons are the text between the alert line's last '[' and last ']'; "[ya|no]"
            // gives ya after the split and "[OK]" gives OK.
            string buttons = alert[(alert.LastIndexOf('[') + 1)..alert.LastIndexOf(']')];
            screen = Run("answer " + buttons.Split('|')[0]);
            seen += screen;
        }
        return seen;
    }

    string Scan(string code)
    {
        // Tapping the QR label must first open the camera view, which the scan command then feeds.
        Assert.Contains("[Camera]", Run("tap LbQrCode"));
        return AnswerAlerts(Run("scan " + code));
    }

    string LogInAnswered(string projekt, string user, string password) => AnswerAlerts(LogIn(projekt, user, password));

    [Fact]
    public void MainMenuButtonsReachTheirPages()
    {
        StartPhone();

        // BackButton on LoginPage opens the main menu; each entry is checked by its page header
        // and left again with BackButton.
        string menu = Run("tap BackButton");
        Assert.StartsWith("== MainPage", menu.TrimStart());
        Assert.Contains("[Button] KONTO", menu);
        Assert.StartsWith("== LoginPage", Run("tap TEILNEHMER BEARBEITEN").TrimStart());
        Run("tap BackButton");
        Assert.StartsWith("== Rechtliches", Run("tap RECHTLICHES").TrimStart());
        Run("tap BackButton");
        Assert.StartsWith("== MensaOrderPage", Run("tap KONTO").TrimStart());
        Run("tap BackButton");
        Assert.StartsWith("== MensaOrderPage", Run("tap CloseButton").TrimStart());
    }

    /// <summary>
    /// Each row pairs login data with a fragment of the alert that the server's refusal brings up.
    /// </summary>
    [Theory]
    [InlineData("4711", "max.muster", "falsch", "Passwort sind nicht korrekt")]
    [InlineData("4711", "lisa.lang", "geheim2", "Teilnehmer ist gesperrt")]
    [InlineData("4713", "anna.nord", "geheim6", "keine App Lizenz")]
    [InlineData("4714", "kai.sonne", "geheim7", "zur Zeit in Wartung")]
    public void LoginErrorShowsItsAlert(string projekt, string user, string password, string alert)
    {
        StartPhone();

        string screens = LogInAnswered(projekt, user, password);

        Assert.Contains(alert, screens);
        // After all alerts are answered the phone must still be on LoginPage.
        Assert.StartsWith("== LoginPage", Run("screen").TrimStart());
    }

    [Fact]
    public void ShowPasswordShowsAndHidesIt()
    {
        StartPhone();
        Run("type PasswortEntry geheim1");

        // The first tap shows the seven characters in clear, and the second masks them again with
        // one asterisk per character.
        Assert.Contains("[Entry PasswortEntry] geheim1", Run("tap ShowPW"));
        Assert.Contains("[Entry PasswortEntry] *******", Run("tap ShowPW"));
    }

    /// <summary>
    /// Five formats: a JSON ticket list with two tickets for two projects, a bare ticket, a ticket
    /// after a URL prefix, and URLs with user name and password, with or without PRJ.
    /// </summary>
    [Theory]
    [InlineData("{\"type\":\"loginTicket\",\"version\":\"1.0\",\"items\":[\"PROJEKTNUMMER:4711;TICKET=LENA4711B\",\"PROJEKTNUMMER:4712;TICKET=PAUL4712C\"]}", "Lena Berg", "Paul Klein")]
    [InlineData("PROJEKTNUMMER:4711;TICKET=TIM4711A", "Tim Tal", null)]
    [InlineData("https://app.example/lunchtime;PROJEKTNUMMER:4711;TICKET=TIM4711A", "Tim Tal", null)]
    [InlineData("https://qr.example/vb/x?PRJ=4711&NAME=max.muster&PWD=geheim1", "Max Muster", null)]
    [InlineData("https://qr.example/vb/Linde12?NAME=paul.klein&PWD=geheim5", "Paul Klein", null)]
    public void ScannedLoginCodeAddsItsAccounts(string code, string name, string? secondName)
    {
        StartPhone();

        string screen = Scan(code);
        // The fields cleared after the login are no wrong login data.
        Assert.DoesNotContain("Passwort sind nicht korrekt", screen);
        if (secondName != null)
        {
            // The tickets of one code log in one after the other, so the list shown after the scan
            // holds both accounts and the first keeps its own project.
            screen = WaitFor(screen, s => s.Contains("[Button Portal] " + secondName));
            Assert.Contains("[Button Portal] " + name, screen);
            Assert.Contains("== Popup KontoBearbeitenPage", Run("tap KontoBearbeiten"));
            Assert.Contains("[Label xPnr] 4711", Run("tap Informationen"));
        }
        Quit();

        // After the restart the list still holds the scanned accounts, so those logins were
        // stored.
        string list = StartPhone();
        Assert.StartsWith("== MensaOrderPage", list.TrimStart());
        Assert.Contains("[Button Portal] " + name, list);
        if (secondName != null)
            Assert.Contains("[Button Portal] " + secondName, list);
    }

    [Theory]
    [InlineData("TIM4711A", "Ticket ist verbraucht")]
    [InlineData("OLD4711X", "Ticket ist abgelaufen")]
    public void UsedOrExpiredTicketShowsItsAlert(string ticket, string alert)
    {
        StartPhone();
        // Scanning the ticket once first uses it up, so the asserted scan meets a used ticket; the
        // expired one is scanned just once.
        if (ticket == "TIM4711A")
            Scan("PROJEKTNUMMER:4711;TICKET=" + ticket);

        Assert.Contains(alert, Scan("PROJEKTNUMMER:4711;TICKET=" + ticket));
    }

    [Fact]
    public void ScannedProjectNumberFillsTheFieldAndAPlainUrlIsNoLoginCode()
    {
        StartPhone();

        // A code with only a project number fills the field without logging in, while a URL
        // without login data gets an error alert.
        Assert.Contains("[Entry ProjektNrEntry] 4712", Scan("PROJEKTNUMMER:4712"));
        Assert.Contains("ALERT Fehler: Ihnen wurde im vergangenem Jahr", Scan("https://www.example.org/info"));
    }

    [Fact]
    public void TypedDataComesBackFromTheRegistrationPage()
    {
        StartPhone();
        Run("type ProjektNrEntry 4711");
        // The '#' checks that typed text comes back unchanged from the registration page.
        Run("type BenutzernameEntry max#muster");
        Run("tap Registrierung_Button");

        string screen = Run("tap CloseButton");

        Assert.Contains("[Entry ProjektNrEntry] 4711", screen);
        Assert.Contains("[Entry BenutzernameEntry] max#muster", screen);
    }

    [Fact]
    public void InfoPopupOpensOverTheLoginPageAndClosesOnABackgroundTap()
    {
        StartPhone();

        string popup = Run("tap ShowInfo");
        Assert.StartsWith("== Popup ErklaerungLoginPage", popup.TrimStart());
        Assert.Contains("Wenn Sie ein Konto anlegen möchten", popup);
        Assert.StartsWith("== LoginPage", Run("tap background").TrimStart());
    }
}
