/*
 * Drives the order page: a load command refills Items from the data store, two methods navigate to
 * the main page or the login route, and CloseAusweisView flips the two switch flags and restores
 * the previous back command. Initialize sets IsBusy to true, and only the end of a load clears it,
 * in a finally block; while it is true, both navigation methods return without doing anything, so
 * if Initialize runs after a load has ended, navigation stays blocked. Every load, successful or
 * not, also sets App.ShowPushnotificationPopup.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using VorbestellAPP.Views;

namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// Binds the base to UserItem, so DataStore resolves IDataStore&lt;UserItem&gt;.
    /// </summary>
    public class MensaOrderViewModel : MensaOrderBaseViewModel<UserItem>
    {
        private ObservableCollection<UserItem> items;
        /// <summary>
        /// Private auto-property used only as storage behind GoToMainCommand.
        /// </summary>
        private ICommand gotomaincommand {  get; set; }
        public ICommand LoadItemsCommand { get; }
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
        public ObservableCollection<UserItem> Items
        {
            get => items;
            set
            {
                if (Equals(items, value))
                    return;

                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        // --- Backing Fields ---
        private bool _schalterOn = true;
        /// <summary>
        /// Starts opposite to _schalterOn; CloseAusweisView flips both together, so they stay
        /// opposite unless one is set alone.
        /// </summary>
        private bool _schalterOff = false;
        private string _backgroundImage = "";
        private ICommand _gobackcommand;
        /// <summary>
        /// Holds the command that GoBackCommand last replaced; null until GoBackCommand has been
        /// assigned at least twice, since the first assignment replaces null.
        /// </summary>
        private ICommand _save_gobackcommand;
        private string _ueberschrift = ""; // Startwert
        private string _ueberschrichtFS = "25"; // Startwert
        private double _uebwr = 180;
        private string _ablaufzeit = "";
        private string _verfuegbetrag = "";
        private string _customername = "";
        private string _textcolorzb = "";
        private string _imgScale = "4";
        private bool _isBusy;

        /// <summary>
        /// Any exception here is shown through ErrorLogger and swallowed, so the commands assigned
        /// after the failing step stay null.
        /// </summary>
        public MensaOrderViewModel()
        {
            try
            {
                Title = "Daten aktualisieren";
                Items = new ObservableCollection<UserItem>();
                // The command starts the load without waiting for it; ExecuteLoadItemsCommand
                // catches failures of the load itself.
                LoadItemsCommand = new Command(async () =>
                {
                    await ExecuteLoadItemsCommand();
                });
                GoToMainCommand = new Command(NavigateToMainPage);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowError("", ex.Message);
            }
        }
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
        public double UebWR
        {
            get => _uebwr;
            set
            {
                if (_uebwr != value)
                {
                    _uebwr = value;
                    OnPropertyChanged(nameof(UebWR));
                }
            }
        }
        public ICommand GoBackCommand
        {
            get => _gobackcommand;
            set
            {
                // For example, assigning A and then B leaves _gobackcommand at B and
                // _save_gobackcommand at A; assigning the same instance again changes nothing.
                if (!Equals(_gobackcommand, value))
                {
                    _save_gobackcommand = _gobackcommand;
                    _gobackcommand = value;
                    OnPropertyChanged(nameof(GoBackCommand));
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
        public string Ueberschrift
        {
            get => _ueberschrift;
            set
            {
                if (_ueberschrift != value)
                {
                    _ueberschrift = value;
                    OnPropertyChanged(nameof(Ueberschrift));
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
        public string Ablaufzeit
        {
            get => _ablaufzeit;
            set
            {
                if (_ablaufzeit != value)
                {
                    _ablaufzeit = value;
                    OnPropertyChanged(nameof(Ablaufzeit));
                }
            }
        }
        public string Verfuegbetrag
        {
            get => _verfuegbetrag;
            set
            {
                if (_verfuegbetrag != value)
                {
                    _verfuegbetrag = value;
                    OnPropertyChanged(nameof(Verfuegbetrag));
                }
            }
        }
        public string CustomerName
        {
            get => _customername;
            set
            {
                if (_customername != value)
                {
                    _customername = value;
                    OnPropertyChanged(nameof(CustomerName));
                }
            }
        }
        public string TextcolorZB
        {
            get => _textcolorzb;
            set
            {
                if (_textcolorzb != value)
                {
                    _textcolorzb = value;
                    OnPropertyChanged(nameof(TextcolorZB));
                }
            }
        }
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }
        /// <summary>
        /// async void, so callers cannot await it or see its exceptions. The property changes run
        /// on a thread-pool thread through Task.Run, so their change notifications are raised from
        /// that thread.
        /// </summary>
        public async void CloseAusweisView()
        {
            await Task.Run(() =>
            {
                Schalter_On = !Schalter_On;
                Schalter_Off = !Schalter_Off;
                // Überschrift 
                Ueberschrift = Resources.VorbestellAPPRes.meine_konten;
                // Resets the width to 180, its initial value.
                UebWR = 180;

                // --- Zurückschalten aus der Ausweisansicht ---
                if (_save_gobackcommand != null)
                    GoBackCommand = _save_gobackcommand;
            });
        }
        /// <summary>
        /// Fills a fresh collection and assigns it once, so bound views get one Items change
        /// instead of one per item; if reading the store throws, Items keeps its previous content.
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            try
            {
                var items = new ObservableCollection<UserItem>();
                var syncItems = DataStore.GetItemsSync(true);
                foreach (var item in syncItems)
                {
                    items.Add(item);
                }
                Items = items;
            }
            catch (Exception ex)
            {
                // The error is shown as an alert on the current main page with the exception text.
                await Application.Current.MainPage.DisplayAlert(Resources.VorbestellAPPRes.error_error, ex.Message.ToString(), "OK");
            }
            finally
            {
                // Runs after success and failure alike, ending the busy state begun in Initialize.
                IsBusy = false;
                App.ShowPushnotificationPopup =  true;
            }
        }
        /// <summary>
        /// Does nothing while the main page flag is set or a load is pending; it does not set the
        /// flag itself before calling GotoMainPage.
        /// </summary>
        private async void NavigateToMainPage()
        {
            if (!AppShell.MainPage_IsOpen)
            {
                if (IsBusy)
                {
                    return;
                }
                await Helpers.InAppNavigation.GotoMainPage();
            }
        }
        public async void NavigateBack()
        {
            if (!AppShell.LoginPage_IsOpen)
            {
                if (IsBusy)
                { 
                    return;
                }
                // Set before navigating so that a second call while the login page is open returns
                // early. The route passes an empty user name and project number with
                // Staysigned=true, giving "LoginPage?xBenutzername=&Projektnr=&Staysigned=true".
                AppShell.LoginPage_IsOpen = true;    
                await Shell.Current.GoToAsync($"{"LoginPage"}?xBenutzername={""}&Projektnr={""}&Staysigned={"true"}");
            }
        }
        public override Task Initialize()
        {
            // Set before the base initialization so the navigation methods stay blocked until a
            // load finishes.
            IsBusy = true;
            return base.Initialize();
        }
    }
}
