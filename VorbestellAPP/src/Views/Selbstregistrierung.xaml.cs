/*
 * Lets a user type or scan a project number and then asks the service for a registration URL,
 * opening a browser page when one comes back. Shell query parameters fill four string properties,
 * and OnAppearing copies them into the view model after it is initialised. When the allocated size
 * changes, OnSizeAllocated stores a derived screen size and calls UpdateLayout, which styles every
 * control through SetupPortraitLayout and the Init_ helpers. The camera reader view is created
 * once, and ScanWindowOnOut shows or hides it while also swapping the view model's back command
 * between leaving the page and closing the scanner. A scanned code can fill the entry, resolve a
 * short link through the service, or open an external browser page.
 */
using System;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using VorbestellAPP.ViewModels;
using System.Windows.Input;
using System.Linq;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace VorbestellAPP.Views;

[QueryProperty(nameof(xBenutzername), nameof(xBenutzername))]
[QueryProperty(nameof(Projektnr), nameof(Projektnr))]
[QueryProperty(nameof(Passwort), nameof(Passwort))]
[QueryProperty(nameof(Staysigned), nameof(Staysigned))]
public partial class Selbstregistrierung : ContentPage
{
    /// <summary>
    /// Derived screen size set in OnSizeAllocated, not the element's Width/Height; all font and
    /// height thresholds in SetupPortraitLayout read these two fields.
    /// </summary>
    private double width;
    private double height;
    private int orientation;
    private string Fontfamily;
    private string benutzername;
    private string projektnr;
    private string passwort;
    private string staysigned;
    /// <summary>
    /// Created by MakeProjectNrScanView only when camera rights exist, so it can stay null and
    /// every use checks for that.
    /// </summary>
    public CameraBarcodeReaderView ProjektNrScanView;
    /// <summary>
    /// goBackCmd and closeScanViewCmd are the two commands that ScanWindowOnOut alternates into
    /// viewmodel.GoBackCommand.
    /// </summary>
    private ICommand goBackCmd;
    private ICommand closeScanViewCmd;

    //strings for parameter transfer
    public string xBenutzername
    {
        get
        {
            return benutzername;
        }
        set
        {
            // Ordinal comparison skips the change notification when the Shell assigns the same
            // value again; two nulls also count as equal.
            if(string.Equals(benutzername, value, StringComparison.Ordinal))
            {
                return;
            }
            benutzername=value;
            OnPropertyChanged();
        }
    }
    public string Projektnr
    {
        get
        {
            return projektnr;
        }
        set
        {
            if(string.Equals(projektnr, value, StringComparison.Ordinal))
            {
                return;
            }
            projektnr=value;
            OnPropertyChanged();
        }
    }
    public string Passwort
    {
        get
        {
            return passwort;
        }
        set
        {
            if(string.Equals(passwort, value, StringComparison.Ordinal))
            {
                return;
            }
            passwort=value;
            OnPropertyChanged();
        }
    }
    public string Staysigned
    {
        get
        {
            return staysigned;
        }
        set
        {
            if(string.Equals(staysigned, value, StringComparison.Ordinal))
            {
                return;
            }
            staysigned=value;
            OnPropertyChanged();
        }
    }

    //DataBinding
    public ICommand goBackCommand
    {
        get=>goBackCmd;
        private set
        {
            if(object.Equals(goBackCmd, value))
            {
                return;
            }
            goBackCmd=value;
            OnPropertyChanged(nameof(goBackCommand));
        }
    }
    public ICommand closescanview
    {
        get=>closeScanViewCmd;
        private set
        {
            if(object.Equals(closeScanViewCmd, value))
            {
                return;
            }
            closeScanViewCmd=value;
            OnPropertyChanged(nameof(closescanview));
        }
    }

    //private values
    string tProjektNr = "";
    //privtate funktionen / subs

