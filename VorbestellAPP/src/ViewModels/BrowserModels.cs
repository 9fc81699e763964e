/*
 * Provides three view models for pages that show a web view loaded from Data.GetURL(), each
 * exposing commands that leave the browser page through Shell navigation. BrowserConsumerModel
 * binds both of its commands to the order page and carries rotation, anchor, scale and alignment
 * values for its view. BrowserExternModel goes back to the main page and forward to the order
 * page. BrowserModel also picks its forward target from GotoWhichPage and holds a header text and
 * an on/off flag. Forward navigation in all three checks and sets static AppShell open flags
 * before pushing a route, so a repeated command does not push the same page again.
 */
using System;
using System.Windows.Input;
using VorbestellApp.Core;
using Microsoft.Maui.Controls;
using WebView = Microsoft.Maui.Controls.WebView;
using System.Threading.Tasks;
using VorbestellAPP.Helpers;
using System.Diagnostics.CodeAnalysis;

// Namespace Zuweisung
// ########################################################
namespace VorbestellAPP.ViewModels;

// ########################################################
/// <summary>
/// BrowserConsumerModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class BrowserConsumerModel : CoreBaseViewModel
{
    #region Bindingsvariablen
    #region Command's
    // ##################################################################
    private ICommand _goBackCommand;
    public ICommand GoBackCommand { get => _goBackCommand; set { if (Equals(_goBackCommand, value)) return; _goBackCommand = value; OnPropertyChanged(); } }
    // ##################################################################
    private ICommand _goToMensaOrderPageCommand;
    public ICommand GoToMensaOrderPageCommand { get => _goToMensaOrderPageCommand; set { if (Equals(_goToMensaOrderPageCommand, value)) return; _goToMensaOrderPageCommand = value; OnPropertyChanged(); } }
    #endregion Command's
    // ##################################################################
    private string _imgScale = "3";
    // ##################################################################
    private double _rotation;
    // ##################################################################
    private double _anchorX = 0.25;
    // ##################################################################
    private double _anchorY = 0.25;
    // ##################################################################
    private double _viewScaleX = 1.4;
    // ##################################################################
    private double _viewScaleY = 1.4;
    // ##################################################################
    private LayoutOptions _horizontal_Opt = LayoutOptions.Start;
    #endregion Bindingsvariablen

    #region Konstruktor
    public BrowserConsumerModel()
    {
        // If Data.GetURL() throws, the error is logged and construction still completes.
        // WebViewSource and both commands are then left null, because they are assigned after the
        // URL is read.
        try
        {
            WebViewSource = new UrlWebViewSource { Url = Data.GetURL() };
            // Both commands run the same navigation, so back and forward both lead to the order
            // page in this view model.
            GoBackCommand = new Command(NavigateToMensaOrderPage);
            GoToMensaOrderPageCommand = new Command(NavigateToMensaOrderPage);
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "BrowserExternModel", "");
        }
    }
    #endregion Konstruktor

    #region Properties
    public UrlWebViewSource WebViewSource { get; }

    private async  void NavigateToMainPage()
    {
        await InAppNavigation.GotoMainPage();
    }

    private async void NavigateToMensaOrderPage()
    {
        // The static flag is set before GoToAsync is awaited, so a second tap during navigation
        // sees true and pushes nothing. While the flag stays true, this command does nothing at
        // all.
        if (!AppShell.MensaOrderPage_IsOpen)
        {
            AppShell.MensaOrderPage_IsOpen = true;
            // A bare registered route name is pushed onto the current navigation stack, on top of
            // the browser page.
            await Shell.Current.GoToAsync("MensaOrderPage");
        }
    }

    public LayoutOptions Horizontal_Opt
    {
        get { return _horizontal_Opt; }
        set
        {
            // LayoutOptions is compared by value, so only a different alignment or expand setting
            // raises a change.
            if (_horizontal_Opt != value)
            {
                _horizontal_Opt = value;
                OnPropertyChanged();
            }
        }
    }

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

    // Eigenschaften und von INotifyPropertyChanged benötigt
    public double Rotation
    {
        get { return _rotation; }
        set
        {
            if (_rotation != value)
            {
                _rotation = value;
                OnPropertyChanged();
            }
        }
    }

    public double AnchorX
    {
        get { return _anchorX; }
        set
        {
            if (_anchorX != value)
            {
                _anchorX = value;
                OnPropertyChanged();
            }
        }
    }

    public double AnchorY
    {
        get { return _anchorY; }
        set
        {
            if (_anchorY != value)
            {
                _anchorY = value;
                OnPropertyChanged();
            }
        }
    }

    public double ViewScaleX
    {
        get { return _viewScaleX; }
        set
        {
            if (_viewScaleX != value)
            {
                _viewScaleX = value;
                OnPropertyChanged();
            }
        }
    }

    public double ViewScaleY
    {
        get { return _viewScaleY; }
        set
        {
            if (_viewScaleY != value)
            {
                _viewScaleY = value;
                OnPropertyChanged();
            }
        }
    }
    // ##################################################################
    public override async Task Initialize()
    {
        await base.Initialize();
    }
    #endregion Properties

}


