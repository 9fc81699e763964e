using System.Diagnostics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Networking;
using VorbestellAPP.Resources;
using Debug = System.Diagnostics.Debug;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Helpers;

namespace VorbestellAPP.Views;

public partial class LoginPage : ContentPage
{
    #region Initialisierungsfunktionen

    private void Init_PasswortEntry(double _fontsize, double _heigtrequest)
    {
        try
        {
            PasswortEntry.Placeholder = VorbestellAPPRes.login_passwd;

            // Material entries need extra height for their underline and floating label. For
            // example, a base of 37 becomes 57.35.
            if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
            {
                PasswortEntry.HeightRequest = _heigtrequest * 1.55;
            }
            else
            {
                PasswortEntry.HeightRequest = _heigtrequest;
            }

            PasswortEntry.FontSize = _fontsize;
            PasswortEntry.TextColor = EntryfieldTextColor;
            PasswortEntry.PlaceholderColor = EntryfieldTextColor;
            PasswortEntry.BackgroundColor = Color.FromArgb("#696969"); // grau

            PasswortEntry.Completed += OnPasswortCompleted;
            PasswortEntry.Unfocused += OnPasswortCompleted;
            PasswortEntry.Focused += OnEntryFocused;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_PasswortEntry", "LoginPage");
        }
    }

