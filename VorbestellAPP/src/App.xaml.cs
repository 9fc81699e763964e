/*
 * Holds the app-wide static settings and state that pages read and write, and starts the app. The
 * constructor builds the shell, loads stored settings, sends saved log files and queues
 * navigation: a preference-key count at or below a minimum sends the user to the login page,
 * anything more to the order page. OnStart clears the current project, resets the card expiry
 * time, requests push access on a worker thread and checks the store for a newer version. OnSleep
 * and OnResume toggle SleepTimer. The static service members either forward to helpers or throw
 * NotImplementedException.
 */
using System.Globalization;
using VorbestellAPP.Helpers;
using VorbestellAPP.Services;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Views;
using Shiny;
using Shiny.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Shiny.Push;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.Xaml.Diagnostics;

namespace VorbestellAPP
{
    public partial class App : Application
    {
        
        public static string appleAppStoreUrl = "https://apps.apple.com/gb/app/lunch-time/idYOUR_APP_STORE_ID";
        public static string googlePlayMarketUrl = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
        public static string MTCnterUrl = "https://www.vendor.example/CenterService/Zentrale/Rest/Api";
        public static string EbonUrl = "https://vendor.example/Publish/BON/BON_VIEW.aspx";
        // Farbe Schwarz
        public static Color Black = Colors.Black;
        public static string ess_key = "YOUR_ESS_SERVICE_KEY";

        public static string BackGImage = "bgiphone.png";
        public static Microsoft.Maui.Controls.IVisual AppDesign = Microsoft.Maui.Controls.VisualMarker.Default;
        public static CultureInfo appLanguage;

     
        public static string firebasetoken = "";

        public static bool Update_firebasetoken = false;

        public static string DayStates;

        public static string CalendarSinceVersion = "1.0";

        public static string GuidFromActTeilnehmer = "";

        /// <summary>
        /// Evaluated once, when the type is initialized: one hour before that moment, in UTC, as
        /// "yyyy-MM-dd HH:mm:ss". For example, a start at 12:30:00 UTC gives "…11:30:00".
        /// </summary>
        public static string xLastUpdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");

        public static Ess_order EssOrderFromActTeilnehmer = null;

        public static SendAvatarCommandPars AvatarPars = null;

        public static Ess_order KontoBearbeitenPars = null;

        public enum eGotoWhichPage
        {
            MensaOrderPage,
            CreateCalendarPage
        };
        public static ImageSource CalendarAvatarSource = "avatar.png";
        //Push_Notification

        public static bool ShowPushnotificationPopup = false;

        public static string Notifyprovider = "FCM";

        public static double LogFileVersion = 0;

        /// <summary>
        /// timeDiffDownloadCardnr is computed from this value once, during static initialization,
        /// as 15 - 5 = 10. Assigning delaytime later does not change it.
        /// </summary>
        public static int delaytime = 15;

        /// <summary>
        /// Remaining seconds of a card at or below which the card timer fetches it again.
        /// </summary>
        public static int timeDiffDownloadCardnr = delaytime - 5;

        public enum ArtUrl
        {
            APP,
            EBON,
            CALENDAR,
            CONSUMER
        };


        public static string GuidAktuellesProjekt = "";


        public enum DeviceOrientations
        {
            Portrait, Landscape, Undefined
        }

        public static string XDomainName = string.Empty;
        public static string XBrowserPage = string.Empty;

        /// <summary>
        /// The comparisons are exact and case-sensitive, so "iOS" and "IOS" both map to "IOS", but
        /// "ios" falls through to "Android". Any unknown platform name also yields "Android". A
        /// null argument throws, because it is not caught here.
        /// </summary>
        public static string GetDeviceType(string xdev)
        {
            if (xdev.CompareTo("UWP") == 0 || (xdev.CompareTo("Windows") == 0))
                return "Windows";

            if (xdev.CompareTo("iOS") == 0 || (xdev.CompareTo("IOS") == 0))
                return "IOS";

            return "Android";
        }

        /// <summary>
        /// Returns only the host part, or an empty string if parsing fails; the failure is logged.
        /// </summary>
        public static string GetDomainName(string Url)
        {
            string domainname = string.Empty;

            try
            {
                if (!Url.Contains("://"))
                    Url = "https://" + Url;

                Uri myUri = new Uri(Url);
                if (myUri != null)
                    return myUri.Host;
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "GetDomainName", "App");
            }
            return domainname;
        }
        public static Page XMensaOrderPage = null;

        public static ViewModels.
            MensaOrderViewModel _viewModel;