// ########################################################
/// <summary>
/// BrowserExternModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class BrowserExternModel : CoreBaseViewModel
{
    #region Bindingsvariablen
    #region Command's
    // ##################################################################
    private ICommand _goBackCommand;
    public ICommand GoBackCommand { get => _goBackCommand; set { if (Equals(_goBackCommand, value)) return; _goBackCommand = value; OnPropertyChanged(); } }
    // ##################################################################
    private ICommand _goToMensaOrderPageCommand;
    public ICommand GoToMensaOrderPageCommand { get => _goToMensaOrderPageCommand; set { if (Equals(_goToMensaOrderPageCommand, value)) return; _goToMensaOrderPageCommand = value; OnPropertyChanged(); } }
    #endregion Command's
    // ##################################################################
    private string _imgScale = "3";
    #endregion Bindingsvariablen

    #region Konstruktor
    public BrowserExternModel()
    {
        try
        {
            WebViewSource = new UrlWebViewSource { Url = Data.GetURL() };
            // Unlike BrowserConsumerModel, back leads to the main page through InAppNavigation,
            // while the other command opens the order page.
            GoBackCommand = new Command(NavigateToMainPage);
            GoToMensaOrderPageCommand = new Command(NavigateToMensaOrderPage);
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "BrowserExternModel", "");
        }
    }
    #endregion Konstruktor

    #region Properties
    public UrlWebViewSource WebViewSource { get; }

    private async void NavigateToMainPage()
    {
        await InAppNavigation.GotoMainPage();
    }

    private async void NavigateToMensaOrderPage()
    {
        if (!AppShell.MensaOrderPage_IsOpen)
        {
            AppShell.MensaOrderPage_IsOpen = true;
            await Shell.Current.GoToAsync("MensaOrderPage");
        }
    }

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
    public override async Task Initialize()
    {
        await base.Initialize();
    }
    #endregion Properties

}




