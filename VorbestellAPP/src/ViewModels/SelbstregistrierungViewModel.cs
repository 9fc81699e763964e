/*
 * Holds a user name, project number, password and stay-signed flag, plus layout values, each
 * notifying only on a change. NavigateBack sends the name, number and flag to the login route as
 * query parameters; NavigateToMainPage calls the shared GotoMainPage helper. CloseScanView flips
 * the two switch flags on the UI thread and puts back the GoBackCommand that the last assignment
 * replaced.
 */
using VorbestellAPP.Views;
using System.Windows.Input; // Für ICommand
using VorbestellAPP.Helpers;

namespace VorbestellAPP.ViewModels
{
    public class SelbstregistrierungViewModel : VorbestellApp.Core.CoreBaseViewModel
    {
        /// <summary>
        /// Private auto-property used only as storage behind GoToMainCommand.
        /// </summary>
        private ICommand gotomaincommand {  get; set; }
        public ICommand GoToMainCommand
        {
            get => gotomaincommand;
            set
            {
                if (Equals(gotomaincommand, value))
                    return;
                gotomaincommand = value;
                OnPropertyChanged(nameof(GoToMainCommand));
            }
        }
        // --- Backing Fields ---
        private bool _schalterOn = true;
        private bool _schalterOff = false;
        private string _backgroundImage = "";
        private ICommand _gobackcommand;
        /// <summary>
        /// Holds the command GoBackCommand last replaced; the constructor's assignment replaces
        /// null, so this stays null until GoBackCommand is set a second time.
        /// </summary>
        private ICommand _save_gobackcommand;
        private string _ueberschrichtFS = "25"; // Startwert
        private string _benutzername = "";
        private string _projektnummer = "";
        private string _passwort = "";
        /// <summary>
        /// Starts true, so NavigateBack passes Staysigned=True unless the flag is cleared.
        /// </summary>
        private bool _staysigned = true;
        private string _imgScale = "3";

        public SelbstregistrierungViewModel()
        {
            try
            {
                GoBackCommand = new Command(NavigateBack);
                GoToMainCommand = new Command(NavigateToMainPage);
            }
            catch (Exception ex)
            {
                // Errors are logged with the class and method names and swallowed; GoToMainCommand
                // stays null if creating the back command fails.
                ErrorLogger.ShowErrorLog(true, ex.Message, "SelbstregistrierungViewModel", "Konstruktor");
            }
        }

        public ICommand GoBackCommand
        {
            get => _gobackcommand;
            set
            {
                if (!Equals(_gobackcommand, value))
                {
                    // For example, after the constructor sets A, assigning B leaves B current and
                    // A saved for CloseScanView.
                    _save_gobackcommand = _gobackcommand;
                    _gobackcommand = value;
                    OnPropertyChanged(nameof(GoBackCommand));
                }
            }
        }

        /// <summary>
        /// Starts true, opposite to Schalter_Off; CloseScanView flips both, keeping them opposite
        /// unless one is set alone.
        /// </summary>
        public bool Schalter_On
        {
            get => _schalterOn;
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
            get => _schalterOff;
            set
            {
                if (_schalterOff != value)
                {
                    _schalterOff = value;
                    OnPropertyChanged(nameof(Schalter_Off));
                }
            }
        }
        public string BackgroundImage
        {
            get => _backgroundImage;
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    OnPropertyChanged(nameof(BackgroundImage));
                }
            }
        }
        public string UeberschriftFS
        {
            get => _ueberschrichtFS;
            set
            {
                if (_ueberschrichtFS != value)
                {
                    _ueberschrichtFS = value;
                    OnPropertyChanged(nameof(UeberschriftFS));
                }
            }
        }
        public string Benutzername
        {
            get => _benutzername;
            set
            {
                if (_benutzername != value)
                {
                    _benutzername = value;
                    OnPropertyChanged(nameof(Benutzername));
                }
            }
        }
        public string Projektnummer
        {
            get => _projektnummer;
            set
            {
                if (_projektnummer != value)
                {
                    _projektnummer = value;
                    OnPropertyChanged(nameof(Projektnummer));
                }
            }
        }
        /// <summary>
        /// Kept only in this view model; NavigateBack leaves it out of the login route.
        /// </summary>
        public string Passwort
        {
            get => _passwort;
            set
            {
                if (_passwort != value)
                {
                    _passwort = value;
                    OnPropertyChanged(nameof(Passwort));
                }
            }
        }
        public bool Staysigned
        {
            get => _staysigned;
            set
            {
                if (_staysigned != value)
                {
                    _staysigned = value;
                    OnPropertyChanged(nameof(Staysigned));
                }
            }
        }
        public string ImgScale
        {
            get => _imgScale;
            set
            {
                if (_imgScale != value)
                {
                    _imgScale = value;
                    OnPropertyChanged(nameof(ImgScale));
                }
            }
        }

        /// <summary>
        /// No page flag or busy check here, so each call starts GotoMainPage.
        /// </summary>
        private async void NavigateToMainPage()
        {
                await InAppNavigation.GotoMainPage();
        }
        public async void NavigateBack()
        {
            if (!AppShell.LoginPage_IsOpen)
            {
                // The flag is only raised here; the navigation below runs even when it was already
                // set.
                AppShell.LoginPage_IsOpen = true;
            }
            // A bool is written as "True" or "False"; name and number are escaped. For example, user
            // "abc" and project "12" give "LoginPage?xBenutzername=abc&Projektnr=12&Staysigned=True".
            await Shell.Current?.GoToAsync($"{"LoginPage"}?xBenutzername={Uri.EscapeDataString(_benutzername)}&Projektnr={Uri.EscapeDataString(_projektnummer)}&Staysigned={_staysigned}");
        }
        public override async Task Initialize()
        {
            await base.Initialize();
        }
        /// <summary>
        /// async void, so callers cannot await it. The changes run through the application
        /// dispatcher, so their change notifications are raised on the UI thread.
        /// </summary>
        public async void CloseScanView()
        {
            await Application.Current.Dispatcher.DispatchAsync(() =>
            {
                Schalter_On = !Schalter_On;
                Schalter_Off = !Schalter_Off;

                // The setter saves the current command in turn, so a second call swaps the two
                // commands back.
                if (_save_gobackcommand != null)
                    GoBackCommand = _save_gobackcommand;
            });
        }
    }
}
