namespace VorbestellAPP.Tests;

public class LoginTests : PhoneTestBase
{
    string LogIn(string projekt, string user, string password)
    {
        Run("type ProjektNrEntry " + projekt);
        Run("type BenutzernameEntry " + user);
        Run("type PasswortEntry " + password);
        return Run("tap Anmelden_Button");
    }

    [Fact]
    public void SeededCustomerLogsInAndTheNextStartOpensTheAccountList()
    {
        StartPhone();

        string screen = LogIn("4711", "max.muster", "geheim1");

        Assert.StartsWith("== MensaOrderPage", screen.TrimStart());
        Assert.Contains("[Button Portal] Max Muster", screen);
        Quit();
        Assert.StartsWith("== MensaOrderPage", StartPhone().TrimStart());
    }
}