// ########################################################
/// <summary>
/// BrowserModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class BrowserModel : CoreBaseViewModel
{
    #region Bindingsvariablen

    #region Command's
    // ##################################################################
    private ICommand _goBackCommand;
    public ICommand GoBackCommand { get => _goBackCommand; set { if (Equals(_goBackCommand, value)) return; _goBackCommand = value; OnPropertyChanged(); } }
    // ##################################################################
    private ICommand _goToMensaOrderPageCommand;
    public ICommand GoToMensaOrderPageCommand { get => _goToMensaOrderPageCommand; set { if (Equals(_goToMensaOrderPageCommand, value)) return; _goToMensaOrderPageCommand = value; OnPropertyChanged(); } }
    #endregion Command's
    // ##################################################################
    private bool _UebsEinAus = false;
    /// <summary>
    /// This private wrapper raises change for the public UebsEinAus and for the field name. The
    /// public setter then raises UebsEinAus again, so a real change notifies that name twice.
    /// </summary>
    private bool _UebsEinAusProp
    {
        get
        {
            return _UebsEinAus;
        }
        set
        {
            if (_UebsEinAus == value)
            {

                return;
            }
            _UebsEinAus = value;
            OnPropertyChanged(nameof(UebsEinAus));
            OnPropertyChanged(nameof(_UebsEinAus));
        }
    }
    // ##################################################################
    private string _tUeberschrift;
    private string _tUeberschriftProp
    {
        get
        {
            return _tUeberschrift;
        }
        set
        {
            // The comparison is ordinal, and null differs from "", so the constructor's assignment
            // of "" to the still-null field does raise tUeberschrift.
            if (string.Equals(_tUeberschrift, value, StringComparison.Ordinal))
            {
                return;
            }
            _tUeberschrift = value;
            OnPropertyChanged(nameof(tUeberschrift));
            OnPropertyChanged(nameof(_tUeberschrift));
        }
    }
    // ##################################################################
    //Wenn auf der Seite des Browsers im Html Java Script für die Url "#OrderPage" angegeben wird
    //wird der Client hierhin gelenkt.
    //Wenn auf der Seite des Browsers im Html Java Script für die Url "#CreateCalendarPage" angegeben wird
    //wird der Client hierhin gelenkt.
    //##################################################################
    private int _gotowhichpage = (int)App.eGotoWhichPage.MensaOrderPage;
    /// <summary>
    /// Same wrapper pattern: a change raises GotoWhichPage and the field name, and the public
    /// setter raises GotoWhichPage once more.
    /// </summary>
    private int _gotowhichpageProp
    {
        get
        {
            return _gotowhichpage;
        }
        set
        {
            if (_gotowhichpage == value)
            {

                return;
            }
            _gotowhichpage = value;
            OnPropertyChanged(nameof(GotoWhichPage));
            OnPropertyChanged(nameof(_gotowhichpage));
        }
    }
    // ##################################################################


    private string _imgScale = "3";
    #endregion Bindingsvariablen

    #region Konstruktor
    public BrowserModel()
    {
        try
        {
            WebViewSource = new UrlWebViewSource { Url = Data.GetURL() };
            GoBackCommand = new Command(NavigateToMainPage);


            GoToMensaOrderPageCommand = new Command(NavigateToMensaOrderPage);



            // The flag is already false, so this assignment returns early without an event. The
            // header, which starts as null, does change to "" and notifies.
            _UebsEinAusProp = false;
            _tUeberschriftProp = "";
        }
        catch (Exception e)
        {
            ErrorLogger.ShowErrorLog(true, e.Message, "BrowserModel", "Konstruktor");
        }

    }
    #endregion Konstruktor

    #region Properties
    public UrlWebViewSource WebViewSource { get; }

    private async void NavigateToMainPage()
    {
        await InAppNavigation.GotoMainPage();
    }


  

    private async void NavigateToMensaOrderPage()
    {
        Element currentpage = Shell.Current.CurrentItem;
        ShellNavigationState currentshell = Shell.Current.CurrentState;



        // The target comes from GotoWhichPage, which defaults to MensaOrderPage. Each branch
        // checks and sets its own static open flag before navigating.
        switch (_gotowhichpageProp)
        {
            case (int)App.eGotoWhichPage.MensaOrderPage:
                if (!AppShell.MensaOrderPage_IsOpen)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    await Shell.Current.GoToAsync("MensaOrderPage");
                }
                break;
            case (int)App.eGotoWhichPage.CreateCalendarPage:
                if (!AppShell.CreateCalendarPage_IsOpen)
                {
                    AppShell.CreateCalendarPage_IsOpen = true;
                    // The "../" prefix makes Shell pop the browser page first and then push
                    // CreateCalendarPage, so the calendar page replaces the browser rather than
                    // stacking on it.
                    await Shell.Current.GoToAsync("../CreateCalendarPage");
                }
                break;
            // Any value outside the two known pages falls back to the order page; for example,
            // GotoWhichPage = -1 behaves like the default.
            default:
                if (!AppShell.MensaOrderPage_IsOpen)
                {
                    AppShell.MensaOrderPage_IsOpen = true;
                    await Shell.Current.GoToAsync("MensaOrderPage");
                }
                break;
        }
    }

    public int GotoWhichPage
    {
        get { return _gotowhichpageProp; }
        set
        {
            if (_gotowhichpageProp != value)
            {
                _gotowhichpageProp = value;
                OnPropertyChanged();
            }
        }
    }

    public bool UebsEinAus
    {
        get { return _UebsEinAusProp; }
        set
        {
            if (_UebsEinAusProp != value)
            {
                _UebsEinAusProp = value;
                OnPropertyChanged();
            }
        }
    }


    public string tUeberschrift
    {
        get { return _tUeberschriftProp; }
        set
        {
            if (_tUeberschriftProp != value)
            {
                _tUeberschriftProp = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Held as text with default "3", the same as in the other two browser view models.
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
    public override async Task Initialize()
    {
        await base.Initialize();
    }
    #endregion Properties
}