        public static AppTheme currentTheme = AppTheme.Light;
        public static string security_value = "";
        public static string IconFontFamily = "";
        public static string DefaultTitel = "lunch:time";
        public static readonly Color LightMenuColor = Colors.White;
        public static readonly Color LightMenuTextColor = Black;
        public static readonly Color DarkMenuColor = Black;
        public static readonly Color DarkMenuTextColor = Colors.White;
        public static readonly Color DefaultBorderColor = Color.FromRgb(189, 187, 187);
        //Green
        public static readonly Color RennoLioGruen = Color.FromArgb("#5bb75b");
        public static readonly Color DefaultPlaceholderColor = Color.FromArgb("#030303");
        public static readonly Color DefaultTextColor = Black;
        public static readonly Color DefaultPageBackgroundColor = Colors.Transparent;

        /// <summary>
        /// Stores the theme the system requests. The switch currently takes no action in any case.
        /// </summary>
        public static void GetCurrentTheme()
        {
            currentTheme = Microsoft.Maui.Controls.Application.Current.RequestedTheme;

            switch (currentTheme)
            {
                case AppTheme.Unspecified:
                    break;
                case AppTheme.Light:
                    break;
                case AppTheme.Dark:
                    break;
            }
        }

        public App(ITodoService<Ess_base> service)
        {

            try
            {
                InitializeComponent();

                _todoService = service;
                // The shell's constructor registers the routes, so it must exist before the
                // GoToAsync calls below run.
                MainPage = new AppShell();

                Shell.SetBackButtonBehavior(this, new BackButtonBehavior
                {
                    IsEnabled = false
                });

                // The same icon font is referenced differently on each platform: iOS uses the
                // family name alone, Android uses a Fonts path, and every other platform uses an
                // Assets path. Both path forms carry the "#family" suffix.
                IconFontFamily =
                    DeviceHelper.BSIsIOS()
                        ? "ess_icon_font"
                        : DeviceHelper.BSIsAndroid()
                            ? "Fonts/ess_icon_font.ttf#ess_icon_font"
                            : "Assets/Fonts/ess_icon_font.ttf#ess_icon_font";

                Microsoft.Maui.Controls.Application.Current.MainPage = MainPage;

                DictionaryHelper.ReadOldDictionary();
                DictionaryHelper.MakeSecurityIfNeeded();

                ErrorLogger.SendAllLogfilesToServer();

                appLanguage = CultureInfo.CurrentUICulture;
               
                DependencyService.Register<MockDataStore>();

                // The heading size is 30 on tablets and 16 otherwise.
                UeberschriftFontSize = DeviceHelper.DeviceIsTablet() ? 30 : 16;
                VersionTracking.Track();

                GetCurrentTheme();

                int sum = DictionaryHelper.CountPreferenceKeys();

                int anzPreferenz = DictionaryHelper.CountMinAnz();

                // For example, if the minimum is 3 and only 3 keys are stored, the login page
                // opens. With 4 or more keys, the order page opens instead.
                if (sum <= anzPreferenz)
                {
                    if (!AppShell.LoginPage_IsOpen)
                    {
                        // The flag is set before the dispatch. A second pass then does not queue
                        // the same page again while the first navigation is pending.
                        AppShell.LoginPage_IsOpen = true;

                        // Shell.Current exists once the window does, so the navigation is queued
                        // on the dispatcher; a navigation failure does not reach the catch below.
                        Dispatcher.Dispatch(() => Shell.Current?.GoToAsync("LoginPage?xBenutzername=&Projektnr=&Staysigned=true"));
                    }
                }
                else
                {
                    if (!AppShell.MensaOrderPage_IsOpen)
                    {
                        AppShell.MensaOrderPage_IsOpen = true;

                        Dispatcher.Dispatch(() => Shell.Current?.GoToAsync("MensaOrderPage"));
                    }
                }

            }
            catch (Exception ex)
            {
                // The async logger is started without being awaited, because a constructor cannot
                // await.
                ErrorLogger.ShowErrorLogAsync(false, ex.Message, "App", "Konstruktor");
            }
        }

        /// <summary>
        /// RequestAccess asks the push manager for permission. The token is stored and sent,
        /// together with the saved security value, only when access is Available and the token
        /// differs from the one held in memory. Because firebasetoken starts empty, the first
        /// available non-empty token in a process is always stored and sent. Any exception is
        /// swallowed.
        /// </summary>
        public class PushRegistration
        {
            public async Task CheckPermission()
            {
                try
                {
                    var access = await Host.Current.Services
                        .GetService<IPushManager>()
                        .RequestAccess();

                    if (access.Status == AccessState.Available)
                    {
                        string t = access.RegistrationToken;
                        if (!App.firebasetoken.Equals(t))
                        {
                            App.firebasetoken = t;
                            Helpers.DictionaryHelper.SaveFirebaseToken(t);

                            string sec = Helpers.DictionaryHelper.Getsecurity();
                            Helpers.PushNotificationHelpers.SendTokenToServer(App.firebasetoken, sec);
                        }
                    }
                }
                catch { }
            }

        }




        public static DateTime? XCardAblaufdatum = DateTime.Now.ToUniversalTime();

