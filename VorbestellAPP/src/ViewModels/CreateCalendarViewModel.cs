/*
 * Holds the state of the calendar page: bindable display values (heading, font size, width,
 * background, avatar), a JSON string of day states, and a Calendar built lazily by InitCalendar.
 * The page is expected to set DayStates and then call InitCalendar. The first call builds the
 * calendar, creates the two calendar commands, subscribes to DaysUpdated and fills the days. Later
 * calls only hand the current DayStates to the existing calendar and refresh it. The calendar
 * commands are null until InitCalendar has run. Navigation goes through InAppNavigation, either to
 * the main page or back to the order page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using System.Windows.Input;
using VorbestellApp.Core;
using XCalendar.Core.Enums;
using XCalendar.Core.Interfaces;
using XCalendar.Core.Models;
using XCalendar.Core.Extensions;
using System.Diagnostics.CodeAnalysis;
using VorbestellAPP.Helpers;

// Namespace Zuweisung
// ########################################################
namespace VorbestellAPP.ViewModels;

// ########################################################
/// <summary>
/// CreateCalendarViewModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class CreateCalendarViewModel : CoreBaseViewModel
{
    #region Bindingsvariablen


    #region von INotifyPropertyChanged benötigt
    private BestellCommandData _bestellCommandPar;
    /// <summary>
    /// Private wrapper behind XBestellCommandPar; it raises the change for the public name and for
    /// the field name, so callers inside the class can set it without going through the public
    /// setter.
    /// </summary>
    private BestellCommandData _xBestellCommandPar
    {
        get =>  _bestellCommandPar;
        set
        {
            // When both values are null, Equals returns true and the setter returns early, so
            // assigning null twice raises nothing.
            if (Equals(_bestellCommandPar, value))
            {
                return;
            }

            _bestellCommandPar = value;
            // When the public XBestellCommandPar setter calls this wrapper, one change raises
            // XBestellCommandPar twice: once here and once in the public setter.
            OnPropertyChanged(nameof(XBestellCommandPar));
            OnPropertyChanged(nameof(_xBestellCommandPar));
        }
    }
    // ########################################################
    public string DayStates
    {
        get { return _dayStates; }
        set
        {
            // The setter only stores the string and notifies bindings; the Calendar sees a new
            // value only when InitCalendar runs again and copies it across.
            if (_dayStates != value)
            {
                _dayStates = value;
                OnPropertyChanged();
            }
        }
    }

    // ########################################################
    public string BackgroundImage
    {
        get { return _backgroundImage; }
        set
        {
            if (_backgroundImage != value)
            {
                _backgroundImage = value;
                OnPropertyChanged();
            }
        }
    }
    // ########################################################
    private string _imgScale = "3";
    /// <summary>
    /// Kept as a string for the binding, with "3" as the start value.
    /// </summary>
    public string ImgScale
    {
        get { return _imgScale; }
        set
        {
            if (_imgScale != value)
            {
                _imgScale = value;
                OnPropertyChanged();
            }
        }
    }
    // ##################################################################
    private string _widthRequestDefaultButton;
    /// <summary>
    /// Starts as null, because the field has no initializer, until the page assigns a value.
    /// </summary>
    public string WidthRequestDefaultButton
    {
        get { return _widthRequestDefaultButton; }
        set
        {
            if (_widthRequestDefaultButton != value)
            {
                _widthRequestDefaultButton = value;
                OnPropertyChanged();
            }
        }
    }
    #endregion von INotifyPropertyChanged benötigt


    #region Command's
    // ##################################################################
    private ICommand _goToMainCommand;
    /// <summary>
    /// The constructor assigns this command once and nothing in the class replaces it.
    /// </summary>
    public ICommand GoToMainCommand { get => _goToMainCommand; set { if (Equals(_goToMainCommand, value)) return; _goToMainCommand = value; OnPropertyChanged(); } }
    // ##################################################################
    private ICommand _anmeldenCommand;
    public ICommand AnmeldenCommand { get => _anmeldenCommand; set { if (Equals(_anmeldenCommand, value)) return; _anmeldenCommand = value; OnPropertyChanged(); } }
    #endregion Command's

    // ##################################################################
    private double _uebwr = 250;
    // ##################################################################
    private string _ueberschrift = "";
    /// <summary>
    /// Heading font size is kept as a string for the binding; "25" is the start value.
    /// </summary>
    private string _ueberschrichtFS = "25";
    /// <summary>
    /// Start value in JSON: one placeholder day far in the future marked noOffer, so the calendar
    /// gets valid JSON before real day states are set.
    /// </summary>
    private string _dayStates = "{\"days\" : [{\"date\": \"31.12.2099\",\"isBooked\" : false,\"isInvalid\" : false,\"noOffer\" : true}]}";
    private string _backgroundImage = "";

    #endregion Bindingsvariablen

    #region Konstruktor
    // ################################################
    public CreateCalendarViewModel()
    {
        // Only GoToMainCommand exists after construction; GoBackCommand and
        // CreateCalendarPageCommand stay null until set from outside, and the calendar commands
        // stay null until InitCalendar runs.
        GoToMainCommand = new Command(NavigateToMainPage);
    }
   

    // ********************************************************
    private ImageSource _avatarsource;
    public ImageSource Avatarsource
    {
        get => _avatarsource;
        set
        {
            // Reference comparison, so assigning a new ImageSource for the same picture still
            // raises a change.
            if (_avatarsource != value)
            {
                _avatarsource = value;
                OnPropertyChanged();
            }
        }
    }
    // ********************************************************
    public double UebWR
    {
        get { return _uebwr; }
        set
        {
            if (_uebwr != value)
            {
                _uebwr = value;
                OnPropertyChanged();
            }
        }
    }
    // ********************************************************
    public string Ueberschrift
    {
        get { return _ueberschrift; }
        set
        {
            if (_ueberschrift != value)
            {
                _ueberschrift = value;
                OnPropertyChanged();
            }
        }
    }
    // ********************************************************
    public string UeberschriftFS
    {
        get { return _ueberschrichtFS; }
        set
        {
            if (_ueberschrichtFS != value)
            {
                _ueberschrichtFS = value;
                OnPropertyChanged();
            }
        }
    }
    // ------------------------------------------------
    private ICommand _gobackcommand = null;
    private ICommand _save_gobackcommand = null;
    /// <summary>
    /// Keeps the previous command in _save_gobackcommand on each change, so only the last replaced
    /// command is remembered.
    /// </summary>
    public ICommand GoBackCommand { get { return _gobackcommand; } set { if (_gobackcommand != value) { _save_gobackcommand = _gobackcommand; _gobackcommand = value; OnPropertyChanged(); } } }
    // ------------------------------------------------
    private ICommand _createCalendarPageCommand = null;
    /// <summary>
    /// The != check on ICommand compares references, so only assigning a different command object
    /// raises a change.
    /// </summary>
    public ICommand CreateCalendarPageCommand { get { return _createCalendarPageCommand; } set { if (_createCalendarPageCommand != value) { _createCalendarPageCommand = value; OnPropertyChanged(); } } }
    // ------------------------------------------------
    public BestellCommandData XBestellCommandPar { get { return _xBestellCommandPar; } set { if (_xBestellCommandPar != value) { _xBestellCommandPar = value; OnPropertyChanged(); } } }

    // ************************************************
    private async void NavigateToMainPage()
    {
        // The command runs this as async void, so Execute returns before the navigation has
        // finished.
        await InAppNavigation.GotoMainPage();
    }
    /// <summary>
    /// Public so the page can call it directly; async void, so errors in navigation are not seen by
    /// the caller.
    /// </summary>
    public async void NavigateBack()
    {
        await InAppNavigation.GotoMensaOrderPage();
    }

    // ##################################################################
    public override async Task Initialize()
    {
        await base.Initialize();
    }
    #endregion Properties
    #region Calendar
    // ###############################################
    private Calendar<CalendarDay> _calendar;
    /// <summary>
    /// InitCalendar assigns this once; the change event lets a view that was bound while the value
    /// was still null pick up the new calendar.
    /// </summary>
    public Calendar<CalendarDay> Calendar
    {
        get => _calendar;
        set
        {
            if (Equals(_calendar, value))
            {
                return;
            }

            _calendar = value;
            OnPropertyChanged();
        }
    }
    // ******************************************

    private CalendarDay _outsideCalendarDay;
    public CalendarDay OutsideCalendarDay
    {
        get => _outsideCalendarDay;
        set
        {
            if (Equals(_outsideCalendarDay, value))
            {
                return;
            }

            // In the shown code this is assigned only once, in InitCalendar. Later refreshes go
            // through UpdateDay on the same instance and do not pass through this setter.
            _outsideCalendarDay = value;
            OnPropertyChanged();
        }
    }
    #endregion Calendar
    // ##########################################################################
    #region Calendar ICommands
    // ++++++++++++++++++++++++++++++++++++++++
    private ICommand _navigateCalendarCommand;
    /// <summary>
    /// Null until the first InitCalendar call creates it, so a button bound earlier gets the
    /// command through this property's change event.
    /// </summary>
    public ICommand NavigateCalendarCommand { get => _navigateCalendarCommand; set { if (Equals(_navigateCalendarCommand, value)) return; _navigateCalendarCommand = value; OnPropertyChanged(); } }
    // ++++++++++++++++++++++++++++++++++++++++
    private ICommand _changeDateSelectionCommand;
    public ICommand ChangeDateSelectionCommand { get => _changeDateSelectionCommand; set { if (Equals(_changeDateSelectionCommand, value)) return; _changeDateSelectionCommand = value; OnPropertyChanged(); } }
    #endregion Calendar ICommands
    // ##########################################################################
    #region CalendarMethoden
    // %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%
    public void InitCalendar()
    {
        // If constructing the calendar throws, Calendar stays null and the next call tries again.
        // If a later step throws, Calendar is already set, so the next call takes the else branch
        // and the commands or the sizing from the first branch may be missing.
        try
        {
            // A single OutsideCalendarDay is reused and refreshed on every DaysUpdated.
            if (OutsideCalendarDay == null)
            {
                // Created before the calendar so the UpdateDay calls below never receive null.
                OutsideCalendarDay = new CalendarDay();
            }

            // Example: the first call finds Calendar null and builds it with 28 rows and
            // single-day selection. A second call after DayStates changes only copies the new
            // string and refreshes the days.
            if (Calendar == null)
            {
                // Built only once; later calls take the else branch and only push the current
                // DayStates.
                Calendar = new()
                {
                    DayStates = DayStates,
                    CalType = (int)XCalTypes.DAYLY,
                    SelectionAction =
                            SelectionAction.SelectSingle,
                    SelectionType = SelectionType.Day,
                    Rows = 28,
                    AutoRows = false,
                    PageStartMode = PageStartMode.Sunday,
                    AutoRowsIsConsistent = false,
                    XUrl = "",
                    DayHeightRequest = 40
                };
                // With Command<int>, MAUI treats a null or non-int CommandParameter as invalid, so
                // NavigateCalendar does not run for such a parameter.
                NavigateCalendarCommand = new Command<int>(NavigateCalendar);
                ChangeDateSelectionCommand = new Command<DateTime>(ChangeDateSelection);
                Calendar.DaysUpdated += Calendar_DaysUpdated;
                // Filled once before UpdateDays so the outside day is valid before the first
                // DaysUpdated arrives.
                Calendar.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate);
                // Refreshes the visible days for the current navigated date after the outside day
                // has been filled.
                Calendar.UpdateDays(Calendar.NavigatedDate);

                //  Schriftgröße und Abstände anpassen
                Calendar.GeneralFontsize = ( App.ScreenHeight < 1000) ? 10 : 16;
                // Phones get 75 or 130 by screen height, tablets always 150; this overrides the 40
                // set in the initializer.
                Calendar.DayHeightRequest = DeviceHelper.DeviceIsPhone() ? ((App.ScreenHeight < 1000) ? 75 : 130) : 150;
            }
            else
            {
                // Font size and day height are applied only when the calendar is first built, so
                // this branch does not adjust them again.
                Calendar.DayStates = DayStates;
                // Removed first so that repeated calls keep a single subscription.
                Calendar.DaysUpdated -= Calendar_DaysUpdated;
                Calendar.DaysUpdated += Calendar_DaysUpdated;
                // Same order as in the first build: the outside day is filled first, then all days
                // are refreshed.
                Calendar.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate);
                Calendar.UpdateDays(Calendar.NavigatedDate);
            }
        }
        catch (Exception e)
        {
            // The log uses the name CreateCalendarPageViewModel rather than the class name, so
            // entries must be searched under that name.
            ErrorLogger.ShowErrorLog(true, e.Message, "CreateCalendarPageViewModel", "InitCalendar");
        }
    }
    // %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%
    public void NavigateCalendar(int Amount)
    {
        // Amount is passed to the calendar as given; does nothing before InitCalendar has built
        // the calendar.
        Calendar?.NavigateCalendar(Amount);
    }
    // %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%
    public void ChangeDateSelection(DateTime DateTime)
    {
        // Passes the date on unchanged; before InitCalendar has run, the null check makes this do
        // nothing.
        Calendar?.ChangeDateSelection(DateTime);
    }
    // %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%
    private void Calendar_DaysUpdated(object sender, EventArgs e)
    {
        // Keeps the outside day in step with the navigated date after each page change.
        Calendar?.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate);
    }

    // %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%
    #endregion CalendarMethoden
}
