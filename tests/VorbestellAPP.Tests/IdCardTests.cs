/*
 * Checks the ID card page: the QR text it shows, keeping that text between openings, renewing it
 * by timer and on demand, and its absence for a project without cards or after an ended session.
 * Before the server starts, ServerArguments writes a changed copy of the seed. The copy has a
 * 30-second card lease and a card number and a first name holding a backslash and quotes, whose
 * escaping is checked through the card, an avatar upload, the portal and a restart.
 */
namespace VorbestellAPP.Tests;

public class IdCardTests : PhoneTestBase
{
    const string MaxGuid = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a01";
    /// <summary>
    /// The seed copy lies in a temp folder of its own and is written when InitializeAsync reads
    /// ServerArguments.
    /// </summary>
    readonly string seed = Path.Combine(Directory.CreateTempSubdirectory("seed-").FullName, "seed.json");

    // A card lease of 30 s, so the card timer renews it within a test.
    protected override IEnumerable<string> ServerArguments
    {
        get
        {
            // The replacements match exact JSON fragments of the seed next to the test binaries,
            // including their spacing.
            string original = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            // Tim's name holds quotes and his number a back slash.
            File.WriteAllText(seed, original.Replace("\"cardLeaseSeconds\": 300", "\"cardLeaseSeconds\": 30")
                .Replace("\"nr\": \"1003\"", "\"nr\": \"10\\\\03\"").Replace("\"firstname\": \"Tim\"", "\"firstname\": \"Tim \\\"Timmi\\\"\""));
            return new[] { "--seed", seed };
        }
    }

    /// <summary>
    /// Single demands exactly one QR line, so a screen without a card, or with two, fails the test
    /// here.
    /// </summary>
    static string Card(string screen) => screen.Split('\n').Single(l => l.StartsWith("[QR BarcodeImageView]"));

    [Fact]
    public void CardIsShownKeptRenewedAndClosed()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");

        string fresh = Run("tap Ausweis");
        Assert.Contains("[Label lCustomername] Max Muster", fresh);
        Assert.Contains("gültig bis: 0 min", fresh);
        Assert.DoesNotContain("[QR", Run("tap CloseButton"));
        // Reopening within the lease shows the same card; after 20 s of a 30 s lease the timer has
        // issued a new one, and newTimespan renews it once more.
        Assert.Equal(Card(fresh), Card(Run("tap Ausweis")));
        string renewed = Run("wait 20");
        Assert.NotEqual(Card(fresh), Card(renewed));
        Assert.NotEqual(Card(renewed), Card(Run("tap newTimespan")));
    }

    [Fact]
    public void NameWithQuotesAndCardNumberWithABackslashAreKept()
    {
        string picture = Path.Combine(DataDir, "red.png");
        File.WriteAllBytes(picture, AccountPopupAvatarTests.Png);
        StartAndLogIn("4711", "tim.tal", "geheim3");

        string fresh = Run("tap Ausweis");
        // The C# literal is one backslash, so the number reaches the QR text as 10\03.
        Assert.Contains("[QR BarcodeImageView] 4711-10\\03-", fresh);
        Run("tap CloseButton");
        Assert.Equal(Card(fresh), Card(Run("tap Ausweis")));
        Run("tap CloseButton");
        Run("tap Avatar");
        Run("tap ButNewImage");
        // The quoted name has to survive the avatar upload, the portal page and a restart from
        // stored data.
        Assert.Contains("[Button Portal] Tim \"Timmi\" Tal", Run("pick " + picture));
        Run("tap Portal");
        Assert.Contains("[Button Portal] Tim \"Timmi\" Tal", Run("web /Default.aspx"));
        Quit();
        Assert.Contains("[Button Portal] Tim \"Timmi\" Tal", StartPhone());
    }

    [Fact]
    public void ProjectWithoutIdCardHasNoAusweisButton()
    {
        Assert.DoesNotContain("[Button Ausweis]", StartAndLogIn("4712", "paul.klein", "geheim5"));
    }

    [Fact]
    public async Task EndedSessionShowsItsAlertAndLoginPage()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        await RemoveDeviceLink(MaxGuid);

        string screen = Run("tap Ausweis");

        Assert.Contains("ALERT Info: Sitzung beendet", screen);
        Assert.Contains("== LoginPage", screen);
        Assert.Contains("[Entry BenutzernameEntry] max.muster", screen);
        Assert.DoesNotContain("[QR", screen);
    }
}
