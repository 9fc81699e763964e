/*
 * Sets up the Shell. It registers the routes behind the string navigation used elsewhere, such as
 * "LoginPage" and "MensaOrderPage", and replaces the last merged resource dictionary with a light
 * or dark theme chosen from App.currentTheme. Static flags record which pages are open, and static
 * popup page instances are created once and reused. A pending ticket can be handed over a single
 * time. The file also defines a flyout page with a float WidthRatio bindable property, and
 * constants for a local REST endpoint and the centre server.
 */
using System.Linq;
using VorbestellAPP.Themes;
using VorbestellAPP.Views;

namespace VorbestellAPP;

public partial class AppShell : Shell
{
    //Merke in welchen Pages die Flyoutmenues geöffnet sind oder nicht
    public static bool Selbstregistrierung_IsOpen = false;
    public static bool BrowserPage_IsOpen = false;
    public static bool BrowserPageExtern_IsOpen = false;
    public static bool BrowserPageConsumer_IsOpen = false;
    public static bool MensaOrderPage_IsOpen = false;
    public static bool LoginPage_IsOpen = false;
    public static bool MainPage_IsOpen = false;
    public static bool Rechtliches_IsOpen = false;
    public static bool Einstellungen_IsOpen = false;
    public static bool CreateCalendarPage_IsOpen = false;
    public static bool AvatarVerwaltenPage_IsOpen = false;
    public static bool KontoBearbeitenPage_IsOpen = false;

    //Merke die Popupseiten zum wiederverwenden der Seiten
    public static AvatarVerwaltenPage AvatarPopupPage = new AvatarVerwaltenPage();
    public static BrowserPopupPage XBrowserPopupPage = new BrowserPopupPage();
    public static ErklaerungLoginPage XErklaerungLoginPage = new ErklaerungLoginPage();
    public static KontoBearbeitenPage KontoBearbeitenPopupPage = new KontoBearbeitenPage();

    //Merke ein Ticket (Projektnummer und Ticket), das die LoginPage beim Erscheinen übernimmt
    static Tickets PNR_Ticket = null;
    /// <summary>
    /// True while a ticket waits. GetPNRAnstehend clears the ticket when it hands it over.
    /// </summary>
    public static bool PNR_anstehend => PNR_Ticket != null;

    /// <summary>
    /// Hands the pending ticket over once: Item1 is the ticket, Item2 the project number.
    /// </summary>
    public static (string, string) GetPNRAnstehend()
    {
        // The ticket is cleared before the values are returned, so a second call finds nothing.
        // Precondition: PNR_anstehend must be true, or t is null and reading t.Ticket throws.
        Tickets t = PNR_Ticket;
        PNR_Ticket = null;
        return (t.Ticket, t.PROJEKTNUMMER);
    }
    
    public AppShell()
    {
        try
        {
            InitializeComponent();

            // Route names must match the strings passed to GoToAsync. For example,
            // "LoginPage?xBenutzername=&…" resolves through "LoginPage", and the text after "?"
            // becomes query parameters.
            Routing.RegisterRoute("LoginPage", typeof(LoginPage));
            Routing.RegisterRoute("MensaOrderPage", typeof(MensaOrderPage));
            Routing.RegisterRoute("Rechtliches", typeof(Rechtliches));
            Routing.RegisterRoute("BrowserPage", typeof(BrowserPage));
            Routing.RegisterRoute("BrowserPageExtern", typeof(BrowserPageExtern));
            Routing.RegisterRoute("BrowserPageConsumer", typeof(BrowserPageConsumer));
            Routing.RegisterRoute("MainPage", typeof(MainPage));
            Routing.RegisterRoute("CreateCalendarPage", typeof(CreateCalendarPage));
            Routing.RegisterRoute("Selbstregistrierung", typeof(Selbstregistrierung));
            Routing.RegisterRoute("AvatarVerwaltenPage", typeof(AvatarVerwaltenPage));
            Routing.RegisterRoute("KontoBearbeitenPage", typeof(KontoBearbeitenPage));

            // Removes the last merged dictionary before the theme is added, so constructing the
            // shell again does not stack a second theme. Unspecified falls back to the light
            // theme.
            if (Resources.MergedDictionaries.Count > 0)
                Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());

            Microsoft.Maui.Controls.NavigationPage.SetHasNavigationBar(this, false);


            switch (App.currentTheme)
            {
                case AppTheme.Unspecified:
                    Resources.MergedDictionaries.Add(new LightTheme());
                    break;
                case AppTheme.Light:
                    Resources.MergedDictionaries.Add(new LightTheme());
                    break;
                case AppTheme.Dark:
                    Resources.MergedDictionaries.Add(new DarkTheme());
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "AppShell", "Konstruktor");
        }

    }

}

public class MyFlyoutPage : FlyoutPage
{

    /// <summary>
    /// Instance field initializers run after static initialization, so this already holds the
    /// registered DrawerWidthProperty.
    /// </summary>
    private BindableProperty _widthRatioProperty = DrawerWidthProperty;

    /// <summary>
    /// Registered under the name "WidthRatio" with type float and the default 0.2f.
    /// </summary>
    public static readonly BindableProperty DrawerWidthProperty = BindableProperty.Create(
        "WidthRatio",
        typeof(float),
        typeof(MyFlyoutPage),
        0.2f,
        BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
        });

    public float WidthRatio
    {
        get { return (float)GetValue(WidthRatioProperty); }
        set
        {
            // Skips SetValue and the change notification when the value is unchanged.
            if (WidthRatio == value)
                return;
            SetValue(WidthRatioProperty, value);
            OnPropertyChanged();
        }
    }

    public BindableProperty WidthRatioProperty
    {
        get { return _widthRatioProperty; }
        private set
        {
            if (Equals(_widthRatioProperty, value))
                return;
            _widthRatioProperty = value;
            OnPropertyChanged("WidthRatio");
            OnPropertyChanged("WidthRatioProperty");
        }
    }
}

public class MyButtonClass : Button
{
}

public static class Constants
{
    public static string keyProjektNr = "ProjektNR";

    public static string LocalhostUrl = DeviceInfo.Platform == DevicePlatform.Android ? "10.0.2.2" : "localhost";


    //TESTING
    public static string Scheme = "https";

    public static string Port = "5001";

    /// <summary>
    /// The doubled braces leave a literal {0} in the string, to be filled later by string.Format.
    /// </summary>
    public static string RestUrl =
        $"{Scheme}://{LocalhostUrl}:{Port}/api/todoitems/{{0}}";

    /// <summary>
    /// These values repeat the matching static fields on App, so changing one copy leaves the other
    /// unchanged.
    /// </summary>
    public static string MTCnterUrl = "https://www.vendor.example/CenterService/Zentrale/Rest/Api";
    public static string ess_key = "YOUR_ESS_SERVICE_KEY";
    public static string appleAppStoreUrl = "https://apps.apple.com/gb/app/lunch-time/idYOUR_APP_STORE_ID";
    public static string googlePlayMarketUrl = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
    public static string Web_Create_Login = "/App/CustomerCreateLogin";
}