    private void Init_Anmelden_Button(double _fontsize, double _heigtrequest)
    {
        try
        {
            Anmelden_Button.FontSize = _fontsize;
            Anmelden_Button.HeightRequest = _heigtrequest;
            Anmelden_Button.TextColor = App.Black;
            Anmelden_Button.BorderColor = App.Black;
            Anmelden_Button.BorderWidth = 1;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Anmelden_Button", "LoginPage");
        }
    }
    private void Init_AngemeldetBleiben(double _fontsize, double _heigtrequest)
    {
        try
        {
            AngemeldetBleibenLabel.Text = VorbestellAPPRes.login_staylog;
            AngemeldetBleibenLabel.TextColor = App.Black;
            AngemeldetBleibenLabel.FontSize = _fontsize;
            // The stay-logged-in switch starts on for a new login or when staying logged in was
            // already chosen.
            viewmodel.Angemeldet_bleiben = Newlogin || StayLogin;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_AngemeldetBleiben", "LoginPage");
        }
    }
    private void Init_Registrieren(double _fontsize_l, double _fontsize_b, double _heigtrequest )
    {
        try
        {
            RegistrierenLabel.Text = VorbestellAPPRes.login_doregistration;
            RegistrierenLabel.FontSize = _fontsize_l;
            RegistrierenLabel.TextColor = App.Black;

            Registrierung_Button.Text = VorbestellAPPRes.login_nowregister;
            Registrierung_Button.FontSize = _fontsize_b;
            Registrierung_Button.HeightRequest = _heigtrequest;
            Registrierung_Button.TextColor = App.Black;
            Registrierung_Button.BorderWidth = 1;
            Registrierung_Button.BorderColor = App.Black;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Registrieren", "LoginPage");
        }
    }
    private void Init_PWVergessenButton(double _fontsize, double _heigtrequest)
    {
        try
        {
            PWVergessen_Button.Text = VorbestellAPPRes.login_forgottonpw;
            PWVergessen_Button.FontSize = _fontsize;
            // The button takes the page background so only its border and text stand out.
            PWVergessen_Button.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor");
            PWVergessen_Button.TextColor = App.Black;
            PWVergessen_Button.HeightRequest = _heigtrequest;
            PWVergessen_Button.BorderColor = App.Black;
            PWVergessen_Button.BorderWidth = 1;
            PWVergessen_Button.Clicked += PasswortVergessen_Clicked;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_PWVergessenButton", "LoginPage");
        }
    }
    private void Init_Errline(double _fontsize)
    {
        try
        {
            ErrLine.FontSize = _fontsize;
            ErrLine.TextColor = DictionaryHelper.GetColor(this, "ErrlineTextColor");
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLogAsync(true, e.Message, "Init_Errline", "LoginPage");
        }
    }
    private void SetupPortraitLayout()
    {
        try
        {
            double _density = DeviceDisplay.Current.MainDisplayInfo.Density;

            if (width < height)
            {
                // The scan view is 200 units scaled by screen density. At density 2.75 that is
                // 550.
                PNSView_WidthRequest = Math.Abs(200 * _density);
                PNSView_HeightRequest = Math.Abs(200 * _density);
            }
            else
            {
                PNSView_WidthRequest = Math.Abs(200 * _density);
                PNSView_HeightRequest = Math.Abs(200 * _density);
            }

            // The scan view is built only with camera permission; without it the page works by
            // manual entry alone.
            if (App.CameraPerm == PermissionStatus.Granted)
            {
                MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
            }

            double _fontsize;
            double _heigtrequest;
            // Low-density screens choose size by height alone. For example, height 1300 gives font
            // 14 and entry height 40.
            if (_density <= 1.5)
            {
                _fontsize = height < 1200 ? 11 : height < 1400 ? 14 : height < 1800 ? 16 : 18;
                _heigtrequest = height < 1200 ? 25 : height < 1400 ? 40 : height < 1800 ? 50 : 60;
            }
            else
            {
                if (DeviceHelper.DeviceIsTablet())
                {
                    _fontsize = height<2000? 15 : DeviceHelper.BSIsAndroid() ? 18 : 20;
                    _heigtrequest = height < 2200 ? 38 : 50;
                }
                else
                {
                    if (_density > 2.5)
                    {
                        if (DeviceHelper.BSIsIOS())
                        {
                            _fontsize = height < 2100 ? 9 : height < 2400 ? 10 : 11;
                        }
                        else
                        {
                            _fontsize = height < 2100 ? 14 : 15;
                        }
                        _heigtrequest = height < 2500 ? 37 : 37;
                    }
                    else
                    {
                        if (DeviceHelper.BSIsIOS())
                        {
                            _fontsize = height < 2100 ? 9 : height < 2400 ? 12 : 14;
                        }
                        else
                        {
                            _fontsize = height < 1300 ? 8 
                                      : height < 1600 ? 8 
                                      : height < 2200 ? 15 
                                      : height < 2400 ? 16 
                                                      : 17;
                        }
                        // Phones at density 2.5 or below step the entry height with screen height.
                        // For example, height 2150 gives 34.
                        _heigtrequest = height < 1200 ? 30 : height < 1800 ? 30 : height < 2100 ? 32 : height < 2200 ? 34 :
                                        height < 2300 ? 36 : height < 2400 ? 38 : height < 2600 ? 40 : 42;
                    }
                }
            }
            Newlogin=false;
            SLErklaerScanQRCode.BackgroundColor= DictionaryHelper.GetColor(this, "BoxViewColor");

            viewmodel.MarginEntryFrame = height < 1300 ? new Thickness(0, 5, 0, 5) : new Thickness(0, 10, 0, 10);

            Init_ProjectNummer(_fontsize, _heigtrequest);
            // When this is not a new login, the project number typed earlier is put back into the
            // field.
            ProjektNrEntry.Text = Newlogin ? "" : tProjektNr;
            ((LoginViewModel)BindingContext).Keyboard_OnOff = true;  // einmal Setzen: Anzeige Tastatur Ja/Nein 

            // Tablets get twice the icon button height of phones.
            int sknrButtonHeigth = DeviceHelper.DeviceIsTablet() ? 68 : 34;
            Init_ShowInfo_Button(sknrButtonHeigth, _heigtrequest + 4);

            double evButtonwh;
            if (DeviceHelper.DeviceIsTablet())
            {
                evButtonwh = height < 1500 ? 44 : height < 2300 ? 50 : 68;
            }
            else
            {
                evButtonwh = height < 1100 || width<1000 ? 17 : 22;
            }
            // On screens from 1300 high the button gets 4 extra units, matching the show-info
            // button.
            Init_SKNr_Button(evButtonwh, height < 1300 ? _heigtrequest : _heigtrequest + 4);
            ((LoginViewModel)BindingContext).SKNR_Button_OnOff = true;

            Init_BenutzernameEntry(_fontsize, _heigtrequest);
            BenutzernameEntry.Text = Newlogin ? "" : _Benutzername;

            Init_PasswortEntry(_fontsize, _heigtrequest);
            int passwdButtonHeigth = DeviceHelper.DeviceIsTablet() ? 68 : 34;
            Init_ShowPW_Button(passwdButtonHeigth, _heigtrequest + 4);
            Init_AngemeldetBleiben(DeviceHelper.DeviceIsTablet() ? 28 : 17, _heigtrequest);

            double loginButtonHeight;
            // The login button is 1.7 times the entry height under Material and 1.5 times
            // otherwise. With a base of 40 that is 68 or 60.
            if (_visual.Equals("Microsoft.Maui.Controls.VisualMarker+MaterialVisual"))
            {
                loginButtonHeight = _heigtrequest*1.7;
            }
            else
            {
                loginButtonHeight = _heigtrequest * 1.5;
            }
            viewmodel.MarginAnmelden_Button = height < 1300 ? new Thickness(0, 5, 0, 5) : new Thickness(0, 15, 0, 10);
            // Android phones up to 1920 high get a smaller font of 14 so the button label fits.
            Init_Anmelden_Button(DeviceHelper.DeviceIsTablet() ? 22 : (height<=1920 && DeviceHelper.BSIsAndroid())? 14 : 17, loginButtonHeight);
            Anmelden_Button.VerticalOptions = LayoutOptions.Center;

            viewmodel.MarginRegistrierung_Button = height < 1300 ? new Thickness(0, 5, 0, 0) : new Thickness(0, 10, 0, 0);

            double regButtonFontsize, regLableFontsize;
            if (DeviceHelper.DeviceIsTablet())
            {
                regLableFontsize = height < 2200 ? 18 : 24;
                regButtonFontsize = height < 2200 ? 18 : 22;
            }
            else
            {
                regLableFontsize = height < 1000 ? 12 : 17;
                regButtonFontsize = (height <= 1920 && DeviceHelper.BSIsAndroid() ) ? 14 : 17;
            }

            Init_Registrieren(regLableFontsize,regButtonFontsize, loginButtonHeight);

            Init_Errline(DeviceHelper.DeviceIsTablet() ? 20 : 15);
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "SetupPortraitLayout", "LoginPage");
        }
    }
    #endregion
    private string PrüfeAufFehler(Ess_base deserializedData)
    {
        try
        {
            // Both the cast and Convert.ToInt16 can throw, for a response of another type or a
            // code outside the Int16 range. The catch below then turns that into an empty return.
            int error = Convert.ToInt16(((Ess_ResponseError)deserializedData).code);
            string projektnrmitstarttag = "";
            // Only the -2000 case fills the return value. Every other code shows a message and
            // returns "".
            switch (error)
            {
                // -2000 = Projekt Wartungsarbeiten
                case -2000:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_projektinwartung, "PrüfeAufFehler", "LoginPage-2000");
                    // The project number with its start tag is pulled out of the error detail text
                    // so the caller can use it after the maintenance notice.
                    projektnrmitstarttag = CheckFunctions.GetProjektNrAusWartungsFehler(((Ess_ResponseError)deserializedData).detail);
                    break;
                // -1047 = Ticket abgelaufen
                case -1047: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginPage");
                    break;
                // -1046 = Ticket wurde schon verbraucht
                case -1046:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginPage-1046");
                    break;
                // -1030 = user ist eindeutig :  Falsche Anmeldedaten bitte noch mal probieren
                case -1030: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1030");
                    break;
                // -1029 = Standort besitzt keine Lizenz
                case -1029:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_Standort_noLicence, "PrüfeAufFehler", "LoginPage-1029");
                    break;
                // Fehler mit falschen Anmeldedaten
                case -1015:  // falsches Passwort
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1015");
                    break;
                case -1012:  // Benutzer is etwas schief: Falsche Anmeldedaten bitte noch mal probieren
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-1012");
                    break;

                // -1023 = Gerät ist gesperrt
                case -1023: 
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginPage-1023");
                    break;
                // -1011 = Zugriff Projekt Verweigert     (buy IP/Standort is gesperrt)
                case -1011:   
                    // For -1011 the HTTP status string decides the message. 403 counts as a locked
                    // device, 400 carries a nested JSON error in detail, and any other status is
                    // treated as wrong login data.
                    if (((Ess_ResponseError)deserializedData).status.CompareTo("403") == 0)
                    {
                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginPage-1011");
                    }
                    else if (((Ess_ResponseError)deserializedData).status.CompareTo("400") == 0)
                    {
                        if (((Ess_ResponseError)deserializedData).detail.Length > 0)
                        {
                            var detailSerializer = new SerializeJsonData<Error_detail>(((Ess_ResponseError)deserializedData).detail);
                            if (detailSerializer != null) {
                                if (detailSerializer.deserializedData != null)
                                {
                                    // The nested code reuses the top-level ticket codes, so an
                                    // expired or used-up ticket sent as a 400 shows the same text
                                    // as the direct -1047 and -1046 cases.
                                    switch (detailSerializer.deserializedData.code)
                                    {
                                        // -1047 = Ticket ist Abgelaufen
                                        case -1047:
                                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginPage-1047");
                                            break;
                                        // -1046 = Ticket wurde schon verbraucht
                                        case -1046:
                                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginPage-1046");
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-400");
                            }
                        }
                    }
                    else
                    {
                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginPage-400-sonst");
                    }
                    break;
                // -1014  = == "error": "User must log in or a valid Ticket must be sent.";
                case -1014:
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_noresponding, "PrüfeAufFehler", "LoginPage-1014");
                    break;

                case -1005: // Unzulässiges Zeichen im Leitweg-ID
                    ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsches_zeichen, "PrüfeAufFehler", "LoginPage-1005");
                    break;
                default:
                    // Unknown codes show the server's own detail text unchanged, so a new server
                    // code still produces a readable message.
                    ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)deserializedData).detail, "PrüfeAufFehler", "LoginPage-sonst");
                    break;
            }
            return projektnrmitstarttag;
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "PrüfeAufFehler", "LoginPage");
        }
        return "";
    }

    #region Page-Eventhandler


    protected override async void OnAppearing()
    {
        try
        {

            // The layout thresholds below compare against these page sizes, so they must be read
            // before SetupPortraitLayout is called.
            width = Width;
            height = Height;

            // This is set before SetupPortraitLayout runs, so the Material branches there and in
            // Init_PasswortEntry are taken on every appearance.
            _visual = "Microsoft.Maui.Controls.VisualMarker+MaterialVisual";
            EntryfieldTextColor = DictionaryHelper.GetColor(this, "EntryfieldTextColor");

            SetupPortraitLayout();

            // A ticket scanned while the page was closed is held in AppShell. Item2 is the project
            // number and Item1 the ticket, which is why they are passed in swapped order.
            if (AppShell.PNR_anstehend)
            {
                ValueTuple<string, string> a = AppShell.GetPNRAnstehend();
                SetProjektnummerUndTicket(a.Item2, a.Item1, true);
            }

            base.OnAppearing();
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "OnAppearing", "LoginPage");
        }
    }
    protected override void OnDisappearing()
    {
        try
        {
            if (App.CameraPerm == PermissionStatus.Granted)
            {
                if (ProjektNrScanView != null)
                {
                    ProjektNrScanView.IsVisible = false;
                    ProjektNrScanView.IsTorchOn = false;
                }
            }
            AppShell.LoginPage_IsOpen = false;
            // The scan view is dropped here and rebuilt by SetupPortraitLayout on the next
            // appearance.
            ProjektNrScanView = null;
            base.OnDisappearing();
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "OnDisappearing", "LoginPage");
        }
    }


    private async void PasswortVergessen_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The change-password page opens in the system browser, outside the app's own session.
            await Browser.Default.OpenAsync(DiverseHelpers.GenerateSecureLink(CheckFunctions.GetStartUrl(), "ChangePW.aspx"), BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "PasswortVergessen_Clicked", "LoginPage");
        }
    }

    #endregion Pageevents

    #region Entryevents
    public void OnProjektNrCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry ent = (Entry)sender;
            if (ent != null)
            {
                // Farbe der Texteingabe wiederherstellen 
                ent.TextColor = EntryfieldTextColor;
                // Bei Eingabe von Hand Projektnummer zwischenzeitlich merken
                if (ent.Text != null)
                {
                    // Only non-null text is stored, so clearing the field keeps the last
                    // remembered number.
                    tProjektNr = ent.Text;            
                }
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnProjektNrCompleted", "LoginPage");
        }
    }

    public void OnBenutzernameCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry ent = (Entry)sender;
            if (ent != null)
            {
                // Farbe der Texteingabe wiederherstellen 
                ent.TextColor = EntryfieldTextColor;
                // Bei Eingabe von Hand Benutzername zwischenzeitlich merken
                if (ent.Text != null)
                {
                    _Benutzername = ent.Text;
                }
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnBenutzernameCompleted", "LoginPage");
        }
    }

    public void OnPasswortCompleted(object sender, EventArgs e)
    {
        try
        {
            Entry? ent = (Entry)sender;
            if (ent != null)
            {
                ent.TextColor = EntryfieldTextColor;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = false;
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
                // Tastatur schließen
                ent.Unfocus();
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnPasswortCompleted", "LoginPage");
        }

    }

    public void OnEntryFocused(object? sender, FocusEventArgs e)
    {
        try
        {
            // The keyboard flag is forced on only while the SKNR button is off.
            if (!viewmodel.SKNR_Button_OnOff)
            {
                ((LoginViewModel)BindingContext).Keyboard_OnOff = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnEntryFocused", "LoginPage");
        }
    }

    #endregion Entryevents

    private bool StarteBrowserPageExtern()
    {
        try
        {
            // The scan window closes before the browser page is pushed. The IsOpen flag keeps a
            // second call from pushing the page twice while the first is still open.
            ScanWindowOnOut(false);
            if (!AppShell.BrowserPageExtern_IsOpen)
            {
                AppShell.BrowserPageExtern_IsOpen = true;
                // Navigation is started without awaiting, so this method returns true at once.
                Shell.Current.GoToAsync(nameof(BrowserPageExtern));
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "StarteBrowserPageExtern", "LoginPage");
        }
        return true;
    }
    private async void SetProjektnummer(string pnr)
    {
        try
        {
            // The entry is changed on the main thread because this can be called from scan
            // callbacks.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                string filPnr = CheckFunctions.FiltereBuchstabenUndZiffern(pnr); // STARTag (ND) mit evtl. sk nr

                string pr;
                if (filPnr.Length > 0)
                {
                    // Only the first 20 filtered characters are kept. A 25-character value loses
                    // its last 5.
                    pr = filPnr[..Math.Min(20, filPnr.Length)]; // Nur die ersten 20 Zeichen nehmen

                    ProjektNrEntry.Text = pr;
                    ProjektNrEntry.TextColor = EntryfieldTextColor;
                }
                else
                {
                    ProjektNrEntry.Text = "";
                }

            });
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "SetProjektnummer", "LoginPage");
        }
    }

    private async void SetProjektnummerUndTicket(string Projektnummer, string Ticket, bool last)
    {
        try
        {
            if (string.IsNullOrEmpty(Projektnummer)) return;

            // hole Projektnummer und tastatur-popup ein
            string[] buffer = Projektnummer.Split(':');
            if (buffer.Length == 2)
            {
                SetProjektnummer(buffer[1]);
            }

            // Without a ticket only the project number is filled and no login is started.
            if (string.IsNullOrEmpty(Ticket))  return;

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // hole Ticket-Ariable und setze Benutzername = TICKET=....
                string[] t = Ticket.Split('=');
                if (t.Length == 2)
                {
                    BenutzernameEntry.Text = "TICKET=" + t[1];
                }
                else
                {
                    BenutzernameEntry.Text = "";
                }

                // fülle Passwort Felder mit 20 zufälligen Zeichen sonst gibts beim Anmelden einen Null-Reference
                PasswortEntry.Text = DiverseHelpers.ZufallsString(20);

                // The flag is handed to the view model before the login starts, so WorkLogin can
                // tell whether this is the last ticket.
                viewmodel.lastticket = last;
                await viewmodel.WorkLogin(false);
            });

        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "SetProjektnummerUndTicket", "LoginPage");
        }
    }

    private void GetTicketData(string s, bool last)
    {
        try 
        { 
            // An empty scan still counts against the pending tickets, so the counter keeps moving.
            if (String.IsNullOrEmpty(s))
            {
                viewmodel.AnzTickets--;
                return;
            }

            // A QR text such as "x;PROJEKTNUMMER:123;TICKET=abc" splits into fields. With three or
            // more fields, field 0 is ignored and fields 1 and 2 may come in either order.
            string[] buffer = s.Split(';');

            if (buffer.Length >= 3)
            {
                // The prefix check ignores case through ToUpperInvariant, but the original text is
                // passed on, so the ticket keeps its case.
                if (((buffer[1].ToUpperInvariant()).StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && ((buffer[2].ToUpperInvariant()).StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    SetProjektnummerUndTicket(buffer[1], buffer[2], last);
                }
                else if (((buffer[2].ToUpperInvariant()).StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && ((buffer[1].ToUpperInvariant()).StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    SetProjektnummerUndTicket(buffer[2], buffer[1], last);
                }
                else
                {
                    ErrorLogger.ShowError("", VorbestellAPPRes.login_nologinqrcode);
                }
            }
            else  if (buffer.Length >= 2)
            // evtl. ist ein Zeilenumbruch verloren gegangen
            {
                if ((buffer[0].ToUpperInvariant().StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && (buffer[1].ToUpperInvariant().StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    SetProjektnummerUndTicket(buffer[0], buffer[1], last);
                }
                else if ((buffer[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:", StringComparison.Ordinal)) && (buffer[0].ToUpperInvariant().StartsWith("TICKET=", StringComparison.Ordinal)))
                {
                    SetProjektnummerUndTicket(buffer[1], buffer[0], last);
                }
                else
                {
                    ErrorLogger.ShowError("", VorbestellAPPRes.login_nologinqrcode);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLogAsync(true, ex.Message, "GetTicketData", "LoginPage");
        }
    }
}