        public static GetKartenNrCommandPar Save_xCommand = null;

        /// <summary>
        /// The push check runs on the thread pool, so waiting for the permission answer does not
        /// hold up startup.
        /// </summary>
        protected override void OnStart()
        {

            GuidAktuellesProjekt = "";

            XCardAblaufdatum = DateTime.Now.ToUniversalTime();
            Task.Run(async () => {
                try
                {
                    await new PushRegistration().CheckPermission();
                }
                catch
                {
                }
            });

            // This is an async void method, so OnStart returns at once; its exceptions are caught
            // inside the method rather than here.
            CheckForNewVersion();


        }

        /// <summary>
        /// Prompts the user only when the service reports a newer store version and the platform is
        /// not Windows. Answering yes opens the Apple store link on iOS and the Google Play link
        /// otherwise. Any error is logged.
        /// </summary>
        private async void CheckForNewVersion()
        {
            try
            {
                await _todoService.CheckForNewVersion();
                if (_todoService.GetRetNewVersionInStore())
                {
                    string os = GetDeviceType(Microsoft.Maui.Devices.DeviceInfo.Platform.ToString());
                    if (!os.Equals("Windows"))
                    {
                        if (await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(VorbestellAPP.Resources.VorbestellAPPRes.new_version__title,
                                        VorbestellAPP.Resources.VorbestellAPPRes.new_version__message, VorbestellAPP.Resources.VorbestellAPPRes.wort_ja, VorbestellAPP.Resources.VorbestellAPPRes.wort_nein).ConfigureAwait(false) == true)
                        {
                            await Launcher.TryOpenAsync(os == "IOS" ? appleAppStoreUrl : googlePlayMarketUrl).ConfigureAwait(false);

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "CheckForNewVersion", "App");
            }
        }

        public static double UeberschriftFontSize;

        public static float ScreenWidth = 0.0f;
        public static float ScreenHeight = 0.0f;
        public static float ScreenScale = 1.0f;
        public static float NativeScale = 1.0f;
        public static int AnzUser = 0;

        #region Werte und Aufrufe des Mensa-Dienstes (IMensaGetSetService)
        /// <summary>
        /// A shared key-value store with no locking. GetUniversalValue returns null for a key that
        /// was never set, and the dynamic result lets callers use the value without a cast.
        /// </summary>
        static readonly Dictionary<string, object> UniversalValues = new();

        public static dynamic GetUniversalValue(string key) => UniversalValues.GetValueOrDefault(key);

        public static void SetUniversalValue(string key, object value) => UniversalValues[key] = value;

        /// <summary>
        /// The density is read from the main display on every access, not cached.
        /// </summary>
        public static double ScreenPresentationDensity => DeviceDisplay.Current.MainDisplayInfo.Density;

        // The push token is kept where the rest of the app keeps it; the centre server takes it with the login.
        public static Task<string?> SendTokenToServerAsync(string token)
        {
            // The result is the same token, wrapped in an already completed task. The security
            // value is read from stored preferences under the key "security".
            PushNotificationHelpers.SendTokenToServer(token, DictionaryHelper.GetValueOfKey("security"));
            return Task.FromResult<string?>(token);
        }

        /// <summary>
        /// Opens the mail composer once per message, in list order, waiting for each one. An empty
        /// list returns immediately. The result is always an empty string.
        /// </summary>
        public static async Task<string> SendPasswordLinkToEmail(List<EmailMessage> messages)
        {
            foreach (EmailMessage message in messages)
                await Email.Default.ComposeAsync(message);
            return "";
        }

        // The centre server of this app has no calls for these.
        public static Task<string?> SendAgreementToServerAsync() => throw new NotImplementedException();
        public static Task DeleteTeilnehmer(List<UserItem> users, int iPeID) => throw new NotImplementedException();
        public static Task<List<UserItem>?> RegisterUser(UserInfo user) => throw new NotImplementedException();
        public static Task<int> SendText() => throw new NotImplementedException();
        public static Task<int> GetMensaPerson(int iPeID) => throw new NotImplementedException();
        public static Task<UserItem?> GetMensaUser(int iPeID) => throw new NotImplementedException();
        #endregion

        public static bool AppWurdeGestartet = true;

        public static bool StopTimer = false;

        public static bool SleepTimer = false;

        /// <summary>
        /// SleepTimer is true while the app is in the background, and OnResume clears it again.
        /// </summary>
        protected override void OnSleep()
        {
            base.OnSleep();
            SleepTimer = true;
        }
        protected override void OnResume()
        {
            base.OnResume();
            SleepTimer = false;
           
        }

        public static PermissionStatus CameraPerm = PermissionStatus.Unknown;

        /// <summary>
        /// Assigned in the constructor. CheckForNewVersion uses it, so it must not be called before
        /// the App is constructed.
        /// </summary>
        public static Services.ITodoService<Ess_base> _todoService;
    }
}
