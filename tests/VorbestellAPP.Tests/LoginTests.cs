/*
 * Checks a login with seeded data, and that once an account is stored the next start opens the
 * account list instead of LoginPage.
 */
namespace VorbestellAPP.Tests;

public class LoginTests : PhoneTestBase
{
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
