/*
 * Hosts a WebView and steers the app back to the MensaOrderPage through Shell navigation when the
 * web content reports an error, a logout page or a second blank page. It also records the first
 * loaded address and its domain into shared App state. OnSizeAllocated detects orientation and
 * device idiom changes from the allocated size, keeps App.ScreenWidth and App.ScreenHeight matched
 * to the current orientation, and sizes the WebView. Both OnSizeAllocated and OnAppearing push
 * rotation, anchor and scale values from the Set* methods into the view model. The AppShell open
 * flags are shared with other pages to keep the same navigation from being issued twice.
 */
using System;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Networking;
using VorbestellAPP.Resources;
using VorbestellAPP.ViewModels;

namespace VorbestellAPP.Views;
[QueryProperty(nameof(Orientation), "Orientation")]
public partial class BrowserPageConsumer : ContentPage
{
    //******************************************
    #region Properties
    string _orientationQuery;
    /// <summary>
    /// Filled from the Shell query parameter "Orientation". The Set* methods parse it with
    /// Convert.ToInt16 and compare it with App.DeviceOrientations.Portrait; a null or empty value
    /// makes each of them return its neutral default.
    /// </summary>
    public string Orientation
    {
        get { return _orientationQuery; }
        set
        {
            // Ordinal comparison returns early on an identical string, so OnPropertyChanged fires
            // only for a real change.
            if (string.Equals(_orientationQuery, value, StringComparison.Ordinal))
                return;
            _orientationQuery = value;
            OnPropertyChanged();
        }
    }

    #endregion
	//******************************************
	#region Variablen
    public BrowserConsumerModel viewmodel = new BrowserConsumerModel();

    /// <summary>
    /// Orientation computed from the latest OnSizeAllocated call, stored as the int value of
    /// App.DeviceOrientations.
    /// </summary>
    int orientation;
    /// <summary>
    /// Stays true until the first OnSizeAllocated pass, which uses the current orientation as the
    /// baseline and forces the layout block to run.
    /// </summary>
    bool firstround = true;
    int last_orientation = (int)App.DeviceOrientations.Portrait;
    /// <summary>
    /// Latches to true when a change is seen and is cleared only inside the layout block of
    /// OnSizeAllocated.
    /// </summary>
    bool orientation_changed = false;
    bool deviceIdiom_changed = false;
    /// <summary>
    /// Idiom captured when the page is created; OnSizeAllocated compares it with DeviceInfo.Idiom
    /// to detect a device change.
    /// </summary>
    Microsoft.Maui.Devices.DeviceIdiom xdevice = DeviceInfo.Idiom;
    private double width;
    private double height;

    #endregion

