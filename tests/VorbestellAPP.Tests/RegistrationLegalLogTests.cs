/*
 * Drives a simulated phone through text commands, where each Run call returns the current screen
 * as text that starts with the page name. The tests cover registration with a typed or scanned
 * project number, server error alerts, the legal texts, and sending log files. Log files are kept
 * in the "files" folder under DataDir, and the JSON at StatePath records what was sent.
 */
namespace VorbestellAPP.Tests;

public class RegistrationLegalLogTests : PhoneTestBase
{
    /// <summary>
    /// Returns bare file names so they can be compared with sent names; a missing folder counts as
    /// no logs instead of throwing.
    /// </summary>
    string[] LogFiles() => Directory.Exists(Path.Combine(DataDir, "files"))
        ? Directory.GetFiles(Path.Combine(DataDir, "files"), "*.log").Select(Path.GetFileName).ToArray()!
        : Array.Empty<string>();

    /// <summary>
    /// Returns the screen after Continue, which is either the browser page or an error alert.
    /// </summary>
    string RegisterWith(string projekt)
    {
        Run("tap Registrierung_Button");
        Run("type ProjektNrEntry " + projekt);
        return Run("tap Continue_Button");
    }

    [Fact]
    public void TypedProjectNumberOpensTheRegistrationPage()
    {
        StartPhone();

        string screen = RegisterWith("4711");

        // TrimStart lets the page header match even when the screen text begins with whitespace.
        Assert.StartsWith("== BrowserPage", screen.TrimStart());
        Assert.Contains($"[WebView webView] {ServerUrl}/Register?pnr=4711", screen);
        // Fetches the registration address itself to check that its content comes from the test
        // server.
        Assert.Contains("Gymnasium am Park", Run($"web {ServerUrl}/Register?pnr=4711"));
    }

    [Fact]
    public void ScannedShortLinkReplacesTheTypedNumberAndOpensItsRegistrationPage()
    {
        StartPhone();
        // Project 4713 is refused with a licence alert, which must be answered before any further
        // tap.
        Assert.Contains("keine App Lizenz", RegisterWith("4713"));
        Run("answer OK");
        Run("tap SKNr_Button");

        // The short link resolves to 4712 and overwrites the refused 4713 in the entry.
        Assert.Contains("[Entry ProjektNrEntry] 4712", Run("scan https://vb-shortlink.example/vb/Linde12?x=1"));
        Assert.Contains($"[WebView webView] {ServerUrl}/Register?pnr=4712", Run("tap Continue_Button"));
    }

    [Fact]
    public void NumberConfirmedWithEnterReplacesTheRefusedOne()
    {
        StartPhone();
        Assert.Contains("keine App Lizenz", RegisterWith("4713"));
        Run("answer OK");
        Run("type ProjektNrEntry 4711");
        // Confirming with Enter makes Continue use 4711 instead of the refused 4713.
        Run("enter");

        Assert.Contains($"[WebView webView] {ServerUrl}/Register?pnr=4711", Run("tap Continue_Button"));
    }

    [Theory]
    [InlineData("PROJEKTNUMMER: 4711", "== Selbstregistrierung", "[Entry ProjektNrEntry] 4711")]
    [InlineData("http://127.0.0.1/Speiseplan/4712", "== BrowserPageExtern", "[WebView webView] http://127.0.0.1/Speiseplan/4712")]
    public void ScannedCodeFillsTheNumberOrOpensTheAddress(string code, string page, string line)
    {
        StartPhone();
        Run("tap Registrierung_Button");
        Run("tap SKNr_Button");

        // A text code fills the entry and stays on the page, while an address opens the external
        // browser page.
        string screen = Run("scan " + code);

        Assert.StartsWith(page, screen.TrimStart());
        Assert.Contains(line, screen);
    }

    [Theory]
    [InlineData("4713", "Ihr Standort hat keine App Lizenz")]
    [InlineData("9999", "Die E-Mail-Adresse und/oder Passwort sind nicht korrekt!")]
    [InlineData("4714", "Projekt '4714' ist in Wartung")]
    public void ErrorAnswerShowsItsAlertAndXGoesBackToLoginWithTheNumber(string projekt, string alert)
    {
        StartPhone();
        Run("type ProjektNrEntry " + projekt);

        Assert.Contains("ALERT Fehler: " + alert, RegisterWith(projekt));
        Run("answer OK");
        string screen = Run("tap CloseButton");

        // Closing returns to the login page with the number still filled in.
        Assert.StartsWith("== LoginPage", screen.TrimStart());
        Assert.Contains("[Entry ProjektNrEntry] " + projekt, screen);
    }

    [Fact]
    public void LegalTextsOpenFromTheMainMenuAndClose()
    {
        StartPhone();
        Run("tap BackButton");

        Assert.Contains("Haftungsausschluss:", Run("tap RECHTLICHES"));
        Assert.StartsWith("== MainPage", Run("tap BackButton").TrimStart());
        Run("tap RECHTLICHES");
        // Close leaves the legal texts for MensaOrderPage, whereas Back returns to MainPage.
        Assert.StartsWith("== MensaOrderPage", Run("tap CloseButton").TrimStart());
    }

    [Fact]
    public void LogFilesAreSentAtTheStartAndFromTheMainMenu()
    {
        Directory.CreateDirectory(Path.Combine(DataDir, "files"));
        // The old log contains quotes and a backslash to check that they survive JSON encoding
        // when sent.
        File.WriteAllText(Path.Combine(DataDir, "files", "Crash_AND_x_2020-01-01.log"), "Datum:2020-01-01 Alt \"C:\\x\"" + Environment.NewLine);
        StartPhone();
        // Startup sends and deletes the seeded log.
        Assert.Empty(LogFiles());
        using (var state = System.Text.Json.JsonDocument.Parse(File.ReadAllText(StatePath)))
        {
            // The body of the first upload is itself JSON text, so it is parsed a second time.
            string body = state.RootElement.GetProperty("logs")[0].GetProperty("body").GetString()!;
            using var sent = System.Text.Json.JsonDocument.Parse(body);
            Assert.Equal("Crash_AND_x_2020-01-01.log", sent.RootElement.GetProperty("file_name").GetString());
            Assert.Equal("Datum:2020-01-01 Alt \"C:\\x\"", sent.RootElement.GetProperty("lines")[0].GetString());
        }

        RegisterWith("4713");
        Run("answer OK");
        // The refused registration writes exactly one log file.
        string log = Assert.Single(LogFiles());
        Assert.Contains("[Button] FEHLER PROTOKOLL", Run("tap BackButton"));

        Assert.Contains("ALERT Info: Das Protokoll wurde erfolgreich gesendet", Run("tap FEHLER PROTOKOLL"));
        // After a successful send, the menu button is gone.
        Assert.DoesNotContain("FEHLER PROTOKOLL", Run("answer OK"));
        Assert.Empty(LogFiles());
        Assert.Contains(log, File.ReadAllText(StatePath));
    }

    [Fact]
    public async Task LogFileStaysWhenTheServerDoesNotAnswer()
    {
        StartPhone();
        RegisterWith("4713");
        Run("answer OK");
        Run("tap BackButton");
        // With the server stopped, sending fails and the log file is kept.
        await Server.StopAsync();

        Assert.Contains("ALERT Info: Fehler", Run("tap FEHLER PROTOKOLL"));
        Assert.Single(LogFiles());
    }
}
