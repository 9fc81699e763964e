/*
 * Backs the account-editing view. It offers a delete-user command and a project-info command, and
 * exposes a BackgroundImage property. The info command asks App._todoService for project data,
 * reads the stored result back, and on a matching number fills ProjectName and cuts the URL into
 * spans through FormateUrl and MakeSpan. The delete command closes the top popup and forwards the
 * GUID to App.XMensaOrderPage, but only while a MensaOrderPage is the Shell's current page.
 * Properties raise OnPropertyChanged only on an actual change.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using VorbestellAPP.Helpers;
using VorbestellAPP.Services;
using VorbestellAPP.Views;
using VorbestellApp.Core;
using Application = Microsoft.Maui.Controls.Application;
using Span = Microsoft.Maui.Controls.Span;

namespace VorbestellAPP.ViewModels
{
   public class KontoBearbeitenViewModel : CoreBaseViewModel
   {
      
        /// <summary>
        /// Created as Command&lt;string&gt;, so the bound command parameter is passed to the
        /// Execute method as a string.
        /// </summary>
        public Command DeleteUserCommand { get; }
        public Command ShowKontoInfoCommand { get; }
        private string _guid; 
        private string _projectNr; 
        private string _projectname;
        /// <summary>
        /// Empty until set, so a bound image shows nothing before a value arrives.
        /// </summary>
        private string _backgroundImage = "";
        private FormattedString _projecturl;
        private bool _isvisiblekontoinfo;
        /// <summary>
        /// Starts at 640, which makes MakeSpan choose the 11-point size until a page width is read
        /// from MensaOrderPage.
        /// </summary>
        private double _pagewidth = 640d;


        public KontoBearbeitenViewModel()
        {
            // The lambdas are not awaited by the command, so each Execute method handles its own
            // exceptions.
            DeleteUserCommand = new Command<string>(
                async (x) => await ExecuteDelUserCommand(x));
            ShowKontoInfoCommand = new Command<string>(
                async (x) => await ExecuteShowKontoInfoCommand(x));
        }
        
        public override async Task Initialize()
        {
            await base.Initialize();
        }
        public string Guid
        {
            get => _guid;
            set
            {
                if (_guid != value)
                {
                    _guid = value;
                    OnPropertyChanged(nameof(Guid));
                }

            }
        }
        public string ProjectNr
        {
            get => _projectNr;
            set
            {
                if (_projectNr != value)
                {
                    _projectNr = value;
                    OnPropertyChanged(nameof(ProjectNr));
                }
            }
        }
        public string ProjectName
        {
            get => _projectname;
            set
            {
                if (_projectname != value)
                {
                    _projectname = value;
                    OnPropertyChanged(nameof(ProjectName));
                }
            }
        }
        public FormattedString ProjectUrl
        {
            get => _projecturl;
            set
            {
                if (_projecturl != value)
                {
                    _projecturl = value;
                    OnPropertyChanged(nameof(ProjectUrl));
                }
            }
        }
        public bool IsVisibleKontoinfo
        {
            get => _isvisiblekontoinfo;
            set
            {
                if (_isvisiblekontoinfo != value)
                {
                    _isvisiblekontoinfo = value;
                    OnPropertyChanged(nameof(IsVisibleKontoinfo));
                }
            }
        }
        public double PageWidth
        {
            get => _pagewidth;
            set
            {
                if (_pagewidth != value)
                {
                    _pagewidth = value;
                    OnPropertyChanged(nameof(PageWidth)); 
                }
            }
        }
        /// <summary>
        /// The check uses the Shell's current page, but deletion goes to App.XMensaOrderPage. When
        /// that is null, the popup is still closed and no user is deleted.
        /// </summary>
        async Task ExecuteDelUserCommand(string xguid)
        {
            try
            {
                // MainPage must directly derive from Shell; a plain Shell or a deeper subclass
                // does not match.
                if (Application.Current.MainPage != null && Application.Current.MainPage.GetType().BaseType == typeof(Shell))
                {
                    if (((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        // Closing the animated popup first means DeleteUserButton runs with the
                        // popup already removed.
                        await Mopups.Services.MopupService.Instance.PopAsync(true);
                        if (App.XMensaOrderPage != null)
                        {
                            await ((MensaOrderPage)App.XMensaOrderPage).DeleteUserButton(xguid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log call is started without await, so logging does not hold up the command.
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "ExecuteDelUserCommand",
                    "KontoBearbeitenViewModel");
            }
        }
        public string BackgroundImage { get => _backgroundImage; set
        {
            if(_backgroundImage != value)
            {
                _backgroundImage = value;
                OnPropertyChanged(nameof(BackgroundImage));
            }
        } }

        /// <summary>
        /// Size rule: 24 on a tablet, else 11 when PageWidth is at most 640, else 12. The colour
        /// comes from the current MensaOrderPage's DefaultTextColor resource with
        /// App.DefaultTextColor as fallback.
        /// </summary>
        Span MakeSpan(string t)
        {
            Span xspan = null;
            if (Application.Current.MainPage!=null)
            {
                if ((Application.Current.MainPage).GetType().BaseType == typeof(Shell) &&
                    ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                {
                    // Reading the page's _width here also pushes a PageWidth change notification
                    // to the view.
                    PageWidth =  ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage)
                            ._width;
                    xspan = new Span
                    {
                        FontSize = DeviceHelper.DeviceIsTablet() ? 24 :
                            PageWidth <= 640d ? 11 : 12,
                        TextColor =  DictionaryHelper.GetColor(
                            ((Shell)Application.Current.MainPage).CurrentPage,
                            "DefaultTextColor", App.DefaultTextColor), 
                        Text = t
                    };
                }
            }
            // Covers both no MainPage and a MainPage that is not showing a MensaOrderPage, so a
            // span is always returned, in black.
            if (xspan == null)
            {	
                xspan = new Span
                {
                    FontSize = DeviceHelper.DeviceIsTablet() ? 24 :
                        PageWidth <= 640d ? 11 : 12,
                    TextColor =  App.Black,
                    Text = t
                };
            }
            return xspan;
        }
        /// <summary>
        /// Lines are kept shorter than maxl. Example with maxl 20 and segments "ab",
        /// "cdefghijklmnopq", "rs": "ab/" (3), then 3+15=18 fits giving "ab/cdefghijklmnopq/" (19),
        /// then 19+2=21 does not fit, so the second span is "rs" without a slash.
        /// </summary>
        FormattedString FormateUrl(string[] xurl, int maxl)
        {
            var fs = new FormattedString();
            if (xurl == null)
            {
                return fs;
            }
            try
            {
                var url = "";
                int anz = xurl.Length;
                int j = 0;
                foreach (string t in xurl)
                {
                    // A segment that is too long for the current line starts a new line even if it
                    // alone exceeds maxl.
                    if (url.Length + t.Length < maxl)
                    {
                        url = url + t + "/";
                    }
                    else
                    {
                        fs.Spans.Add(MakeSpan(url));
                        // Only a last segment that begins a new line drops its trailing slash; if
                        // it fits on the current line, the slash stays.
                        if (j == anz - 1)
                        {
                            url = t;
                        }
                        else
                        {
                            url = t + "/";
                        }
                    }
                    j += 1;
                }

                if (url.Length > 0)
                {
                    fs.Spans.Add(MakeSpan(url));
                }
            }
            catch (Exception ex)
            {
                // Logged under the name "FormattedString"; the spans added before the failure are
                // still returned.
                ErrorLogger.ShowErrorLog(true, ex.Message, "FormattedString", "KontoBearbeitenViewModel");
            }
            return fs;
        }
        async Task ExecuteShowKontoInfoCommand(string xprojectnr)
        {
            try
            {
                // The data is not returned by HoleProjectInfo but stored on the service and read
                // next through GetRetValue, so this await has to finish first.
                await App._todoService.HoleProjectInfo(xprojectnr, "KontoBearbeitenPage");
                Ess_ResponseGetProjectData xprojectdata = (Ess_ResponseGetProjectData?)App._todoService.GetRetValue();
                // A null result changes nothing, so the panel keeps whatever it showed before.
                if (xprojectdata!=null)
                {
                    // Made visible even when the numbers differ, so the cleared fields are shown.
                    IsVisibleKontoinfo = true;
                    if (xprojectdata.nr.Equals(xprojectnr))
                    {
                        ProjectName = xprojectdata.name;
                        // A null url gives a null array and so an empty FormattedString.
                        ProjectUrl = FormateUrl(xprojectdata.url?.Split("/"), 20);
                    }
                    else
                    {
                        ProjectName = "";
                        // The empty string is converted implicitly to a FormattedString.
                        ProjectUrl = "";
                        // The mismatch message is passed to ShowError with an empty first
                        // argument.
                        ErrorLogger.ShowError("", "Falsche Projektdaten");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "ExecuteShowKontoInfoCommand", "KontoBearbeitenViewModel");
            } 
        }
    }
}
