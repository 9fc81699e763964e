/*
 * Checks that a fresh phone starts on the login page with its project-number entry and login
 * button.
 */
namespace VorbestellAPP.Tests;

public class StartTests : PhoneTestBase
{
    [Fact]
    public void FreshPhoneShowsLoginPage()
    {
        string screen = StartPhone();

        Assert.Contains("== LoginPage", screen);
        Assert.Contains("[Entry ProjektNrEntry]", screen);
        Assert.Contains("[Button Anmelden_Button]", screen);
    }
}