    public SelbstregistrierungViewModel viewmodel = new SelbstregistrierungViewModel();
	public Selbstregistrierung()
	{
		InitializeComponent();
        ChangeTheme();
        Fontfamily = App.IconFontFamily;
        viewmodel.BackgroundImage = App.BackGImage;
        //DataBinding Commands
        goBackCommand = new Command(viewmodel.NavigateBack);
        // While the scanner is shown, back should close the camera view instead of leaving the
        // page, so this command is kept ready for ScanWindowOnOut(true).
        closescanview = new Command(() => ScanWindowOnOut(false));
        // The view model starts with the leave-page command; ScanWindowOnOut replaces it whenever
        // the scanner is toggled.
        viewmodel.GoBackCommand = goBackCommand;

		// XAML bindings resolve against the view model, not against the query properties on this
		// page.
		BindingContext=viewmodel;

        // Before the first layout pass Width and Height are still -1, so this check yields
        // Portrait; OnSizeAllocated recomputes orientation from real values.
        width=Width;
        height=Height;

        Title=App.DefaultTitel;
        //Setup Orientation
        if(width > height)
        {
            orientation = (int)App.DeviceOrientations.Landscape;
        }
        else
        {
            orientation = (int)App.DeviceOrientations.Portrait;
        }

        //UI Texte
        //Label: Erklaerung zum Scannen von QR-Code
        ErklaerScanQRCode.Text=VorbestellAPP.Resources.VorbestellAPPRes.login_erkscancode1 + "\n\r\n\r" + VorbestellAPP.Resources.VorbestellAPPRes.login_erkscancode2;
        // Tablets get twice the phone font size, 24 instead of 12.
        ErklaerScanQRCode.FontSize=DeviceHelper.DeviceIsTablet() ? 24 : 12;

        //Label: Ueberschrift zum Scannen von QR-Code
        UebScanQRCode.Text=VorbestellAPP.Resources.VorbestellAPPRes.login_scanqrcode;
        UebScanQRCode.FontSize=(App.UeberschriftFontSize);

        //Style
        SLErklaerScanQRCode.BackgroundColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"BoxViewColor");
        SLContent.BackgroundColor=Colors.Transparent;
    }

    /// <summary>
    /// Only the last merged dictionary is removed before a new theme is added, so calling this
    /// repeatedly keeps one theme dictionary at the end.
    /// </summary>
    private void ChangeTheme()
    {
        // Alten Style entfernen
        if(Resources.MergedDictionaries.Count > 0)
        {
            Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());
        }

        // Theme zum letzten style hinzufuegen
        switch(App.currentTheme)
        {
            // For a theme value not listed below, the old dictionary has already been removed and
            // nothing is added in its place.
            default:
                return;
            case AppTheme.Light:
                this.Resources.MergedDictionaries.Add(new VorbestellAPP.Themes.LightTheme());
                return;
            case AppTheme.Dark:
                this.Resources.MergedDictionaries.Add(new VorbestellAPP.Themes.DarkTheme());
                return;
            // An unspecified system theme falls back to the light theme.
            case AppTheme.Unspecified:
                this.Resources.MergedDictionaries.Add(new VorbestellAPP.Themes.LightTheme());
                return;
        }
    }
    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);

            // Orientation follows the allocated size: wider than tall means Landscape.
            orientation = width > height ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;

            // On iOS the size is points times App.ScreenScale; elsewhere the App screen dimensions
            // are used, with ScreenHeight as width in landscape and ScreenWidth as width in
            // portrait.
            double neww = (DeviceHelper.BSIsIOS() ? App.ScreenScale*width : (orientation == (int)App.DeviceOrientations.Landscape ? App.ScreenHeight : App.ScreenWidth));
            double newh = (DeviceHelper.BSIsIOS() ? App.ScreenScale*height : (orientation == (int)App.DeviceOrientations.Landscape ? App.ScreenWidth : App.ScreenHeight));

            // Relayout happens only when the derived size differs from the stored one and the
            // allocation is positive. Example on iOS with scale 3 and 390x844: 1170x2532 is
            // stored, UeberschriftFS becomes "25" and ImgScale "9".
            if(neww != this.width || newh != this.height)
            {
                // Size changed
                if(width > 0 && height > 0)
                {
                    this.width=neww;
                    this.height=newh;

                    viewmodel.UeberschriftFS = newh < 1000 ? "16" : "25";
                    // ImgScale is only raised to "9" here; a later smaller height leaves the
                    // earlier value in place.
                    if(this.height >= 900)
                    {
                        viewmodel.ImgScale="9";
                    }

                    // UpdateLayout
                    UpdateLayout();
                }
            }
        }
        catch(Exception ex)
        {
            // Any layout exception is logged with page and method name, so a bad size does not
            // stop the page.
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnSizeAllocated", "Selbstregistrierung");
        }
    }
    private async void UpdateLayout()
	{
	    // Both orientations are laid out by SetupPortraitLayout.
	    if(orientation == (int)App.DeviceOrientations.Landscape)
	    {
		    SetupPortraitLayout();
	    }
		else
		{
			SetupPortraitLayout();
		} 
        //Camera-Berechtigungen ueberpruefen
        if(await DependencyService.Get<IImeiService>().CameraRightsNotDetermined())
        {
            // The permission request comes after the layout, so the scan button and scan view
            // reflect the rights held before it; they are re-evaluated only on the next size
            // change that reaches UpdateLayout.
            DependencyService.Get<IImeiService>().ShowRequestAccessForMediaTypeVideo();
        }

	}
    private void Init_ProjectNummer(double _fontsize, double _heigtrequest)
    {
        ProjektNrEntry.Placeholder = VorbestellAPP.Resources.VorbestellAPPRes.login_projektnr;
        ProjektNrEntry.FontSize=_fontsize;
        ProjektNrEntry.HeightRequest=_heigtrequest;
        ProjektNrEntry.TextColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"DefaultTextColor"); 
        ProjektNrEntry.PlaceholderColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"DefaultPlaceholderColor"); 
        ProjektNrEntry.BackgroundColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"DefaultButtonBackgroundColor");
        //Log event handler
        ProjektNrEntry.Completed -= OnProjektNrCompleted;
        ProjektNrEntry.Unfocused -= OnProjektNrCompleted;
        ProjektNrEntry.TextChanged -= OnProjektNrChanged;
        ProjektNrEntry.Completed += OnProjektNrCompleted;
        ProjektNrEntry.Unfocused += OnProjektNrCompleted;
        ProjektNrEntry.TextChanged += OnProjektNrChanged;

    }

    private void Init_SKNr_Button(double _fontsize, double _heigtrequest)
    {
        //Style: SKNr_Button
        SKNr_Button.BackgroundColor=App.RennoLioGruen;
        SKNr_Button.BorderWidth=0.5;
        SKNr_Button.BorderColor=App.RennoLioGruen;
        SKNr_Button.HeightRequest=_heigtrequest;
        // The scan button is shown only when the camera may be used.
        SKNr_Button.IsVisible=DependencyService.Get<IImeiService>().HasCameraRights();
        //Log event handler
        SKNr_Button.Clicked -= ScanProjektNr_Clicked;
        SKNr_Button.Clicked += ScanProjektNr_Clicked;
    }
    private void Init_ErklaerungRegister(double _fontsize)
    {
        ErklaerungRegister.Text = VorbestellAPP.Resources.VorbestellAPPRes.login_erklaer1;
        ErklaerungRegister.FontSize=_fontsize;
    }
    private void Init_Continue_Button(double _fontsize, double _heihtrequest)
    {
        Continue_Button.Text = VorbestellAPP.Resources.VorbestellAPPRes.register_continue;
        Continue_Button.FontSize=_fontsize; ;
        //Style: Continue_Button
        Continue_Button.BorderColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"LightBorderColor"); 
        Continue_Button.HeightRequest=_heihtrequest;
        // Corner radius grows with the derived height: 1500 gives 10, 2000 gives 15, 2532 gives
        // 20.
        Continue_Button.CornerRadius=height < 1600 ? 10 : height < 2100 ? 15 : 20;
        //Log event handler
        Continue_Button.Clicked -= Continue_Button_clicked;
        Continue_Button.Clicked += Continue_Button_clicked;
    }

    private void SetupLandscapeLayout()
    {
    }
    private void MakeProjectNrScanView(double w, double h)
    {
        // The view is built once, so its width and height come from the first layout; later
        // layouts with other sizes do not resize it, and the BarcodesDetected handler is attached
        // only once.
        if(ProjektNrScanView == null)
        {
            ProjektNrScanView=new CameraBarcodeReaderView();
            if(ProjektNrScanView != null)
            {
                ProjektNrScanView.BarcodesDetected += Handle_OnScanResultProjektNr;
                ProjektNrScanView.WidthRequest=w;
                ProjektNrScanView.HeightRequest=h;
                SLCamera.Children.Add(ProjektNrScanView);
            }
            else
            {
                ErrorLogger.ShowErrorLogAsync(false, "ProjektNrScanView = null", "MakeProjectNrScanView", "Selbstregistrierung");
            }
        }
    }
    /// <summary>
    /// Scan view size computed in SetupPortraitLayout and passed to MakeProjectNrScanView.
    /// </summary>
    double PNSView_WidthRequest;
    double PNSView_HeightRequest;
    private void SetupPortraitLayout()
    {
        double innergrid_height, mid_fontsize, small_fontsize;
        // Low-density screens (density 1.5 or less) use one table; denser screens split into
        // tablet, high-density phone (above 2.5) and ordinary phone tables.
        double density = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density;
        if(density <= 1.5)
        {
            // Example at density 1.0 and height 1300: mid font 14, row height 40, small font 10.
            mid_fontsize = this.height < 1200 ? 11 : this.height < 1400 ? 14 : this.height < 1800 ? 16 : 18;
            innergrid_height = this.height < 1200 ? 25 : this.height < 1400 ? 40 : this.height < 1800 ? 50 : 60;
            small_fontsize = this.height <= 1200 ? 9 : this.height <= 1400 ? 10 : this.height < 1800 ? 12 : this.height <= 2000 ? 14 : 16;
        }
        else
        {
            small_fontsize = this.height <= 1000 ? 8
                                 : this.height <= 1200 ? 9
                                 : this.height <= 2100 ? 10
                                 : 12;
            //Device-Config
            if(DeviceHelper.DeviceIsTablet())
            {
                // Tablets at height 2000 or more use 18 on Android and 20 elsewhere.
                mid_fontsize = this.height < 2000 ? 15 : DeviceHelper.BSIsAndroid() ? 18 : 20;
                innergrid_height=this.height < 2000 ? 30 : 50;
            }
            else
                if(density > 2.5)
            {
                //Phone-Config mit hoher Dichte (ius/Android)
                mid_fontsize = this.height < 2100 ? 11 : this.height < 2400 ? 12 : 14;
                // Off iOS the first value is replaced by this second table. Example: iOS phone at
                // density 3 and height 2532 keeps 14, with row height 45 and small font 12.
                mid_fontsize = DeviceHelper.BSIsIOS() ? mid_fontsize : this.height < 2200 ? 15 : this.height < 2400 ? 16 : 17;
                innergrid_height = this.height < 2200 ? 40 : this.height < 2400 ? 40 : 45;
            }
            else
            {
                //Phone-Config
                mid_fontsize = this.height < 2100 ? 11 : this.height < 2400 ? 12 : 14;
                // Same pattern for ordinary-density phones, where non-iOS heights below 1600 get
                // font 9.
                mid_fontsize = DeviceHelper.BSIsIOS() ? mid_fontsize : this.height < 1600 ? 9 : this.height < 2200 ? 15 : this.height < 2400 ? 16 : 17;
                innergrid_height = this.height < 1000 ? 20
                                                     : this.height < 1200 ? 25
                                                     : this.height < 1800 ? 35
                    : this.height < 2100 ? 32
                    : this.height < 2200 ? 34
                    : this.height < 2300 ? 36
                    : this.height < 2400 ? 38
                    : this.height < 2600 ? 40
                                                     : 42;

            }

        }

        ////Ermittle Groesse des Views zum scannen
        if(this.width < this.height)
        {
            //Hochformat
            //Breite ist fix
            PNSView_WidthRequest = 200;
            //Hoehe berechnen
            PNSView_HeightRequest = Math.Abs(200 * (this.height / this.width));
        }
        else
        {
            //Querformat
            //Breite ist fix
            PNSView_WidthRequest = 200;
            //Hoehe berechnen
            PNSView_HeightRequest=Math.Abs(200 * (this.width / this.height));

        }
        // Both branches give a 200-wide view with height 200 times the long side over the short
        // side, so it is never wider than tall; 1170x2532 gives about 433. The view is created
        // only with camera rights.
        if(DependencyService.Get<IImeiService>().HasCameraRights())
        {
            MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
        }
        BV1.BackgroundColor=VorbestellAPP.Helpers.DictionaryHelper.GetColor(this,"BoxViewColor");

        Init_ProjectNummer(mid_fontsize, innergrid_height);
        // The scan button is four units taller than the entry so it lines up beside it.
        Init_SKNr_Button(DeviceHelper.DeviceIsTablet() ? 68 : 34, innergrid_height + 4);
        Init_ErklaerungRegister(small_fontsize);
        // Continue font is 22 on tablets, 10 up to height 1000, 14 on Android up to 1920,
        // otherwise 17; small screens also get 10 extra height instead of 5.
        Init_Continue_Button(DeviceHelper.DeviceIsTablet() ? 22 : height <= 1000 ? 10 : (height <= 1920 && DeviceHelper.BSIsAndroid()) ? 14 : 17, height <= 1000 ? innergrid_height + 10 : innergrid_height + 5);
    }
    /// <summary>
    /// Einlesen eines QR-Codes (Projektnummer, Url, etc.)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void Handle_OnScanResultProjektNr(object sender, BarcodeDetectionEventArgs e)
    {
        // Only the first detected result is used; an empty or blank value is ignored and the
        // scanner stays open.
        try
        {
            var results = e.Results;
            int anz = results.Length;
            string strBarcode = String.Empty;
            if(anz > 0)
            {
                strBarcode = results[0].Value;
            }
            if(String.IsNullOrWhiteSpace(strBarcode))
            {
                return;
            }
            // The upper-case copy is used only for prefix tests; the original text keeps its case
            // for splitting, storing and extracting.
            string compStr = strBarcode.ToUpperInvariant();
            if(compStr.StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)
                || compStr.StartsWith("HTTP://", StringComparison.Ordinal) || compStr.StartsWith("HTTPS://", StringComparison.Ordinal))
            {
                // The handling is dispatched so that entry, scanner and navigation changes run on
                // the UI thread.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    // Short-link case: the text between the prefix and the first '?' is the short
                    // code, so prefix + "AB12?X=1" gives "AB12". Without a '?' no lookup is made
                    // and only the scanner closes.
                    if(compStr.StartsWith("HTTPS://VB-SHORTLINK.EXAMPLE/VB/", StringComparison.Ordinal))
                    {
                        string[] parts;
                        parts=strBarcode.Split(new char[] { '?' });
                        if(parts.Length > 1)
                        {
                            string shorturl;
                            shorturl=parts[0].Substring(("HTTPS://VB-SHORTLINK.EXAMPLE/VB/").Length);
                            //Hole Daten
                            await App._todoService.HoleProjectIDOfShorturl(shorturl);
                            string projectID = App._todoService.GetRetString();
                            if(projectID.Length > 0)
                            {
                                tProjektNr = projectID;
                                ProjektNrEntry.Text = projectID;
                                ProjektNrEntry.TextColor=App.Black;
                            }
                        }
                        ScanWindowOnOut(false);
                    }
                    else
                        if(compStr.StartsWith("HTTPS://", StringComparison.Ordinal) || compStr.StartsWith("HTTP://", StringComparison.Ordinal))
                    {
                        // Any other http or https code is stored as the URL and opened externally;
                        // StarteBrowserPageExtern also closes the scanner.
                        Data.SetUrl(strBarcode);
                        StarteBrowserPageExtern();
                    }
                    else
                    {
                        string trimBarcode;
                        // 14 is the length of "PROJEKTNUMMER:", so only the value after the prefix
                        // is kept.
                        trimBarcode=strBarcode.Substring(14).Trim();
                        // All runs of letters, digits and dots are concatenated, dropping
                        // everything else, and the result is cut to 20 characters. Example: "
                        // AB-12.3 x" becomes "AB12.3x".
                        var regex = new System.Text.RegularExpressions.Regex("[a-zA-Z0-9.]+");
                        var match = regex.Match(trimBarcode);
                        var s = "";
                        while(match.Success)
                        {
                            s += match.Value;
                            match = match.NextMatch();
                        }
                        if(s.Length > 0)
                        {
                            tProjektNr = s.Substring(0, Math.Min(20, s.Length));
                            ProjektNrEntry.Text = tProjektNr;
                            ProjektNrEntry.TextColor=App.Black;
                        }
                        else
                        {
                            ProjektNrEntry.Text = "";
                        }
                        ScanWindowOnOut(false);
                    }

                });
            }
        }
        catch(Exception ex)
        {
            // Errors are logged and also shown to the user in an alert.
            ErrorLogger.ShowErrorLogAsync(false, ex.Message, "Handle_OnScanResultProjektNr", "Selbstregistrierung");
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(VorbestellAPP.Resources.VorbestellAPPRes.error_error, ex.Message, "OK");
        }
        return;
    }
    private bool StarteBrowserPageExtern()
    {
        ScanWindowOnOut(false);
        //Browser-Seite starten
        if(!AppShell.BrowserPageExtern_IsOpen)
        {
            // The open flag blocks a second navigation while the external page is open; the method
            // returns true in every case.
            AppShell.BrowserPageExtern_IsOpen = true;
            Microsoft.Maui.Controls.Shell.Current.GoToAsync($"BrowserPageExtern");
        }
        return true;
    }
    /// <summary>
    /// Preview-Fenster und anderes eingabe-Steuerelemente ein- bzw ausschalten
    /// </summary>
    /// <param name="schalter"></param>
    public void ScanWindowOnOut(bool schalter)
    {
        // true shows the scanner: back then closes it, the two view model switches flip, and
        // preview and torch switch on together; false reverses all of these.
        if(schalter)
        {
            viewmodel.GoBackCommand = closescanview;
        }
        else
        {
            viewmodel.GoBackCommand = goBackCommand;
        }
        viewmodel.Schalter_On=!schalter;
        viewmodel.Schalter_Off=schalter;
        if(DependencyService.Get<IImeiService>().HasCameraRights())
        {
            if(ProjektNrScanView!= null)
            {
                ProjektNrScanView.IsVisible = schalter;
                ProjektNrScanView.IsTorchOn=schalter;
            }
            else
            {
                // With camera rights but no view, the log includes the child count of SLCamera.
                ErrorLogger.ShowErrorLog(true, "ProjektNrScanView is null" + Environment.NewLine + "Anz=" + SLCamera.Children.Count().ToString(), "ScanWindowOnOut", "Selbstregistrierung");
            }
        }

    }
    /// <summary>
    /// Prüft es ein Fehler auf dem Server aufgetreten ist
    /// und zeigt den entsprechenden Text an
    /// </summary>
    /// <param name="deserializedData"></param>
    private void PrüfeAufFehler(Ess_base deserializedData)
    {
        //Pruefe, ob ein Fehler ausgegeben wurde

        if(deserializedData != null)
        {
            //ErrorData empfangen

            //Fehler vom Serve abholen
            if(!string.IsNullOrEmpty(((Ess_ResponseError)deserializedData).code))
            {
                //Code ist vorhanden
                int ServerError = Convert.ToInt16(((Ess_ResponseError)deserializedData).code);
                // The argument is cast to Ess_ResponseError and its code parsed as Int16; a
                // non-numeric code throws, which the caller's catch logs. The three login codes
                // share one message, and unknown codes show the server's detail text.
                switch(ServerError)
                {
                    case (-1030):   //kundenkennung oder passwort falsch
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "Selbstregistrierung-1030");
                        break;
                    case (-1012):   //kundenkennung oder passwort falsch
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "Selbstregistrierung-1012");
                        break;
                    case (-1015):
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "Selbstregistrierung-1015");
                        break;
                    case (-1023):
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "Selbstregistrierung-1023");
                        break;
                    case (-1029):
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_Standort_noLicence, "PrüfeAufFehler", "Selbstregistrierung-1029");
                        break;
                    case (-1014):
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_noresponding, "PrüfeAufFehler", "Selbstregistrierung-1014");
                        break;
                    case (-1005):
                        ErrorLogger.ShowErrorLog(true, VorbestellAPP.Resources.VorbestellAPPRes.error_falsches_zeichen, "PrüfeAufFehler", "Selbstregistrierung-1005");
                        break;
                    default:
                        ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)deserializedData).detail, "PrüfeAufFehler", "Selbstregistrierung-sonst");
                        break;
                }
            }
            else
            {
                Convert.ToInt16(((Ess_ResponseError)deserializedData).status);
            }
        }
    }

    /// <summary>
    /// Button: Weiter (rufe Seite BrowserPage)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public async void Continue_Button_clicked(object sender, EventArgs e)
    {
        // A stored project number wins; the entry text is used only when none was stored by
        // editing or scanning.
        try
        {
            if(string.IsNullOrEmpty(tProjektNr))
            {
                tProjektNr = ProjektNrEntry.Text;
            }

            // The service keeps the reply, so GetRetRegisterUrl must be called after this await
            // finishes.
            await App._todoService.HoleRegisterUrl(tProjektNr);
            Ess_base deserializedRetData = App._todoService.GetRetRegisterUrl();
            if(deserializedRetData != null)
            {
                // The reply type is chosen by full type name; a null reply or any other type does
                // nothing.
                if(deserializedRetData.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                {
                    //Konnte nicht homologiert werden
                    //Tritt auf, wenn Projektnr, Passwort oder Staysigned falsch ist
                    //Im Erfolgsfall kommt eine Url zurueck, die man am Server direkt aufrufen kann
                    //Pruefe, ob ein Fehler ausgegeben wurde
                    if(((Ess_ResponseError)deserializedRetData).status != null && ((Ess_ResponseError)deserializedRetData).code != null)
                    {
                        //Fehler lt. Server
                        PrüfeAufFehler(deserializedRetData);
                        //Abspeichern Daten
                        Data.SetUrl("");
                    }
                }
                else
                    if(deserializedRetData.GetType().ToString().CompareTo("VorbestellAPP.Ess_RegistrationUrlOk") == 0)
                {
                    //RegistrierungsUrl empfangen
                    //Abspeichern Daten
                    Data.SetUrl(((Ess_RegistrationUrlOk)deserializedRetData).url);

                    //Browser-Seite starten
                    if(!AppShell.BrowserPage_IsOpen)
                    {
                        // The flag prevents opening the browser page twice; the query string hides
                        // its heading and passes an empty title.
                        AppShell.BrowserPage_IsOpen = true;
                        await Microsoft.Maui.Controls.Shell.Current.GoToAsync($"BrowserPage?UebsEinAus=false&tUeberschrift=");
                    }

                }
            }

        }
        catch(Exception ex)
        {
            // Any failure, including a non-numeric server code from PrüfeAufFehler, ends here in
            // the error log.
            ErrorLogger.ShowErrorLog(true, ex.Message, "Continue_Button_clicked", "Selbstregistrierung");
        }


    }
    /// <summary>
    /// Beim Klicken auf den Button für das Scannen des QR-Codes wird der Schalter umgelegt
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ScanProjektNr_Clicked(object? sender, EventArgs e)
    {
        // Shows the camera preview and switches the back command to closing it.
        ScanWindowOnOut(true);
    }
    /// <summary>
    /// Event Handler: Beim Bearbeiten von Kundenkennung wird der Text auf schwarz geschaltet
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnProjektNrCompleted(object? sender, EventArgs e)
    {
        // Runs for both Completed and Unfocused, storing the text that Continue_Button_clicked
        // prefers over the entry's text.
        try
        {
            Microsoft.Maui.Controls.Entry entry = (Microsoft.Maui.Controls.Entry)sender;
            entry.TextColor=App.Black;
            tProjektNr=entry.Text;
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnProjektNrCompleted", "Selbstregistrierung");
            return;
        }
    }
    /// <summary>
    /// Bei jeder Eingabe wird der Eintragung auf korrektheit überprüft
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnProjektNrChanged(object? sender, TextChangedEventArgs e)
    {
        // Only the character at the cursor is checked, and only while the cursor is before the
        // end; text with the cursor at the end is left as typed.
        try
        {
            Microsoft.Maui.Controls.Entry entry = (Microsoft.Maui.Controls.Entry)sender;
            if(entry.Text.Length > 0 && entry.CursorPosition < entry.Text.Length)
            {
                int oldcursorposition = entry.CursorPosition;
                // After upper-casing, anything outside 0-9 and A-Z is removed. Example: "AB-C"
                // with cursor 2 finds '-', and the middle branch yields "ABC".
                string str = entry.Text.ToUpper();
                //Prüft nur ob die Zeichen gültig sind
                if((str[entry.CursorPosition].CompareTo('0') < 0)
                    || ((str[entry.CursorPosition].CompareTo('9') > 0) && (str[entry.CursorPosition].CompareTo('A') < 0)) || (str[entry.CursorPosition].CompareTo('Z') > 0))
                {
                    //Entfernt das ungültige Zeichen
                    if(entry.CursorPosition == 0)
                    {
                        entry.Text=str.Substring(entry.CursorPosition + 1);
                    }
                    else if(entry.CursorPosition == str.Length - 1)
                    {
                        entry.Text=str.Remove(entry.CursorPosition);
                    }
                    else
                    {
                        entry.Text=str.Remove(entry.CursorPosition) + str.Substring(entry.CursorPosition + 1);
                    }
                }
                else
                {
                    entry.Text=str;
                }
                // Setting Text raises TextChanged again, so this handler re-enters before the
                // cursor is restored to its old index.
                entry.CursorPosition=oldcursorposition;
            }
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnProjektNrChanged", "Selbstregistrierung");
            return;
        }
    }

    public void ToolbarAction()
    {
    }
    public void GotoRegisterPage()
    {
        // Only closes the scanner and restores the leave-page back command.
        ScanWindowOnOut(false);
    }
    public void GotoLoginPage()
    {
    }
    protected override async void OnAppearing()
    {
        // The view model is initialised before the query values are copied in, so Initialize
        // cannot overwrite them.
        await viewmodel.Initialize();
        base.OnAppearing();
        viewmodel.Benutzername=xBenutzername;
        // A missing Staysigned parameter defaults to true; a present one must parse as a Boolean.
        viewmodel.Staysigned=Convert.ToBoolean(Staysigned ?? "true");
        viewmodel.Projektnummer=Projektnr;
        viewmodel.Passwort=Passwort;
    }
    protected override void OnDisappearing()
    {
        try
        {
            // The camera preview and torch are switched off when the page leaves, and the open
            // flag is reset so that the page can be navigated to again.
            if(DependencyService.Get<IImeiService>().HasCameraRights() && ProjektNrScanView!=null)
            {
                ProjektNrScanView.IsVisible=false;
                ProjektNrScanView.IsTorchOn=false;
            }
            // Cleared even without camera rights, so the open flag does not stay set after
            // leaving.
            AppShell.Selbstregistrierung_IsOpen=false;

            base.OnDisappearing();
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnDisappearing", "Selbstregistrierung");
            return;
        }
    }
}