    /// <summary>
    /// The first about:blank is tolerated; a later one is treated as an error and closes the page.
    /// </summary>
    bool first_about_blank = true;
    //******************************************
    #region Konstruktor
    // Konstruktor
    public BrowserPageConsumer()
    {
        // Exceptions during setup are logged and not rethrown, so construction of the page still
        // completes.
        try
        {
            InitializeComponent();
            viewmodel.Horizontal_Opt = LayoutOptions.Center;
            BindingContext = viewmodel;
            Title = App.DefaultTitel;
            // The activity indicator runs from construction until OnNavigated hides it.
            ExternActInd.IsVisible = true;
            ExternActInd.IsRunning = true;
            first_about_blank = true;
            }

        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, $"BrowserPageConsumer", "Konstruktor");
        }
    }

    #endregion

    //******************************************
    #region Events
    private async void OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        try
        {
            if (sender != null)
            {
                // letzte Seitenadresse ermitteln und gegebenesfalls Domainname definieren
                string currentUrl = await ((WebView)sender).EvaluateJavaScriptAsync("window.location.href");

                if (currentUrl is not null)
                {
                    // Leerseite kommt auf Smart
                    if (currentUrl.Contains("about:blank"))
                    {
                        // Example: the first blank page only clears the flag and returns; a second
                        // blank page logs error_keinspeiseplan and returns to the MensaOrderPage.
                        if (first_about_blank)
                        {
                            first_about_blank = false;
                            return;
                        }
                        else
                        {
                            ErrorLogger.ShowErrorLogAsync(true, $"{VorbestellAPPRes.error_keinspeiseplan}", $"OnNavigating", "BrowserPage1");
                            CloseWebView_Clicked();
                            return;
                        }

                }
                    else
                    {
                        // Only the first non-blank address is stored, because the check requires
                        // the value to still be empty.
                        if (App.XBrowserPage.Equals(string.Empty))
                        {
                            App.XBrowserPage = currentUrl;
                        }

                        // Domainname ermitteln und speichern
                        if (App.XDomainName.Equals(string.Empty))
                            App.XDomainName = App.GetDomainName(currentUrl);
                    }
                }

                // From here on the navigation target is checked, not the current document.
                if (e.Url is not null)
                {
                    if (e.Url.Contains("Error.html"))
                    {
                        ErrorLogger.ShowErrorLogAsync(true, $"{VorbestellAPPRes.error_showwebside}", "OnNavigating", "BrowserPage1");

                        // The shared flag keeps a second event from pushing the same navigation
                        // again; if the flag is already set, checking continues with the rules
                        // below.
                        if (AppShell.MensaOrderPage_IsOpen == false)
                        {
                            AppShell.MensaOrderPage_IsOpen = true;
                            // GoToAsync is not awaited, so this handler returns while the Shell
                            // navigation is still running.
                            Shell.Current.GoToAsync("../MensaOrderPage");
                            return;
                        }
                    }

                    // After the logout page the page closes, and checking continues. Repeat calls
                    // do nothing because CloseWebView_Clicked sets the open flag.
                    if (e.Url.Contains("Default.aspx"))
                    {
                        // Eigene Seite nach Logout aktuallisieren beziehungsweise repositionieren
                        CloseWebView_Clicked();
                    }

                    // Behandlung einiger Spezialfälle, 
                    if (e.Url.Contains("blob:") || e.Url.Contains("Url:") || 
                        e.Url.Contains("about:blank") || e.Url.Contains("data:image"))
                        return; 

                    // Any other target except data:application URLs is passed to App.GetDomainName
                    // before returning.
                    if (!e.Url.Contains("data:application"))
                    {
                            App.GetDomainName(e.Url);
                            return;
                    }
                }
            }
            else
            {
                // A null sender is reported with the no-network message.
                ErrorLogger.ShowErrorLogAsync(true, $"{VorbestellAPPRes.error_nonetwork}", $"OnNavigating", "BrowserPageExtern1");
            }
        }

        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, $"{ex.Message}", $"OnNavigating", "BrowserPageExtern2");
        }
    }

    /// <summary>
    /// Navigates to the relative route "../MensaOrderPage" only while no MensaOrderPage is marked
    /// open. The flag is set before the call, so repeated triggers from OnNavigating do nothing.
    /// This page's own open flag is cleared at the same time.
    /// </summary>
    public void CloseWebView_Clicked()
    {
        try
        {
            if (AppShell.MensaOrderPage_IsOpen == false)
            {
                AppShell.MensaOrderPage_IsOpen = true;
                AppShell.BrowserPageConsumer_IsOpen = false;
                Shell.Current?.GoToAsync("../MensaOrderPage");
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, $"{ex.Message}", "CloseWebView_Clicked", "BrowserPageExtern");
        }
    }

    /// <summary>
    /// Button zurück
    /// </summary>
    public void BackToBestellseite_Clicked()
    {
        // Clears this page's open flag and steps back in the WebView's own history instead of
        // navigating the Shell.
        AppShell.BrowserPageConsumer_IsOpen = false;
        webView.GoBack();
    }

    public async void OnNavigated(object sender, WebNavigatedEventArgs e)
    {
        try
        {
            switch (e.Result)
            {
                case WebNavigationResult.Success:
                    break;
                case WebNavigationResult.Failure:
                    break;
                case WebNavigationResult.Timeout:
                    break;
                case WebNavigationResult.Cancel:
                    break;
            }

            if (sender != null)
            {
                // The indicator is hidden after every result, including Failure and Timeout.
                ExternActInd.IsRunning = false;
                ExternActInd.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnNavigated", $"BrowserPageConsumer");
        }
    }
    #endregion

    /// <summary>
    /// Returns 0 or 90 degrees. On a wider-than-tall screen, Portrait gives 90; on a taller screen,
    /// Portrait gives 0. A value that cannot be parsed as Int16 throws inside the try and yields 0.
    /// </summary>
    private double SetRotation()
    {
        if (string.IsNullOrEmpty(this.Orientation))
            return 0;

        try
        {
            if (App.ScreenWidth > App.ScreenHeight)
            {
                return (Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 90 : 0);
            }
            else
            {
                return (Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 0 : 90);
            }
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// On a wide screen, Portrait gives 0.28 and any other value gives -0.30. On a tall screen, a
    /// band is chosen from ScreenWidth using a tablet or phone table, and that band is used only
    /// when Orientation is not Portrait. Example: a phone with width 1080 and height 2029 gives
    /// 0.28, while width 1080 and height 2340 gives 0.22.
    /// </summary>
    private double SetAnchorX()
    {
        double anchorX = 0;
        if (string.IsNullOrEmpty(this.Orientation))
            return 0.25;

        try
        {
            if (App.ScreenWidth > App.ScreenHeight)
            {
                return Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 0.28 : -0.30;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    // Bounds are tested in ascending order, so the first match wins. Example: a
                    // tablet with width 1800 and height 2124 gives 0.37, and with height 2000
                    // gives 0.27.
                    if (App.ScreenWidth <= 720)
                        anchorX = 0.22;
                    else if (App.ScreenWidth <= 1600)
                        anchorX = 0.27;
                    else if (App.ScreenWidth <= 1900)
                        anchorX = App.ScreenHeight == 2124 ? 0.37 : 0.27;
                    else if (App.ScreenWidth < 2100)
                        anchorX = 0.32;
                    else
                        anchorX = 0.27;
                }
                else
                {
                    if (App.ScreenWidth <= 720)
                        anchorX = 0.22;
                    else if (App.ScreenWidth <= 1080)
                        anchorX = App.ScreenHeight == 2029 ? 0.28 : 0.22;
                    else if (App.ScreenWidth <= 1200)
                        anchorX = 0.22;
                    else if (App.ScreenWidth <= 1350)
                        anchorX = 0.34;
                    else if (App.ScreenWidth <= 1700)
                        anchorX = 0.20;
                    else if (App.ScreenWidth <= 2200)
                        anchorX = 0.27;
                    else
                        anchorX = 0.20;
                }

                return Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 0.28 : anchorX;
            }
        }
        catch (Exception ex)
        {
            return 0.25;
        }
    }

    /// <summary>
    /// Follows the same pattern as SetAnchorX: on a wide screen, Portrait gives 0.25 and other
    /// values give 0. On a tall screen, the value comes from the width bands unless Orientation is
    /// Portrait.
    /// </summary>
    private double SetAnchorY()
    {
        double anchorY = 0;
        if (string.IsNullOrEmpty(this.Orientation))
            return 0.25;

        try
        {
            if (App.ScreenWidth > App.ScreenHeight)
            {
                return Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 0.25 : 0;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    anchorY = (App.ScreenWidth <= 1200 ? 0.28 : App.ScreenWidth <= 1900 ? (App.ScreenHeight < 2150 ? 0.32 : 0.285) : App.ScreenWidth < 2100 ? 0.32 : 0.30);
                }
                else
                {
                    // Example: a phone with width 1080 and height 2400 gives 0.215. Width 1300
                    // fails the 1200 bound and passes the 1350 bound, so it gives 0.35.
                    anchorY = App.ScreenWidth <= 1080 ? (App.ScreenHeight >= 2400 ? 0.215 : 0.24) : (App.ScreenWidth <= 1200 ? 0.235 : (App.ScreenWidth < 1350 ? 0.35 : (App.ScreenWidth <= 1700 ? 0.23 : (App.ScreenWidth <= 2200 ? 0.26 : (0.23)))));
                }
                return Convert.ToInt16(this.Orientation) == (int)App.DeviceOrientations.Portrait ? 0.25 : anchorY;
            }
        }
        catch (Exception ex)
        {
            return 0.25;
        }
    }

    /// <summary>
    /// Depends on ScreenHeight, and on Orientation only through the empty check. On a wide screen
    /// the value is 1.
    /// </summary>
    private double SetViewScaleX()
    {
        if (string.IsNullOrEmpty(this.Orientation))
            return 1;

        try
        {
            if (App.ScreenWidth > App.ScreenHeight)
            {
                return 1;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    // Example: a tablet with height 2100 falls below 2161 and gives 0.9. Every
                    // height of 2900 and above gives 1.7.
                    return App.ScreenHeight < 1480 ? 1.6 : App.ScreenHeight < 2000 ? 1.4 : App.ScreenHeight < 2161 ? 0.9 : App.ScreenHeight < 2400 ? 1.2 : App.ScreenHeight < 2900 ? 1.3 : App.ScreenHeight < 3650 ? 1.7 : 1.7;
                }
                else
                {
                    return App.ScreenHeight < 1480 ? 1.6 : App.ScreenHeight < 1800 ? 1.06 : App.ScreenHeight < 2100 ? 1.25 : App.ScreenHeight < 3700 ? 1.7 : App.ScreenHeight < 3800 ? 1.5: 1.7;
                }
            }
        }
        catch (Exception ex)
        {
            return 1;
        }
    }

    /// <summary>
    /// Depends on ScreenWidth, with one tablet case that also checks ScreenHeight. On a wide screen
    /// the value is 1.
    /// </summary>
    private double SetViewScaleY()
    {
        if (string.IsNullOrEmpty(Orientation))
            return 1;

        try
        {
            if (App.ScreenWidth > App.ScreenHeight)
            {
                return 1;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    // Example: a tablet with width 1800 and height 2124 gives 1.6; the same width
                    // with any other height gives 1.73.
                    return App.ScreenWidth <= 720 ? 1.7 :  App.ScreenWidth <= 1200 ? 1.73 : App.ScreenWidth <= 1300 ? 1.74 : App.ScreenWidth <= 1600 ? 1.73
                        : App.ScreenWidth < 1700 ? 1.75 : App.ScreenWidth < 1900 && App.ScreenHeight == 2124 ? 1.6 : 1.73;
                }
                else
                {
                    return App.ScreenWidth <= 720 ? 1.7 : App.ScreenWidth <= 1200 ? 1.73 : App.ScreenWidth <= 1350 ? 1.58 : App.ScreenWidth < 1700 ? 1.73 : 1.73;
                }
            }
        }
        catch (Exception ex)
        {
            return 1;
        }
   }

    //******************************************
    #region Events
    protected async override void OnAppearing()
    {
        // Because the method is async void, the transforms below are applied only after Initialize
        // completes, which is after the page has started appearing.
        await viewmodel.Initialize();
        base.OnAppearing();

        viewmodel.AnchorX = SetAnchorX();
        viewmodel.AnchorY = SetAnchorY();
        viewmodel.Rotation = SetRotation();
        viewmodel.ViewScaleX = SetViewScaleX();
        viewmodel.ViewScaleY = SetViewScaleY();
    }

    protected override void OnDisappearing()
    {
        // Clears the open flag so the next navigation to this page is not treated as a duplicate.
        AppShell.BrowserPageConsumer_IsOpen = false;
        base.OnDisappearing();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);
            // Orientation comes from the allocated size, not from App.ScreenWidth and
            // App.ScreenHeight.
            orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;

            // On the first pass the baseline equals the current orientation, so that pass never
            // counts as a rotation.
            if (firstround)
                last_orientation = orientation;

            // erkennen ob sich die Orientierung geändert hat
            if (orientation_changed == false)
                orientation_changed = orientation == last_orientation ? false : true;

            // prüfen ob Gerätewechsel stattgefunden hat
            if (deviceIdiom_changed == false)
                deviceIdiom_changed = xdevice == DeviceInfo.Idiom ? false : true;

            // After an idiom change, the pixel size is re-read from the Android display metrics,
            // replacing the swapped values.
            if (deviceIdiom_changed == true)
            {
                xdevice = DeviceInfo.Idiom;
                var context = global::Android.App.Application.Context;
                App.ScreenWidth = context.Resources.DisplayMetrics.WidthPixels;
                App.ScreenHeight = context.Resources.DisplayMetrics.HeightPixels;
            }

            // bei Orientierungswechsel Sondervariablen umdrehen
            if (orientation_changed == true)
            {
                // The swap is skipped when the metrics were just re-read. Example: 1080x2340
                // becomes 2340x1080 after a rotation.
                if (deviceIdiom_changed == false)
                {
                    float tmpHeight = App.ScreenHeight;
                    float tmpWidth = App.ScreenWidth;
                    App.ScreenWidth = tmpHeight;
                    App.ScreenHeight = tmpWidth;
                }

                // Orientation wieder aktiv setzen
                last_orientation = orientation;
            }

            // On iOS, the allocated size is scaled by App.ScreenScale; on other platforms, the
            // stored pixel size is used.
            double _width = DeviceHelper.BSIsIOS() ? App.ScreenScale * width : App.ScreenWidth;
            double _height = DeviceHelper.BSIsIOS() ? App.ScreenScale * height : App.ScreenHeight;

            // einmaliger Aufruf bei Orientierungsänderungen
            if ((orientation_changed == true) || firstround || deviceIdiom_changed == true)
            {
                // Clearing these flags here makes the block run once per detected change.
                orientation_changed = false;
                firstround = false;

                this.width = _width;
                this.height = _height;
                // The image scale is switched to "9" at a height of 900 or more and is not reset
                // in this method.
                if (this.height >= 900) viewmodel.ImgScale = "9";

                // Content anpassen
                viewmodel.Horizontal_Opt = orientation == (int)App.DeviceOrientations.Landscape ? LayoutOptions.Start : LayoutOptions.Center;
            }

            // The transforms are recomputed on every size allocation, whether or not a change was
            // detected.
            viewmodel.AnchorX = SetAnchorX();
            viewmodel.AnchorY = SetAnchorY();
            viewmodel.Rotation = SetRotation();
            viewmodel.ViewScaleX = SetViewScaleX();
            viewmodel.ViewScaleY = SetViewScaleY();

            var density = DeviceDisplay.MainDisplayInfo.Density;
            // Pixels are converted to device-independent units. Example: a height of 2340 at
            // density 3 gives 780 - 70 = 710, and a width of 1080 gives 360.
            webView.HeightRequest = Math.Truncate(_height / density) - 70;
            webView.WidthRequest = Math.Truncate(_width / density);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, $"{ex.Message}", "OnSizeAllocated", "BrowserPageConsumer");
        }
    }
    #endregion
}
