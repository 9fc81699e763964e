/*
 * Shows a web ordering site in a WebView and decides when to leave it. Shell passes the query
 * values UebsEinAus, tUeberschrift and gwp, and OnAppearing copies them into the BrowserModel view
 * model. OnSizeAllocated tracks the orientation, swaps the shared App screen size when it turns,
 * and sizes the WebView from it. OnNavigating inspects each target URL: it closes back to
 * MensaOrderPage or LoginPage, shows an error, or shows the back button when the target is off the
 * configured domain. The AppShell open flags are static and shared, so each navigation sets one
 * flag first to stop a page being pushed twice.
 */
using Microsoft.Maui.Platform;
using Application = Microsoft.Maui.Controls.Application;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(UebsEinAus), nameof(UebsEinAus))]
[QueryProperty(nameof(tUeberschrift), nameof(tUeberschrift))]
[QueryProperty(nameof(gwp), nameof(gwp))]

public partial class BrowserPage : ContentPage
{
    #region BrowserPage Properties 

    /// <summary>
    /// Decides where CloseWebView_Clicked goes: MensaOrder leads to MensaOrderPage, and any other
    /// value leads to LoginPage.
    /// </summary>
    private WebViewReturnToPage _returnToPage;
    public WebViewReturnToPage ReturnToPage
    {
        get => _returnToPage;
        set
        {
            if (_returnToPage != value)
            {
                _returnToPage = value;
                OnPropertyChanged(nameof(ReturnToPage));
            }
        }
    }

    /// <summary>
    /// Stays true until the first OnSizeAllocated has stored a size, so that first call's
    /// orientation becomes the baseline and causes no swap.
    /// </summary>
    private bool firstround = true;

    private int orientation;
    private int last_orientation;
    /// <summary>
    /// Set and cleared within one OnSizeAllocated call, once the screen size has been swapped and
    /// new dimensions stored.
    /// </summary>
    private bool orientation_changed;
    /// <summary>
    /// Stored in the same units as App.ScreenWidth/ScreenHeight (scaled on iOS), and updated only
    /// on the first allocation or after a rotation.
    /// </summary>
    private double width;
    private double height;

    private System.Windows.Input.ICommand goBackCmd;

    /// <summary>
    /// Wraps BackToBestellseite_Clicked; change notifications go out for both names because
    /// GoBackCommand only forwards to this property.
    /// </summary>
    public System.Windows.Input.ICommand goBackCommand
    {
        get => goBackCmd;
        private set
        {
            if (!Equals(goBackCmd, value))
            {
                goBackCmd = value;
                OnPropertyChanged(nameof(GoBackCommand));
                OnPropertyChanged(nameof(goBackCommand));
            }
        }
    }

    private string? _uebsEinAus;

    /// <summary>
    /// Carries a string from the query; OnAppearing treats null as "false", and Convert.ToBoolean
    /// throws for text other than true/false.
    /// </summary>
    public string UebsEinAus
    {
        get => _uebsEinAus;
        set
        {
            if (!string.Equals(_uebsEinAus, value, StringComparison.Ordinal))
            {
                _uebsEinAus = value;
                OnPropertyChanged(nameof(UebsEinAus));
            }
        }
    }

    private string? _tUeberschrift;
    public string? tUeberschrift
    {
        get => _tUeberschrift;
        set
        {
            if (!string.Equals(_tUeberschrift, value, StringComparison.Ordinal))
            {
                _tUeberschrift = value;
                OnPropertyChanged(nameof(tUeberschrift));
            }
        }
    }

    private int _gwp;

    /// <summary>
    /// Handed unchanged to viewmodel.GotoWhichPage in OnAppearing.
    /// </summary>
    public int gwp
    {
        get => _gwp;
        set
        {
            if (_gwp != value)
            {
                _gwp = value;
                OnPropertyChanged(nameof(gwp));
            }
        }
    }

    public System.Windows.Input.ICommand GoBackCommand => goBackCommand;

    public VorbestellAPP.ViewModels.BrowserModel viewmodel = new ViewModels.BrowserModel();

    #endregion
    #region BrowserPage Methodes

