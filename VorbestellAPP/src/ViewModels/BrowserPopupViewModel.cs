/*
 * Holds the display values for a popup that shows a web page from Data.GetURL() together with a
 * push message title, two user text lines, an avatar image and size settings. Every property is a
 * plain bindable value that raises change notification only when the new value differs. Apart from
 * loading the URL at construction, the class runs no logic of its own.
 */
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VorbestellApp.Core;

// Namespace Zuweisung
// ########################################################
namespace VorbestellAPP.ViewModels;

// ########################################################
/// <summary>
/// BrowserPopupViewModel
/// Die Klasse und ihre Member wurden neu erstellt.
/// ########################################################
/// </summary>
[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
public class BrowserPopupViewModel : CoreBaseViewModel
{
    #region Konstruktor
    public BrowserPopupViewModel()
    {
        // There is no try/catch here, so an exception from Data.GetURL() escapes the constructor
        // and the view model is not created, unlike the browser view models, which log the error
        // and continue.
        WebViewSource = new UrlWebViewSource { Url = Data.GetURL() };
    }

    public UrlWebViewSource WebViewSource { get; }
    #endregion Konstruktor

    #region Properties
    // Eigenschaften und von INotifyPropertyChanged benötigt

    private string _pushmessagetitel = "";
    /// <summary>
    /// The texts start as "" rather than null, so bound labels show empty text until a value is
    /// set.
    /// </summary>
    public string Pushmessagetitel
    {
        get { return _pushmessagetitel; }
        set
        {
            if (_pushmessagetitel != value)
            {
                _pushmessagetitel = value;
                OnPropertyChanged();
            }
        }
    }

    private string _userzeile1 = "";
    public string UserZeile1
    {
        get { return _userzeile1; }
        set
        {
            if (_userzeile1 != value)
            {
                _userzeile1 = value;
                OnPropertyChanged();
            }
        }
    }

    private string _userzeile2 = "";
    public string UserZeile2
    {
        get { return _userzeile2; }
        set
        {
            if (_userzeile2 != value)
            {
                _userzeile2 = value;
                OnPropertyChanged();
            }
        }
    }


    /// <summary>
    /// Held as strings, "12" for both lines, so bindings receive text rather than numbers.
    /// </summary>
    private string _fzuserlb = "12";
    public string FZUserLB
    {
        get { return _fzuserlb; }
        set
        {
            if (_fzuserlb != value)
            {
                _fzuserlb = value;
                OnPropertyChanged();
            }
        }
    }

    private string _fzuserlb2 = "12";
    public string FZUserLB2
    {
        get { return _fzuserlb2; }
        set
        {
            if (_fzuserlb2 != value)
            {
                _fzuserlb2 = value;
                OnPropertyChanged();
            }
        }
    }


    // ##################################################################
    private ImageSource _avatarsource;
    public ImageSource AvatarSource
    {
        get => _avatarsource;
        set
        {
            // Uses != on ImageSource, which is a reference comparison unless the type overloads
            // it, so two separate sources for the same image still count as a change.
            if (_avatarsource != value)
            {
                _avatarsource = value;
                OnPropertyChanged();
            }
        }
    }
    // ##################################################################
    private string _widthrequestdefaultbutton = "10";
    /// <summary>
    /// The default "10" is also kept as text, like the other size values.
    /// </summary>
    public string WidthRequestDefaultButton
    {
        get { return _widthrequestdefaultbutton; }
        set
        {
            if (_widthrequestdefaultbutton != value)
            {
                _widthrequestdefaultbutton = value;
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
