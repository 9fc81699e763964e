/*
 * Backs a login screen. The name, password and project-number setters filter input, copy accepted
 * values into the shared Ess_login request object and start a background AnmeldenMessage check
 * that sets the login button state. The login command runs WorkLogin, which calls
 * VerarbeiteLogin_New to send the JSON from BuildEss_Login_JSON through App._todoService and read
 * the answer back. An error answer goes to PrüfeAufFehler, which picks a message by code. A
 * success answer triggers customer and calendar requests, and the merged session record is written
 * to preferences and the app data store.
 */
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Input;

using CommunityToolkit.Maui.Markup;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

using Mopups.Services;

using VorbestellApp.Core;


using VorbestellAPP.Views;
using VorbestellAPP.Helpers;
using VorbestellAPP.Services;
using VorbestellAPP.Models;
using VorbestellAPP.Resources;
using Microsoft.Maui.Networking;
using static VorbestellAPP.App;
using Microsoft.Maui.Devices;


namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// Relies on OnPropertyChanged, IsBusy and an overridable Initialize taken from
    /// CoreBaseViewModel. Most properties below skip equal values without raising a change notice,
    /// so bindings only refresh on a real change. The credential properties are the exception: they
    /// also raise a notice when a value is rejected, so the entry shows the kept text again.
    /// </summary>
    public class LoginViewModel : CoreBaseViewModel
    {
        private bool _keyboard_onoff;
        /// <summary>
        /// Request object kept in step with the entries. Each accepted credential setter and
        /// Angemeldet_bleiben write into it, and BuildEss_Login_JSON and VerarbeiteLogin_New read
        /// from it. The device fields are filled once in the constructor and are not refreshed
        /// later, so every request sends what the device reported when this view model was created.
        /// </summary>
        private Ess_login? _dataLogin;
        private bool _sknr_button_onoff;

        private ICommand? _gobackcommand;
        /// <summary>
        /// Holds the command that GoBackCommand had before its last change, so CloseScanView can
        /// put it back. Only one level is kept: after assigning A, then B, then C, the saved
        /// command is B, and A can no longer be restored.
        /// </summary>
        private ICommand? _save_gobackcommand;
        private bool _schalterOff;

        /// <summary>
        /// Private wrapper over _switch_img. Writing through it raises a notice for the public
        /// SwitchIMG as well as for its own name, so a binding to SwitchIMG refreshes even when the
        /// constructor sets the image directly. An equal string, compared by ordinal, changes
        /// nothing and raises no notice.
        /// </summary>
        private string? _switchImg
        {
            get => _switch_img;
            set
            {
                if (string.Equals(_switch_img, value, StringComparison.Ordinal))
                    return;

                _switch_img = value;
                OnPropertyChanged(nameof(SwitchIMG));
                OnPropertyChanged("_switchImg");
            }
        }
        /// <summary>
        /// Same wrapper pattern for the show-password image: a change raises a notice for ShowpwImg
        /// and for this name, and an ordinally equal string is ignored.
        /// </summary>
        private string? _showpwImg
        {
            get => _showpw_img;
            set
            {
                if (string.Equals(_showpw_img, value, StringComparison.Ordinal))
                    return;

                _showpw_img = value;
                OnPropertyChanged(nameof(ShowpwImg));
                OnPropertyChanged("_showpwImg");
            }
        }
        /// <summary>
        /// Same wrapper pattern for the info image, notifying ShowinfoImg; an ordinally equal
        /// string is ignored.
        /// </summary>
        private string? _showinfoImg
        {
            get => _showinfo_img;
            set
            {
                if (string.Equals(_showinfo_img, value, StringComparison.Ordinal))
                    return;

                _showinfo_img = value;
                OnPropertyChanged(nameof(ShowinfoImg));
                OnPropertyChanged("_showinfoImg");
            }
        }
        private string? _switch_img;
        private string? _showpw_img;
        private string? _showinfo_img;
        /// <summary>
        /// The command properties compare by Equals, which for Command objects means the same
        /// instance. Assigning a new Command with the same action is therefore still a change and
        /// raises a notice.
        /// </summary>
        public ICommand? GoToMainCommand
        {
            get => _goToMainCommand;
            set
            {
                if (Equals(_goToMainCommand, value))
                    return;

                _goToMainCommand = value;
                OnPropertyChanged(nameof(GoToMainCommand));
            }
        }
        private ICommand? _goToMainCommand;
        public ICommand? AnmeldenButtonCommand
        {
            get => _anmeldenbuttonCommand;
            set
            {
                if (Equals(_anmeldenbuttonCommand, value))
                    return;

                _anmeldenbuttonCommand = value;
                OnPropertyChanged(nameof(AnmeldenButtonCommand));
            }
        }
        private ICommand? _anmeldenbuttonCommand;
        public ICommand? ErklaerungLoginPageCommand
        {
            get => _erklaerungLoginPageCommand;
            set
            {
                if (Equals(_erklaerungLoginPageCommand, value))
                    return;

                _erklaerungLoginPageCommand = value;
                OnPropertyChanged(nameof(ErklaerungLoginPageCommand));
            }
        }
        private ICommand? _erklaerungLoginPageCommand;
        public ICommand? RegistrierungCommand
        {
            get => _RegistrierungCommand;
            set
            {
                if (Equals(_RegistrierungCommand, value))
                    return;

                _RegistrierungCommand = value;
                OnPropertyChanged(nameof(RegistrierungCommand));
            }
        }
        private ICommand? _RegistrierungCommand;
        /// <summary>
        /// Gate shared by the three credential setters. It is set true before a background
        /// AnmeldenMessage task starts and set false after that call returns. A keystroke made
        /// while it is true starts no further check, so the button state reflects the values that
        /// the running check read.
        /// </summary>
        public bool AnmeldemessageBlocked
        {
            get => _anmeldemessageBlocked;
            set
            {
                if (_anmeldemessageBlocked == value)
                    return;

                _anmeldemessageBlocked = value;
                OnPropertyChanged(nameof(AnmeldemessageBlocked));
            }
        }
        private bool _anmeldemessageBlocked;
        /// <summary>
        /// The three credentials start empty, and _enableAnmeldebutton starts false. The button
        /// therefore stays disabled until a check finds all three filled in.
        /// </summary>
        private string _benutzername = "";
        private string _projektnummer = "";
        private string _passwort = "";
        /// <summary>
        /// Stay-signed starts true. The constructor copies it into _dataLogin and shows the on
        /// switch image to match.
        /// </summary>
        private bool _staysigned = true;
        /// <summary>
        /// The two switch flags start opposite, on true and off false. CloseScanView toggles both,
        /// which keeps them opposite.
        /// </summary>
        private bool _schalterOn = true;
        private bool _enableAnmeldebutton;
        private string _backgroundImage = "";
        private string _ueberschrichtFS = "25";
        private string _imgScale = "3";
        private string _uebWidthRequest = "250";
        private string _uebHightRequest = "40";

        private bool _nointernet;

        private bool _ispassword = true;
        /// <summary>
        /// Initial button text is the normal login label. ChangeAnmeldebutton swaps between this
        /// label and the processing label.
        /// </summary>
        private string _textAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
        private Thickness _marginSLContent = new(20, 10, 20, 10);
        private Thickness _marginRegistrierung_Button = new(0, 5, 0, 0);
        private Thickness _marginAnmelden_Button = new(0, 5, 0, 5);
        private Thickness _marginEntryFrame = new(0, 5, 0, 5);
        /// <summary>
        /// Relative FlexBasis values are fractions of the container's main axis. The entry takes
        /// 0.81 and the info element 0.17, together 0.98, which leaves 2 % of the row free.
        /// BenutzerBasis takes the whole row.
        /// </summary>
        private FlexBasis _proEntryBasis = new(0.81f, true);
        private FlexBasis _showInfoBasis = new(0.17f, true);
        private FlexBasis _benutzerBasis = new(1f, true);
        private bool _lastticket;
        /// <summary>
        /// Counts remaining logins. WorkLogin decrements it after each successful login. Starting
        /// at 0, the first success gives -1, which is at or below zero, so a login without
        /// forwarding clears the inputs.
        /// </summary>
        private int _anzTikets = 0;
        //*********  Initializer  *********
        public LoginViewModel()
        {
            // Everything below runs inside one try. An exception before the command assignments
            // leaves those commands null, and only the log call reports it.
            try
            {
                _dataLogin = new Ess_login();
                _dataLogin.user = _benutzername;
                _dataLogin.pwd = _passwort;
                _dataLogin.pnr = _projektnummer;
                // Platform name as text. BuildEss_Login_JSON passes it through GetDeviceType
                // before sending it.
                _dataLogin.typ = DeviceInfo.Platform.ToString();

                _dataLogin.security = DictionaryHelper.Getsecurity();
                _dataLogin.staysigned = _staysigned;
                _dataLogin.devicemodel = DeviceInfo.Model;
                _dataLogin.devicename = DeviceInfo.Name;
                // Platform name and version joined by a space; for example, platform Android with
                // version 14.0 gives "Android 14.0".
                _dataLogin.deviceos = DeviceInfo.Platform.ToString() + " " + DeviceInfo.Version.ToString();
                _dataLogin.deviceinfo = DeviceInfo.Idiom.ToString() + " " + DeviceInfo.Manufacturer + " " + DeviceInfo.Model;
                // Set through the private wrappers, so notices go out for SwitchIMG and ShowpwImg.
                _switchImg = "switch_on.png";
                _showpwImg = "showpw.png";

                GoToMainCommand = new Command(NavigateToMainPage);

                // The button goes straight to WorkLogin with forwarding and skips AnmeldenMessage.
                // WorkLogin repeats the empty-field check itself.
                AnmeldenButtonCommand = new Command(async () => await WorkLogin(true));
                ErklaerungLoginPageCommand = new Command(async () => await ExcecuteErklaerungLoginPageCommand());
                RegistrierungCommand = new Command(async () => await ExcecuteRegistrierungCommand());



                // The field is already false here, so the guard in the setter raises no notice.
                AnmeldemessageBlocked = false;
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "LoginViewModel", "Konstruktor");
            }
        }
        /// <summary>
        /// Read by WorkLogin after a successful login. Only when it is true does WorkLogin navigate
        /// onward or re-enable the button.
        /// </summary>
        public bool lastticket
        {
            get => _lastticket;
            set
            {
                if (_lastticket == value)
                    return;
                _lastticket = value;
                OnPropertyChanged(nameof(lastticket));
            }
        }
        public int AnzTickets
        {
            get => _anzTikets;
            set
            {
                if (_anzTikets == value)
                    return;
                _anzTikets = value;
                OnPropertyChanged(nameof(AnzTickets));
            }
        }
        public string Projektnummer
        {
            get => _projektnummer;
            set
            {
                try
                {
                    // Equal values return at once with no notice. A null value passes this test
                    // and then makes Regex.IsMatch throw an ArgumentNullException; the catch logs
                    // it and the old text stays.
                    if (_projektnummer != value)
                    {
                        // The pattern only checks the last character, so each keystroke is judged
                        // on the character just typed; a rejected value keeps the old text.
                        if (Regex.IsMatch(value, "[a-zA-Z0-9]$") == true)
                        {
                            // Because only the final character is tested, "A-1" is accepted since
                            // it ends in '1'. Typing a further "-" after it gives "A-1-", which
                            // fails, so the entry falls back to "A-1".
                            _projektnummer = value;
                            // The request object is updated before the notice and before any check
                            // starts, so the next BuildEss_Login_JSON sends this value.
                            _dataLogin.pnr = _projektnummer;
                            // When all three credentials are filled in, a silent check runs in the
                            // background; AnmeldemessageBlocked allows only one such check at a
                            // time and is cleared when it ends.
                            OnPropertyChanged(nameof(Projektnummer));
                            // wenn alle Anmeldedaten da sind dann wollen wir die dspl.edition wissen
                            if (!string.IsNullOrEmpty(_benutzername) && !string.IsNullOrEmpty(_passwort) && !this.AnmeldemessageBlocked)
                            {
                                this.AnmeldemessageBlocked = true;
                                // Fire and forget on a pool thread. AnmeldenMessage catches its
                                // own exceptions, so the flag is cleared once the awaited call
                                // returns.
                                _ = Task.Run(async () =>
                                {
                                    // With starteAnmeldung false the second argument has no
                                    // effect. AnmeldenMessage only reads it on the login path.
                                    await AnmeldenMessage(false, true);   //   26.03.2025
                                    this.AnmeldemessageBlocked = false;
                                }
                                );
                            }
                        }
                        else
                        {
                            // An empty value fails the pattern but is still accepted, so the field
                            // can be cleared; PropertyChanged is raised anyway so the entry shows
                            // the kept value again.
                            if (string.IsNullOrEmpty(value))
                            {
                                // Clearing is the one case where a value failing the pattern is
                                // stored. The request object is cleared too, so no stale project
                                // number stays in it.
                                _projektnummer = value;
                                _dataLogin.pnr = _projektnummer;
                            }
                            OnPropertyChanged(nameof(Projektnummer));
                            // Clearing the project number also starts the background check, which
                            // then greys out the button because a field is empty.
                            if (string.IsNullOrEmpty(value) && this.AnmeldemessageBlocked == false)
                            {
                                this.AnmeldemessageBlocked = true;
                                _ = Task.Run(async () =>
                                {

                                    await AnmeldenMessage(false, true);    //   26.03.2025
                                    this.AnmeldemessageBlocked = false;
                                }
                                );
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowErrorLog(true, ex.Message, "Projektnummer (set)", "LoginViewModel");
                }
            }
        }
        public string Benutzername
        {
            get => _benutzername;
            set
            {
                try
                {
                    // The same null rule holds here. Example: "Max.Muster" is accepted because a
                    // dot is not in the set, while "a&b" is rejected. An empty string holds none
                    // of the characters, so clearing the name is allowed.
                    if (_benutzername != value)
                    {
                        // A name is rejected when it holds one of these special characters; the
                        // change notice resets the entry to the previous name.
                        if (Regex.IsMatch(value, @"[\\/:*?""<>''|;!§$%&]") == false)
                        {
                            _benutzername = value;
                            _dataLogin.user = _benutzername;
                            OnPropertyChanged(nameof(Benutzername));
                            // wenn alle Anmeldedaten da sind dann wollen wir die dspl.edition wissen
                            if (!string.IsNullOrEmpty(_passwort) && !string.IsNullOrEmpty(_projektnummer) && !this.AnmeldemessageBlocked)
                            {
                                this.AnmeldemessageBlocked = true;
                                _ = Task.Run(async () =>
                                {
                                    await AnmeldenMessage(false, true);   //   26.03.2025
                                    this.AnmeldemessageBlocked = false;
                                }
                                );
                            }
                        }
                        else
                        {
                            OnPropertyChanged(nameof(Benutzername));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowErrorLog(true, ex.Message, "Benutzername (set)", "LoginViewModel");
                }
            }
        }
        /// <summary>
        /// Any non-null change is stored, copied into the request object and announced. A null
        /// value is stored as well, since no pattern is applied here.
        /// </summary>
        public string Passwort
        {
            get => _passwort;
            set
            {
                try
                {
                    if (_passwort != value)
                    {
                        // The password has no character filter, unlike the name and the project
                        // number.
                        _passwort = value;
                        _dataLogin.pwd = _passwort;
                        OnPropertyChanged(nameof(Passwort));
                        // wenn alle Anmeldedaten da sind dann wollen wir die dspl.edition wissen
                        if(!string.IsNullOrEmpty(_benutzername) &&  !string.IsNullOrEmpty(_projektnummer) && this.AnmeldemessageBlocked == false)
                        {
                            this.AnmeldemessageBlocked = true;
                            _ = Task.Run(async () =>
                            {
                                await AnmeldenMessage(false, true);   //   26.03.2025
                                this.AnmeldemessageBlocked = false;
                            }
                            );
                        }                  }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowErrorLog(true, ex.Message, "Passwort (set)", "LoginViewModel");
                }
            }
        }

        /// <summary>
        /// The layout values here are strings and structs the view binds to. Only a different value
        /// raises a notice.
        /// </summary>
        public string ImgScale
        {
            get => _imgScale; set
            {
                if (_imgScale != value)
                {
                    _imgScale = value;
                    OnPropertyChanged(nameof(ImgScale));
                }
            }
        }
        public FlexBasis ProEntryBasis
        {
            get => _proEntryBasis;
            set
            {
                if (_proEntryBasis != value)
                {
                    _proEntryBasis = value;
                    OnPropertyChanged(nameof(ProEntryBasis));
                }
            }
        }
        public FlexBasis ShowInfoBasis
        {
            get => _showInfoBasis;
            set
            {
                if (_showInfoBasis != value)
                {
                    _showInfoBasis = value;
                    OnPropertyChanged(nameof(ShowInfoBasis));
                }
            }
        }
        public FlexBasis BenutzerBasis
        {
            get => _benutzerBasis;
            set
            {
                if (_benutzerBasis != value)
                {
                    _benutzerBasis = value;
                    OnPropertyChanged(nameof(BenutzerBasis));
                }
            }
        }

       
        public ICommand? GoBackCommand
        {
            get => _gobackcommand; set
            {
                // Compared by reference. Assigning the command that is already current neither
                // saves it nor raises a notice.
                if (_gobackcommand != value)
                {
                    // The command being replaced is kept so that CloseScanView can restore it.
                    _save_gobackcommand = _gobackcommand;
                    _gobackcommand = value;
                    OnPropertyChanged(nameof(GoBackCommand));
                }
            }
        }

        /// <summary>
        /// Writes to both the field and the request object, so the next request sends the new flag.
        /// VerarbeiteLogin_New also reads it to decide whether the QR card is offered.
        /// </summary>
        public bool Angemeldet_bleiben
        {
            get => _staysigned;
            set
            {
                if (_staysigned != value)
                {
                    _staysigned = value;
                    _dataLogin.staysigned = value;
                    // The switch image always follows the stay-signed state.
                    SwitchIMG = _staysigned == true ? "switch_on.png" : "switch_off.png";
                    OnPropertyChanged(nameof(Angemeldet_bleiben));
                }
            }
        }
        /// <summary>
        /// Written by CanUpdateMessage and by ChangeAnmeldebutton. A check that ends later can
        /// overwrite a state set earlier.
        /// </summary>
        public bool EnableAnmeldebutton
        {
            get => _enableAnmeldebutton;
            set
            {
                try
                {
                    if (_enableAnmeldebutton != value)
                    {
                        _enableAnmeldebutton = value;
                        OnPropertyChanged(nameof(EnableAnmeldebutton));
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowError("", ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes through the private _switchImg wrapper, which already raises the SwitchIMG notice
        /// before the one that follows.
        /// </summary>
        public string SwitchIMG
        {
            get => _switchImg;
            set
            {
                if (_switchImg != value)
                {
                    _switchImg = value;
                    OnPropertyChanged(nameof(SwitchIMG));
                }
            }
        }
        public string ShowpwImg
        {
            get => _showpwImg;
            set
            {
                if (_showpwImg != value)
                {
                    _showpwImg = value;
                    OnPropertyChanged(nameof(ShowpwImg));
                }
            }
        }
        public string ShowinfoImg
        {
            get => _showinfoImg;
            set
            {
                if (_showinfoImg != value)
                {
                    _showinfoImg = value;
                    OnPropertyChanged(nameof(ShowinfoImg));
                }
            }
        }

        public string UebWidthRequest
        {
            get => _uebWidthRequest;
            set
            {
                if (_uebWidthRequest != value)
                {
                    _uebWidthRequest = value;
                    OnPropertyChanged(nameof(UebWidthRequest));
                }
            }
        }
        public string UebHightRequest
        {
            get => _uebHightRequest;
            set
            {
                if (_uebHightRequest != value)
                {
                    _uebHightRequest = value;
                    OnPropertyChanged(nameof(UebHightRequest));
                }
            }
        }

        public string TextAnmeldenbutton
        {
            get
            {
                return _textAnmeldenbutton;
            }
            set
            {
                if (_textAnmeldenbutton != value)
                {
                    _textAnmeldenbutton = value;
                    OnPropertyChanged(nameof(TextAnmeldenbutton));
                }
            }
        }
        public Thickness MarginSLContent
        {
            get
            {
                return _marginSLContent;
            }
            set
            {
                if (_marginSLContent != value)
                {
                    _marginSLContent = value;
                    OnPropertyChanged(nameof(MarginSLContent));
                }
            }
        }

        public Thickness MarginRegistrierung_Button
        {
            get
            {
                return _marginRegistrierung_Button;
            }
            set
            {
                if (_marginRegistrierung_Button != value)
                {
                    _marginRegistrierung_Button = value;
                    OnPropertyChanged(nameof(MarginRegistrierung_Button));
                }
            }
        }
        public Thickness MarginAnmelden_Button
        {
            get
            {
                return _marginAnmelden_Button;
            }
            set
            {
                if (_marginAnmelden_Button != value)
                {
                    _marginAnmelden_Button = value;
                    OnPropertyChanged(nameof(MarginAnmelden_Button));
                }
            }
        }
        public Thickness MarginEntryFrame
        {
            get
            {
                return _marginEntryFrame;
            }
            set
            {
                if (_marginEntryFrame != value)
                {
                    _marginEntryFrame = value;
                    OnPropertyChanged(nameof(MarginEntryFrame));
                }
            }

        }

        public string BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    OnPropertyChanged(nameof(BackgroundImage));
                }
            }
        }
        public bool Keyboard_OnOff
        {
            get
            {
                return _keyboard_onoff;
            }
            set
            {
                if (_keyboard_onoff != value)
                {
                    _keyboard_onoff = value;
                    OnPropertyChanged(nameof(Keyboard_OnOff));
                }
            }
        }
        /// <summary>
        /// Toggled together with Schalter_Off by CloseScanView; no other code here writes either
        /// flag.
        /// </summary>
        public bool Schalter_On
        {
            get
            {
                return _schalterOn;
            }
            set
            {
                if (_schalterOn != value)
                {
                    _schalterOn = value;
                    OnPropertyChanged(nameof(Schalter_On));
                }
            }
        }
        public bool Schalter_Off
        {
            get
            {
                return _schalterOff;
            }
            set
            {
                if (_schalterOff != value)
                {
                    _schalterOff = value;
                    OnPropertyChanged(nameof(Schalter_Off));
                }
            }
        }
        public bool Ispassword
        {
            get
            {
                return _ispassword;
            }
            set
            {
                if (_ispassword != value)
                {
                    _ispassword = value;
                    OnPropertyChanged(nameof(Ispassword));
                }
            }
        }
        /// <summary>
        /// Plain change-guarded flag; this class itself never reads or changes it.
        /// </summary>
        public bool SKNR_Button_OnOff
        {
            get
            {
                return _sknr_button_onoff;
            }
            set
            {
                if (_sknr_button_onoff != value)
                {
                    _sknr_button_onoff = value;
                    OnPropertyChanged(nameof(SKNR_Button_OnOff));
                }
            }
        }

        public string UeberschriftFS
        {
            get
            {
                return _ueberschrichtFS;
            }
            set
            {
                if (_ueberschrichtFS != value)
                {
                    _ueberschrichtFS = value;
                    OnPropertyChanged(nameof(UeberschriftFS));
                }
            }
        }

        /// <summary>
        /// True gives the normal label and an enabled button; false gives the processing label and
        /// a disabled one. Dispatch only queues the work, so the method returns before the view
        /// changes. If Application.Current is null, the exception lands in the catch and nothing
        /// changes.
        /// </summary>
        public void ChangeAnmeldebutton(bool On)
        {
            try
            {
                // Callers run on background tasks, so the text and enabled state are changed on
                // the UI thread.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    if (On == true)
                    {
                        TextAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
                    }
                    else
                    {
                        TextAnmeldenbutton = VorbestellAPPRes.login_anmeldenbearbeiten;
                    }
                    EnableAnmeldebutton = On;
                });
            }
            catch (Exception ex1)
            {
                ErrorLogger.ShowErrorLog(true, ex1.Message, "ChangeAnmeldebutton", "LoginViewModel");
            }
        }

        /// <summary>
        /// With starteAnmeldung false this only checks the fields and sets the button state; with
        /// it true, the full login runs, and without forwarding the fields are cleared afterwards.
        /// </summary>
        public async Task AnmeldenMessage(bool starteAnmeldung, bool MitWeiterleitung)
        {
            string message = "";
            try
            {
                // The button is greyed first, and every branch below sets it again. With all three
                // fields filled and no login started, it ends enabled. With any field empty it
                // stays disabled.
                ChangeAnmeldebutton(false);
                // Only full internet access counts. Other states, such as constrained or
                // local-only access, take the no-internet branch.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    _nointernet = false;
                    // Missing fields are joined into one message, for example "error1 nobtn,
                    // nopasswd" when name and password are empty; only its length is used, and a
                    // fixed alert is shown when a login was started; the check alone greys the button.
                    if (!(CheckFunctions.CheckEntry(_benutzername)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_nobtn : ", " + VorbestellAPPRes.login_nobtn;
                    if (!(CheckFunctions.CheckEntry(_passwort)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_nopasswd : ", " + VorbestellAPPRes.login_nopasswd;
                    if (!(CheckFunctions.CheckEntry(_projektnummer)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_noprojektnr : ", " + VorbestellAPPRes.login_noprojektnr;
                    // With starteAnmeldung false the text in message is never shown. Its length
                    // only decides whether the button is greyed.
                    if (message.Length > 0)
                    {
                        if (starteAnmeldung)
                        {
                            ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_falsche_anmeldedaten, "AnmeldenMessage", "LoginViewModel");
                            // The alert is awaited, so the button stays greyed while it is open.
                            // It is set greyed again afterwards in any case.
                            await Application.Current?.MainPage?.DisplayAlert(VorbestellAPPRes.error_error, VorbestellAPPRes.error_falsche_anmeldedaten, "Ok", "Cancel")!;
                        }
                        ChangeAnmeldebutton(false);
                    }
                    else
                    {
                        // CanUpdateMessage also sets EnableAnmeldebutton as a side effect.
                        bool flg = CanUpdateMessage();
                        // The login path runs only when all fields are filled. The check alone
                        // passes flg on unchanged, so for example an empty password gives flg
                        // false and a disabled button.
                        if (flg && starteAnmeldung)
                        {
                            await WorkLogin(MitWeiterleitung);

                            // beim  DsplView ausführen wir immer ein Öffnen vor
                            if (MitWeiterleitung == false)
                            {
                                // Clearing through the public setters raises the change notices
                                // that empty the entries. Those setters may start a new background
                                // check, which greys the button again because the fields are now
                                // empty.
                                _ = Application.Current.Dispatcher.DispatchAsync(() =>
                                {
                                    Benutzername = "";
                                    Projektnummer = "";
                                    Passwort = "";
                                    ChangeAnmeldebutton(true);
                                });
                            }
                        }
                        else
                            ChangeAnmeldebutton(flg);
                    }
                }
                else
                {
                    // The no-internet message is shown only on the first failed check in a row;
                    // _nointernet is cleared once the network is back.
                    if (!_nointernet)
                    {
                        ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_nointernet, "AnmeldenMessage", "LoginViewModel");
                    }
                    // Without a network the button is still enabled with the normal label, so the
                    // user can tap again once the connection returns.
                    _ = Application.Current.Dispatcher.DispatchAsync(() =>
                    {
                        TextAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
                        EnableAnmeldebutton = true;
                    });
                    _nointernet = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "AnmeldenMessage", "LoginViewModel");
                ChangeAnmeldebutton(true);
            }
        }

        /// <summary>
        /// Runs the real login. It repeats the field check, calls VerarbeiteLogin_New, then counts
        /// down the tickets and decides where to go. After a successful login the button is
        /// re-enabled only in the lastticket branch; with lastticket false it stays in the
        /// processing state.
        /// </summary>
        public async Task WorkLogin(bool MitWeiterleitung)
        {
            string message = "";
            try
            {
                // den Button "Anmelden" ausgrauen
                ChangeAnmeldebutton(false);
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Same message building as in AnmeldenMessage. Only whether the text is
                    // non-empty matters, because a fixed alert is shown instead of it.
                    if (!(CheckFunctions.CheckEntry(_benutzername)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_nobtn : ", " + VorbestellAPPRes.login_nobtn;
                    if (!(CheckFunctions.CheckEntry(_passwort)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_nopasswd : ", " + VorbestellAPPRes.login_nopasswd;
                    if (!(CheckFunctions.CheckEntry(_projektnummer)))
                        message += (message.Length == 0) ?
                            VorbestellAPPRes.login_error1 + " " + VorbestellAPPRes.login_noprojektnr : ", " + VorbestellAPPRes.login_noprojektnr;
                    if (message.Length > 0)
                    {
                        ErrorLogger.ShowErrorLogAsync(false, VorbestellAPPRes.error_falsche_anmeldedaten, "AnmeldenMessage", "LoginViewModel");
                        await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, VorbestellAPPRes.error_falsche_anmeldedaten, "Ok", "Cancel");
                        ChangeAnmeldebutton(true);
                    }
                    else
                    {
                        // A false result re-enables the button below. For error answers,
                        // PrüfeAufFehler may already have done so when the error display returned
                        // true.
                        if (await VerarbeiteLogin_New())
                        {
                            // hier wird geprüft, ob der letzte Logintiket verbraucht wurde, dann ist der Dialog ohnehin zu, ansonsten auf Default zurück
                            AnzTickets--;
                            // Example: AnzTickets is 1, the login succeeds and it becomes 0, so
                            // with MitWeiterleitung false the inputs are cleared. With forwarding
                            // they are kept whatever the count.
                            if(AnzTickets <= 0 && MitWeiterleitung == false)
                                DeleteInputFields();
                            if (lastticket)
                            {
                                // Reads the flag from the request object, which the stay-signed
                                // switch keeps in step, rather than from the public property.
                                if (_dataLogin.staysigned)
                                {
                                    // dann geht es nämlich im gewohnten Header-Style weiter!
                                    if (MitWeiterleitung == true)
                                    {
                                        await InAppNavigation.GotoMensaOrderPage();
                                        ChangeAnmeldebutton(true);
                                    }
                                    else
                                    {
                                        // es kommt die Abfrage für die DspEditionen
                                        ChangeAnmeldebutton(true);
                                    }
                                }
                                else
                                {
                                    // The open flag is set before navigating so a second tap
                                    // cannot push the browser page twice.
                                    if (AppShell.BrowserPage_IsOpen == false)
                                    {
                                        AppShell.BrowserPage_IsOpen = true;
                                        // Opens the browser page with the header switched off and
                                        // an empty title. The button is re-enabled only after the
                                        // navigation task finishes.
                                        await Shell.Current?.GoToAsync("BrowserPage?UebsEinAus=false&tUeberschrift=")!;
                                        ChangeAnmeldebutton(true);
                                    }
                                    else
                                    {
                                        ChangeAnmeldebutton(true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            ChangeAnmeldebutton(true);
                        }
                    }
                }
                else
                {
                    // The no-internet message is shown on every tap here, unlike AnmeldenMessage,
                    // which shows it once until the network returns.
                    ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_nointernet, "AnmeldenMessage", "LoginViewModel");
                    _ = Application.Current.Dispatcher.DispatchAsync(() =>
                    {
                        TextAnmeldenbutton = VorbestellAPPRes.login_anmeld_button;
                        EnableAnmeldebutton = true;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "WorkLogin", "LoginViewModel");
                ChangeAnmeldebutton(true);
            }
        }

        /// <summary>
        /// Uses the public getters, which return the backing fields unchanged. The &amp;&amp; chain
        /// stops at the first empty field, so the result is false. Only null or empty counts as
        /// missing here; a field holding just spaces passes this test.
        /// </summary>
        public bool CanUpdateMessage()
        {
            bool can = false;
            try
            {
                can = !string.IsNullOrEmpty(Benutzername);
                can = can && !string.IsNullOrEmpty(Passwort);
                can = can && !string.IsNullOrEmpty(Projektnummer);

            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "CanUpdateMessage", "LoginViewModel");
            }
            // Set outside the try, so the button state is written even when a check throws, and in
            // that case it is written as false.
            EnableAnmeldebutton = can;
            return can;
        }

        /// <summary>
        /// Builds the login request by hand. Each text value goes through JsonText, the stay-signed
        /// flag is written as a bare literal, and appversion closes the list without a trailing
        /// comma. If a step throws, the partial text is still closed with '}' and returned; a null
        /// security value makes Trim throw at once, so the result is just "{}".
        /// </summary>
        private StringBuilder BuildEss_Login_JSON()
        {
            StringBuilder sbJSON = new();
            sbJSON.Append('{');
            try
            {
                // An empty security value is fetched again before it is sent, because the server
                // request needs it.
                if (_dataLogin.security.Trim().Length == 0)
                {
                    // A second fetch happens only when the stored value is empty or blank. Its
                    // result is kept in the request object, so later requests reuse it.
                    _dataLogin.security = DictionaryHelper.Getsecurity();
                }

                sbJSON.Append("\"user\":\"" + JsonText(_dataLogin.user) + "\",");
                sbJSON.Append("\"pwd\":\"" + JsonText(_dataLogin.pwd) + "\",");
                sbJSON.Append("\"pnr\":\"" + JsonText(_dataLogin.pnr) + "\",");
                sbJSON.Append("\"typ\":\"" + GetDeviceType(_dataLogin.typ) + "\",");
                sbJSON.Append("\"security\":\"" + JsonText(_dataLogin.security) + "\",");
                // https://stackoverflow.com/questions/42828314/convert-c-sharp-string-bool-to-boolean-without-if-statement
                sbJSON.Append("\"staysigned\":" + _dataLogin.staysigned.ToString().ToLower() + ",");
                // Hersteller Modell ... des Gerätes
                sbJSON.Append("\"devicemodel\":\"" + JsonText(_dataLogin.devicemodel) + "\",");
                // Name ... des Gerätes
                sbJSON.Append("\"devicename\":\"" + JsonText(_dataLogin.devicename) + "\",");
                // Betriebssystem des Gerätes
                sbJSON.Append("\"deviceos\":\"" + JsonText(_dataLogin.deviceos) + "\",");
                // Zusatzinfo über das ausführende Gerät
                sbJSON.Append("\"deviceinfo\":\"" + JsonText(_dataLogin.deviceinfo) + "\",");
                // firebase token
                sbJSON.Append("\"notifytoken\":\"" + JsonText(App.firebasetoken) + "\",");
                // Notifyprovider comes from the statically imported App members; like the token,
                // it is escaped and sent as text.
                sbJSON.Append("\"notifyprovider\":\"" + JsonText(Notifyprovider) + "\",");
                // die aktuelle App-Version soll nun mit eingespiegelt werden (03.04.2024)
                sbJSON.Append("\"appversion\":\"" + JsonText(VersionTracking.CurrentVersion) + "\"");
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "BuildEss_Login_JSON", "LoginViewModel");
            }
            sbJSON.Append('}');
            return sbJSON;
        }

        /// <summary>
        /// A null value becomes an empty string, so each field is written as "" instead of being
        /// left out or written as null.
        /// </summary>
        private static string JsonText(string? value)
        {
            // Every user or device string is JSON-escaped so quotes or backslashes in input cannot
            // break the request.
            return JsonEncodedText.Encode(value ?? "").ToString();
        }

        /// <summary>
        /// The clearing is queued on the UI thread and not awaited, so the method returns before
        /// the entries are empty. Going through the setters also runs their checks and notices.
        /// </summary>
        private void DeleteInputFields()
        {
            _ = Application.Current.Dispatcher.DispatchAsync(() => {
                Benutzername = "";
                Projektnummer = "";
                Passwort = "";
            });
        }

        /// <summary>
        /// Maps an error answer to a message by its numeric code. It returns a project number only
        /// for code -2000 and an empty string otherwise. The casts assume an Ess_ResponseError,
        /// which VerarbeiteLogin_New ensures with its type-name check before calling.
        /// </summary>
        private string PrüfeAufFehler(Ess_base deserializedData)
        {
            // 03.04.2025
            string projectid = "";
            bool _aktiv = false;
            try
            {
                // Convert.ToInt16 throws for codes outside -32768..32767; that exception lands in
                // the catch below, which only logs, and the empty project id is returned.
                int code = Convert.ToInt16(((Ess_ResponseError)deserializedData).code);

                switch (code)
                {
                    case -1005:         // no valid Character: & <>
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsches_zeichen, "PrüfeAufFehler", "LoginViewModel-1005");
                        break;
                    // Code -1011 has two meanings, picked by the HTTP status: 403 means the device
                    // is locked, and 400 carries a second error object as JSON inside detail.
                    case -1011:         // device is locked   oder
                        //  Ticket-Fehler
                        if (((Ess_ResponseError)deserializedData).status.CompareTo("403") == 0)
                        {
                            _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginViewModel-1011");
                        }
                        else
                        {
                            // hier hat der 400 BadRequestFehler beim Login zu verschiedenen Fehlercodes
                            if (((Ess_ResponseError)deserializedData).status.CompareTo("400") == 0)
                            {
                                string input = ((Ess_ResponseError)deserializedData).detail;
                                // An empty detail on a 400 answer shows no message, so _aktiv
                                // stays false and the button stays greyed.
                                if (input.Length > 0)
                                {
                                    // The detail text is parsed again as an Error_detail, whose
                                    // own code picks the message; for example, -1046 (ticket used
                                    // up) also clears the input fields.
                                    SerializeJsonData<Error_detail> deserializeErrorDetail = new(input);
                                    // If the detail text cannot be read as an Error_detail, the
                                    // else branch shows the generic wrong-credentials message.
                                    if (deserializeErrorDetail.deserializedData is not null)
                                    {
                                        if (deserializeErrorDetail.deserializedData is not null)
                                        {
                                            switch (deserializeErrorDetail.deserializedData.code)
                                            {
                                                case -1046:
                                                    _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginViewModel-1011-1046");
                                                    DeleteInputFields();
                                                    break;
                                                case -1047:
                                                    _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginViewModel-1011-1047");
                                                    DeleteInputFields();
                                                    break;
                                                case -1015:
                                                    _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginViewModel-1011-1015");
                                                    break;
                                                case -1024:
                                                    // This message is a fixed German text rather than a
                                                    // resource string, so it is not localised.
                                                    _aktiv = ErrorLogger.ShowErrorLog(true, "Teilnehmer ist gesperrt", "PrüfeAufFehler", "LoginViewModel-1011-1024");
                                                    break;
                                                default:
                                                    // An unknown nested code is shown with the server's
                                                    // own detail text, but only when it is negative;
                                                    // zero or positive codes show nothing.
                                                    if (deserializeErrorDetail.deserializedData.code < 0)
                                                    {
                                                        _aktiv = ErrorLogger.ShowErrorLog(true, deserializeErrorDetail.deserializedData.detail, "PrüfeAufFehler", "LoginViewModel-1011-" + deserializeErrorDetail.deserializedData.code.ToString());
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginViewModel-1011-400");
                                    }
                                }
                            }
                            else
                            {
                                // Any status other than 403 or 400 with code -1011 gets the
                                // generic wrong-credentials message.
                                _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginViewModel-1011-400-sonst");
                            }
                        }
                        break;
                    case -1012:         // falsches Passwort
                        _aktiv = ErrorLogger.ShowError("", VorbestellAPPRes.error_falsche_anmeldedaten);
                        break;
                    case -1014:         // Retry (error_noresponding)
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_noresponding, "PrüfeAufFehler", "LoginViewModel-1014");
                        break;
                    case -1015:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginViewModel-1015");
                        break;
                    case -1023:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", "LoginViewModel-1023");
                        break;
                    case -1029:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_Standort_noLicence, "PrüfeAufFehler", "LoginViewModel-1029");
                        break;
                    case -1030:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", "LoginViewModel-1030");
                        break;
                    case -1046:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", "LoginViewModel-1046");
                        break;
                    case -1047:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", "LoginViewModel-1047");
                        break;
                    // For projects in maintenance, the project number is taken from the detail
                    // text and returned to the caller.
                    case -2000:
                        _aktiv = ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_projektinwartung, "PrüfeAufFehler", "LoginViewModel-2000");
                        // 25.02.2025
                        projectid = CheckFunctions.GetProjektNrAusWartungsFehler(((Ess_ResponseError)deserializedData).detail);

                        break;
                    // Any other code shows the server's detail text as it arrives. For example,
                    // code -1099 displays whatever detail the answer carried.
                    default:
                        _aktiv = ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)deserializedData).detail, "PrüfeAufFehler", "LoginViewModel-sonst");
                        break;
                }
                // The login button is only re-enabled when the error display reports true;
                // otherwise it stays in the greyed "processing" state.
                if(_aktiv == true)
                    ChangeAnmeldebutton(true);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "PrüfeAufFehler", "LoginViewModel");
            }
            return projectid;
        }

        /// <summary>
        /// Returns true only after the session record has been written. It returns false when there
        /// is no answer, for an error answer, for a LoginOK answer without a guid, for any other
        /// answer type, and when an exception occurs.
        /// </summary>
        public async Task<bool> VerarbeiteLogin_New()
        {
            try
            {
                StringBuilder sbJSON = BuildEss_Login_JSON();
                // 02.02.2025
                await App._todoService.HoleLoginData(sbJSON.ToString());

                Ess_base? deserialized = App._todoService.GetRetLoginData();
                // No answer returns false without clearing the stored URL, unlike the error paths
                // below.
                if(deserialized is null)
                    return false;

                // The response kind is told apart by its full type name string, so renaming or
                // moving the Ess_ResponseError or Ess_ResponseLoginOK class silently sends every
                // answer to the final false return.
                if (deserialized.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                {
                    // 03.04.2025
                    PrüfeAufFehler(deserialized);

                    // Clearing the stored URL after any error response keeps a URL from an earlier
                    // session from being reused.
                    Data.SetUrl("");
                    return false;
                }
                else
                {
                    // No fehler checken  ...
                    if (deserialized.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseLoginOK") == 0)
                    {
                        // A login answer without a guid counts as failed credentials, even when
                        // the type is LoginOK.
                        if (((Ess_ResponseLoginOK)deserialized).guid?.Length > 0)
                        {
                            // vorläufige Sicherung
                            Data.SetUrl(((Ess_ResponseLoginOK)deserialized).url + "/" + "?" + ((Ess_ResponseLoginOK)deserialized).token);

                            // logindaten entsprechend Prefs.cs vorbelegen
                            Ess_base? customer = null;
                            Ess_base? DayData = null;
                            bool ItemExists;

                            //    03.02.2024
                            var leasedate = System.DateTime.Now;
                            // Lease date is the current time in UTC, and last update is one hour
                            // earlier, so the first refresh check sees the data as already stale.
                            var DateGueltig = leasedate.ToUniversalTime();
                            // Example: local time 12:00 in a zone one hour ahead of UTC gives a
                            // lease date of 11:00 UTC and a last update of 10:00 UTC.
                            leasedate = System.DateTime.Now;
                            leasedate = leasedate.AddHours(-1);
                            var LastUpdate = leasedate.ToUniversalTime();

                            // The QR card is offered only when the user chose to stay signed in
                            // and the server enables it for this location.
                            bool xqrcardenabled = _dataLogin.staysigned == true && ((Ess_ResponseLoginOK)deserialized).qrcardEnabled == true ? true : false;
                            bool menuplanbuttonvisible = false;
                            // Defaults used when no order link is found: a fixed image name,
                            // landscape orientation, and empty link and description.
                            string menuplanbuttonimage = "speiseplan.png";
                            string daystates = "";
                            string menuplanhref = "";
                            // 07.05.2025
                            string menuplanorientation = "LANDSCAPE";
                            string menuplandescription = "";

                            // Request data for the customer and calendar calls. Null fields from
                            // the request object or the answer become empty strings, and the
                            // version is passed through SetVersionNumber.
                            Ess_order ess_Order = new()
                            {
                                version = CheckFunctions.SetVersionNumber(((Ess_ResponseLoginOK)deserialized).version),
                                pnr = _dataLogin.pnr is not null ? _dataLogin.pnr : "",
                                security = _dataLogin.security is not null ? _dataLogin.security : "",
                                Guid = ((Ess_ResponseLoginOK)deserialized).guid is not null ? ((Ess_ResponseLoginOK)deserialized).guid : "",
                                typ = _dataLogin.typ is not null ? _dataLogin.typ : ""
                            };

                            // standortdaten, ob QRCard verwendet werden soll ??    23.03.2024

                            await App._todoService.HoleCustomerData(ess_Order.Guid, ess_Order, true);
                            // Reads the answer that the preceding call stored under this guid. A
                            // null result leaves the menu button hidden unless the calendar data
                            // turns it on.
                            customer = App._todoService.GetRetCustomerData(ess_Order.Guid);   
                            if (customer is not null) 
                            {
                                // The cached customer answer is removed right after reading, so a
                                // later login for the same guid fetches fresh data.
                                App._todoService.DeleteRetCustomerData(ess_Order.Guid);

                                // An error answer or any other type leaves menuplanbuttonvisible
                                // at its false default.
                                var classname = customer.GetType().ToString();
                                if (classname.CompareTo("VorbestellAPP.Ess_ResponseError") != 0)
                                {
                                    if (classname.CompareTo("VorbestellAPP.Ess_ResponseCustomerData") == 0)
                                    {
                                        // The customer flag only sets the first value; an order
                                        // link in the calendar data below always switches the
                                        // button on.
                                        menuplanbuttonvisible = ((Ess_ResponseCustomerData)customer).has_external_orderlink;
                                    }
                                }
                            }
                            // 10.04.2024
                            HoleCalendarData cdata = new();
                            // The awaited call fills cdata.CalendarData. It stays null when
                            // nothing usable came back, and then the calendar defaults are kept.
                            await cdata.GetCalenderData(ess_Order);

                            if (cdata?.CalendarData is not null) {
                                DayData = cdata?.CalendarData;
                            }

                            if (DayData is not null)
                            {
                                var classname = DayData.GetType().ToString();
                                if (classname.CompareTo("VorbestellAPP.Ess_ResponseError") != 0)
                                {
                                    if (classname.CompareTo("VorbestellAPP.Ess_ResponserCalendarData") == 0)
                                    {
                                        // An order link always makes the menu button visible and
                                        // supplies its link, orientation and description, whatever
                                        // the customer flag said.
                                        if(((Ess_ResponserCalendarData)DayData).order_link is not null)
                                        {
                                            Order_Link orderLink = ((Ess_ResponserCalendarData)DayData).order_link!;
                                            menuplanbuttonvisible = true;
                                            menuplanhref = orderLink.href;

                                            // 07.05.2025
                                            menuplanorientation = orderLink.orientation;
                                            menuplandescription = orderLink.description;

                                            // thumbnail enthält Aktivierungsmerker und ein Mask.png, das genutzt werden kann
                                            if(orderLink.thumbnail is not null)
                                            {
                                                // The base64 image replaces the default file name,
                                                // so menuplanbuttonimage holds either a file name or
                                                // image data.
                                                if(orderLink.thumbnail.stream_base64 is not null)
                                                {
                                                    menuplanbuttonimage  = orderLink.thumbnail.stream_base64;
                                                    // Line breaks inside the base64 image become the
                                                    // literal characters \r\n, because this value is
                                                    // placed unescaped inside a JSON string below.
                                                    menuplanbuttonimage = ((menuplanbuttonimage is not null) ? menuplanbuttonimage : "").Replace("\r\n", @"\r\n");

                                                }
                                            }
                                        }
                                        // Day states are built only when the calendar answer has
                                        // items; otherwise an empty string is stored.
                                        if (((Ess_ResponserCalendarData)DayData).items is not null)
                                        {
                                            // daystates is itself JSON; its quotes are escaped
                                            // below so it can sit as a string value inside this
                                            // object.
                                            daystates = DiverseHelpers.MakeCalendarDataJson(((Ess_ResponserCalendarData)DayData));
                                        }
                                    }
                                }
                            }

                            // The request buffer is reused for the stored session record; the
                            // login request was already sent above.
                            sbJSON.Clear();
                            sbJSON.Append('{');

                            // Session record for this location. Most text values are escaped with
                            // JsonText; the image value is written as prepared above.
                            sbJSON.Append("\"version\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).version) + "\",");
                            sbJSON.Append("\"user\":\"" + JsonText(_dataLogin.user) + "\",");
                            sbJSON.Append("\"pnr\":\"" + JsonText(_dataLogin.pnr) + "\",");
                            sbJSON.Append("\"typ\":\"" + GetDeviceType(_dataLogin.typ) + "\",");
                            sbJSON.Append("\"security\":\"" + JsonText(_dataLogin.security) + "\",");
                            // https://stackoverflow.com/questions/42828314/convert-c-sharp-string-bool-to-boolean-without-if-statement
                            sbJSON.Append("\"staysigned\":" + _dataLogin.staysigned.ToString().ToLower() + ",");
                            sbJSON.Append("\"Guid\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).guid) + "\",");
                            sbJSON.Append("\"Token\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).token) + "\",");
                            sbJSON.Append("\"Url\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).url) + "\",");
                            sbJSON.Append("\"customername\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).customername) + "\",");
                            sbJSON.Append("\"projectname\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).projectname) + "\",");
                            sbJSON.Append("\"locationname\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).locationname) + "\",");
                            sbJSON.Append("\"locationshort\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).locationshort) + "\",");
                            sbJSON.Append("\"groupname\":\"" + JsonText(((Ess_ResponseLoginOK)deserialized).groupname) + "\",");
                            // 04.11.2024 aus aktuellem Anlass ...
                            sbJSON.Append("\"qrcardEnabled\":\"" + xqrcardenabled.ToString().ToLower() + "\",");
                            // qrcardEnabled and eBonEnabled are stored as quoted strings "true" or
                            // "false", while staysigned and menuplanbuttonvisible are bare
                            // literals. Code reading this record has to expect both forms.
                            sbJSON.Append("\"eBonEnabled\":\"" + ((Ess_ResponseLoginOK)deserialized).eBonEnabled.ToString().ToLower() + "\",");

                            // No card number comes with the login answer, so "-" is stored.
                            sbJSON.Append("\"cardnr\":\"-\",");
                            // The server does not send a lease time, so a fixed 1 is stored.
                            sbJSON.Append("\"leasetimesec\":\"1\",");   // diese Info bekommen wir nicht, deswegen setzen wir eine 1 hin.
                            // Written as 24-hour time without a zone marker, although both values
                            // are UTC.
                            sbJSON.Append("\"leasedate\":\"" + DateGueltig.ToString("yyyy-MM-dd HH:mm:ss") + "\",");
                            sbJSON.Append("\"lastupdate\":\"" + LastUpdate.ToString("yyyy-MM-dd HH:mm:ss") + "\",");

                            sbJSON.Append("\"menuplanbuttonvisible\":" + menuplanbuttonvisible.ToString().ToLower() + ",");
                            sbJSON.Append("\"menuplanhref\":\"" + JsonText(menuplanhref) + "\",");
                            // 07.05.2025
                            sbJSON.Append("\"menuplanorientation\":\"" + JsonText(menuplanorientation) + "\",");
                            sbJSON.Append("\"menuplandescription\":\"" + JsonText(menuplandescription) + "\",");

                            sbJSON.Append("\"menuplanbuttonimage\":\"" + menuplanbuttonimage + "\",");
                            // 19.04.2024
                            sbJSON.Append("\"daystates\":\"" + JsonText(daystates) + "\",");
                            // The profile image starts empty and, as the last field, has no
                            // trailing comma.
                            sbJSON.Append("\"profilimage\":\"\"");

                            sbJSON.Append('}');

                            // Existence is checked before WriteToPreference, because after that
                            // write the key always exists and the insert-or-update choice below
                            // would be lost.
                            ItemExists = DictionaryHelper.CheckIfParamExist(((Ess_ResponseLoginOK)deserialized).guid);

                            DictionaryHelper.WriteToPreference(((Ess_ResponseLoginOK)deserialized).guid, sbJSON.ToString());
                            // if there exist more than one Standort, the security have to save
                            DictionaryHelper.WriteToPreference("security", _dataLogin.security);

                            // Datenbank schreiben für Aktionsverwaltung (Aufgaben) vor dem Anmeldebildschrim
                            if (App._viewModel is not null)
                            {
                                // A new location gets a new database item; a known one only has
                                // its QR card and eBon button visibility refreshed.
                                if (ItemExists == false)
                                {
                                    await App._viewModel.DataStore!.AddNewItemAsync(((Ess_ResponseLoginOK)deserialized).guid!, sbJSON.ToString());
                                }
                                else
                                {
                                    // Every stored item whose key equals the guid is updated, so
                                    // duplicates with the same key all get the new button flags.
                                    var dblogin = await App._viewModel.DataStore!.GetItemsAsync(true);
                                    for (int a = 0; a < dblogin.Count(); a++)
                                    {
                                        UserItem? standort = dblogin.ElementAt(a) as UserItem;
                                        // Every stored item is assumed to be a UserItem; any other
                                        // type makes the cast null and throws here.
                                        if (standort!.Key.Equals(((Ess_ResponseLoginOK)deserialized).guid))
                                        {
                                            standort.IsVisibleAusweisButton = xqrcardenabled;
                                            // 04.11.2024
                                            standort.IsVisibleEBonButton = ((Ess_ResponseLoginOK)deserialized).eBonEnabled;
                                            await App._viewModel.DataStore.UpdateItemAsync(standort);
                                        }
                                    }
                                }
                            }
                            return true;
                        }
                        else
                        {
                            // A LoginOK answer with an empty or null guid shows the
                            // wrong-credentials message and clears the stored URL.
                            ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_falsche_anmeldedaten, "VerarbeiteLogin_New", "LoginViewModel");
                            Data.SetUrl("");
                            return false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception along the way, including in the follow-up requests or the storage
                // calls, clears the stored URL, and the method returns false.
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "VerarbeiteLogin_New", "LoginViewModel");
                Data.SetUrl("");
            }
            return false;
        }

        /// <summary>
        /// The work runs on a pool thread. IsBusy is set true and reset to false in finally, so it
        /// ends false even when something throws.
        /// </summary>
        private async Task LoadData()
        {
            await Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Runs from GoToMainCommand as async void. Exceptions are caught here because the command
        /// cannot observe them. Nothing happens while the main page is marked open.
        /// </summary>
        private async void NavigateToMainPage()
        {
            try
            {
                if (AppShell.MainPage_IsOpen == false)
                {
                    await InAppNavigation.GotoMainPage();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "NavigateToMainPage", "LoginViewModel");
            }
        }
        /// <summary>
        /// The open flag is set before navigating, so repeated calls push the page once. The
        /// navigation task is not awaited, so the catch only sees errors raised before that task
        /// starts.
        /// </summary>
        public void NavigateBack()
        {
            try
            {
                if (AppShell.MensaOrderPage_IsOpen == false)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    _ = Shell.Current?.GoToAsync(@"MensaOrderPage");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "NavigateBack", "LoginViewModel");
            }
        }


        public async void CloseScanView()
        {
            // Both switches are toggled, so the on and off flags stay opposite only if they
            // started opposite.
            await Application.Current.Dispatcher.DispatchAsync(() =>
            {
                Schalter_On = !Schalter_On;
                Schalter_Off = !Schalter_Off;
                // Assigning through the setter saves the current command in turn, so calls swap
                // back and forth. With saved A and current B, a call leaves current A and saved B;
                // the next call makes B current again.
                if (_save_gobackcommand != null)
                {
                    GoBackCommand = _save_gobackcommand;
                }
            });
        }

        /// <summary>
        /// LoadData finishes first, then the base Initialize is called.
        /// </summary>
        public override async Task Initialize()
        {
            await LoadData();
            base.Initialize();
        }

        /// <summary>
        /// Shows the explanation page as a popup, with the push animated.
        /// </summary>
        async Task ExcecuteErklaerungLoginPageCommand()
        {
            ErklaerungLoginPage erklaerungLoginPage = new();
            await Mopups.Services.MopupService.Instance.PushAsync(erklaerungLoginPage, true);
        }

        async Task ExcecuteRegistrierungCommand()
        {
            try
            {
                // Without internet, registration is not opened and a message is logged and shown
                // instead.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // 23.12.2024 ... um Doppelte zu vermeiden
                    if (AppShell.Selbstregistrierung_IsOpen == false)
                    {
                        AppShell.Selbstregistrierung_IsOpen = true;
                        // The current entries are passed on so registration starts with what the
                        // user typed.
                        await Shell.Current!.GoToAsync($"Selbstregistrierung" + "?xBenutzername=" + Uri.EscapeDataString(Benutzername) + "" +
                                            "&Projektnr=" + Uri.EscapeDataString(Projektnummer) + "" +
                                            "&Passwort=" + Uri.EscapeDataString(Passwort) + "" +
                                            "&Staysigned=" + Angemeldet_bleiben.ToString().ToLower());
                    }
                }
                else
                {
                    ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.error_nointernet, "ExcecuteRegistrierungCommand", "LoginViewModel");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "ExcecuteRegistrierungCommand", "LoginViewModel");
            }
        }
    }
}