    /// <summary>
    /// Uses MensaOrder as the return target. The spinner started here keeps running until
    /// OnNavigated hides it. An exception is only logged, which can leave the page half set up.
    /// </summary>
    public BrowserPage()
    {
        try
        {
            InitializeComponent();
            ChangeTheme();
            BindingContext = viewmodel;
            Title = App.DefaultTitel;
            BackToBestellseite.Text = VorbestellAPP.Resources.VorbestellAPPRes.browserpage_zurueck;
            goBackCommand = new Command(BackToBestellseite_Clicked);
            BackToBestellseite.Command = viewmodel.GoBackCommand;
            ReturnToPage = WebViewReturnToPage.MensaOrder;
            ActInd.IsVisible = true;
            ActInd.IsRunning = true;
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "BrowserPage", "Konstruktor-1");
        }
    }

    /// <summary>
    /// Same steps as the parameterless constructor, but with an orange background and a
    /// caller-chosen return target.
    /// </summary>
    public BrowserPage(WebViewReturnToPage returnToPage = WebViewReturnToPage.MensaOrder)
    {
        try
        {
            InitializeComponent();
            ChangeTheme();
            BackgroundColor = Colors.Orange;
            BindingContext = viewmodel;
            Title = App.DefaultTitel;
            BackToBestellseite.Text = VorbestellAPP.Resources.VorbestellAPPRes.browserpage_zurueck;
            goBackCommand = new Command(BackToBestellseite_Clicked);
            BackToBestellseite.Command = viewmodel.GoBackCommand;
            ReturnToPage = returnToPage;
            ActInd.IsVisible = true;
            ActInd.IsRunning = true;
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "BrowserPage", "Konstruktor-2");
        }
    }

    private void ChangeTheme()
    {
        #region Farb-Schema Light/Dark

        // Drops the last merged dictionary before adding a theme, so repeated calls replace the
        // theme instead of stacking them; Unspecified falls back to light, and any other value
        // leaves no theme added.
        if (Resources.MergedDictionaries.Count > 0)
            _ = Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());

        switch (App.currentTheme)
        {
            case AppTheme.Unspecified:
                Resources.MergedDictionaries.Add(new Themes.LightTheme());
                break;
            case AppTheme.Light:
                Resources.MergedDictionaries.Add(new Themes.LightTheme());
                break;
            case AppTheme.Dark:
                Resources.MergedDictionaries.Add(new Themes.DarkTheme());
                break;
            default:
                break;
        }

        #endregion Farb-Schema Light/Dark
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);

            // Equal width and height count as portrait.
            orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
            if (firstround) last_orientation = orientation;
            if (!orientation_changed)
                orientation_changed = !(orientation == last_orientation);

            if (orientation_changed)
            {
                // Keeps the shared screen size in the current orientation; for example 1080×2340
                // becomes 2340×1080 after turning to landscape.
                var tmp = App.ScreenHeight;
                var tmw = App.ScreenWidth;
                App.ScreenWidth = tmp;
                App.ScreenHeight = tmw;
                last_orientation = orientation;
            }

            // On iOS the allocated size is scaled up by App.ScreenScale; elsewhere the stored
            // screen size is used, which the swap above already keeps in the current orientation.
            double realwidth = (DeviceHelper.BSIsIOS()) ? App.ScreenScale * width : App.ScreenWidth;
            double realheight = (DeviceHelper.BSIsIOS()) ? App.ScreenScale * height : App.ScreenHeight;

            if ((orientation_changed) || (firstround))
            {
                orientation_changed = false;
                firstround = false;

                this.width = realwidth;
                this.height = realheight;
                // Only ever raises the image scale; a later, smaller height does not reset it.
                if (this.height >= 900) viewmodel.ImgScale = "9";
            }

            var density = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density;

            // Converts to density-independent units and reserves trunc(270/density), capped at
            // 120; at height 2340 and density 3 the result is 780 − 90 = 690, and the width is
            // 1080/3 = 360.
            webView.HeightRequest = Math.Truncate(this.height / density) - Math.Min(120, Math.Truncate(270 / density));
            webView.WidthRequest = Math.Truncate(this.width / density);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnSizeAllocated", "BrowserPage");
        }
    }

    /// <summary>
    /// async void, so exceptions reach only the catch below. The current location is read by script
    /// while the navigation is still pending, so it gives the page being left.
    /// </summary>
    private async void OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        try
        {
            if (sender != null)
            {
                var url_before = await ((WebView)sender).EvaluateJavaScriptAsync("window.location.href");
                if (url_before is not null)
                {
                    // When leaving a blank page, only a jump to Default.aspx is acted on; no other
                    // check runs.
                    if (url_before.Contains("about:blank"))
                    {
                        if (e.Url.Contains("Default.aspx"))
                        {
                            CloseWebView_Clicked();
                        }
                        return;
                    }

                    // The first real page seen fixes the start page and the configured domain, and
                    // later navigations keep those values.
                    if (App.XBrowserPage.Equals(string.Empty))
                        App.XBrowserPage = url_before;
                    if (App.XDomainName.Equals(string.Empty))
                        App.XDomainName = App.GetDomainName(url_before);
                }

                if (e.Url is not null)
                {
                    // 04.04.2024 erkannnt URL-Fuir Abbruch einer Eingabe in MensaOrderPage "ERROR.html"
                    if (e.Url.Contains("Error.html"))
                    {
                        ErrorLogger.ShowErrorLogAsync(true, VorbestellAPP.Resources.VorbestellAPPRes.error_showwebside, "OnNavigating", "BrowserPage1");
                        // If MensaOrderPage is already flagged open, this falls through and the
                        // remaining checks run on the error URL.
                        if (!AppShell.MensaOrderPage_IsOpen)
                        {
                            AppShell.MensaOrderPage_IsOpen = true;
                            _ = Shell.Current.GoToAsync($"../{nameof(MensaOrderPage)}");
                            return;
                        }
                    }
                    // **************************************************************************************
                    // wird die Hauptseite (Default.aspx) aufgerufen, wird die Browserseite geschlossen
                    if (e.Url.Contains("Default.aspx"))
                        CloseWebView_Clicked(); // Seite wird einfach geschlossen
                    // ***********************************************************************************
                    // Blob-, Daten- und Leerseiten werden nicht weiter ausgewertet
                    if ((e.Url.Contains("blob:")) || (e.Url.Contains("Url:")) || (e.Url.Contains("about:blank")) || (e.Url.Contains("data:image")))
                        return;
                    if (e.Url.Contains("data:application"))
                        return;

                    {
                        // Wenn die Seite nicht zu der angegebenen Konfigurations_URL gehört
                        // wird die Schaltfläche "zurück->Bestellung" aktiviert
                        // sonst bleibt sie unsichtbar
                        // Abfrage, ob Domain-Name noch auf der Konfigurations-Domain liegt (ja/nein)
                        var tmpdomain = App.GetDomainName(e.Url);
                        // The back button appears only while the target's domain differs from the
                        // configured one.
                        BackToBestellseite.IsVisible = (!App.XDomainName.Equals(tmpdomain));
                    }
                }
            }
            else
            {
                ErrorLogger.ShowErrorLogAsync(true, VorbestellAPP.Resources.VorbestellAPPRes.error_nonetwork, "OnNavigating", "BrowserPage2");
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "OnNavigating", "BrowserPage3");
        }
    }

    public void ToolbarAction()
    {
    }

    /// <summary>
    /// The flag is set before GoToAsync, so repeated navigating events cannot push the target
    /// twice. "../" pops this page before the target is shown, and LoginPage gets an empty user and
    /// project with Staysigned=true.
    /// </summary>
    public void CloseWebView_Clicked()
    {
        try
        {
            if (ReturnToPage == WebViewReturnToPage.MensaOrder)
            {
                if (!AppShell.MensaOrderPage_IsOpen)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    _ = Shell.Current?.GoToAsync($"../{nameof(MensaOrderPage)}");
                }
            }
            else
            {
                if (!AppShell.LoginPage_IsOpen)
                {
                    AppShell.LoginPage_IsOpen = true;
                    _ = Shell.Current?.GoToAsync($"../{nameof(LoginPage)}?xBenutzername=&Projektnr=&Staysigned=true");
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, nameof(CloseWebView_Clicked), "BrowserPage");
        }
    }

    public void BackToBestellseite_Clicked()
    {
        // Steps back in the WebView's own history, not in Shell navigation.
        webView.GoBack();
    }

    public async void OnNavigated(object sender, WebNavigatedEventArgs e)
    {
        try
        {
            // No case does anything, so the spinner below is hidden whatever the result;
            // exceptions are swallowed.
            switch (e.Result)
            {
                case WebNavigationResult.Success: break;
                case WebNavigationResult.Failure: break;
                case WebNavigationResult.Timeout: break;
                case WebNavigationResult.Cancel: break;
            }

            if (sender != null)
            {
                ActInd.IsRunning = false;
                ActInd.IsVisible = false;
            }
        }
        catch (Exception) { }
    }

    protected override async void OnAppearing()
    {
        // Initialize finishes before the query values are copied, so the view model gets them
        // after its own setup.
        await viewmodel.Initialize();
        base.OnAppearing();

        viewmodel.UebsEinAus = Convert.ToBoolean(UebsEinAus ?? "false");
        viewmodel.tUeberschrift = tUeberschrift ?? "";
        viewmodel.GotoWhichPage = gwp;

    }

    protected override void OnDisappearing()
    {
        // Clears the shared flag so this page can be opened again; nothing in this class sets it
        // to true.
        AppShell.BrowserPage_IsOpen = false;
        base.OnDisappearing();
    }

    #endregion
}
