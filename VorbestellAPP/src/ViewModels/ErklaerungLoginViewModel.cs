/*
 * Backs a view that shows project details and offers a delete-user action, both through commands
 * that take a string parameter. The info command asks the shared App._todoService for project data
 * and then reads the result back from that same service. When the project number matches, it fills
 * ProjectName and cuts the project URL into short spans through FormateUrl and MakeSpan. The
 * delete command closes the top popup and passes the GUID to the MensaOrderPage currently shown in
 * the Shell. Each bindable property raises OnPropertyChanged only when its value changes.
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
    public class ErklaerungLoginViewModel : CoreBaseViewModel
    {
      
        /// <summary>
        /// Built as Command&lt;string&gt; in the constructor, so the binding's command parameter
        /// arrives as the GUID or project number string.
        /// </summary>
        public Command DeleteUserCommand { get; }
        public Command ShowKontoInfoCommand { get; }
        private string _guid; 
        private string _projectNr; 
        private string _projectname;
        private FormattedString _projecturl;
        private bool _isvisiblekontoinfo;
        /// <summary>
        /// Starts at 640, so the font-size rule in MakeSpan picks the 11-point phone size until a
        /// real page width has been read.
        /// </summary>
        private double _pagewidth = 640d;

        public ErklaerungLoginViewModel()
        {
            // The async lambdas are not awaited by the command; each Execute method catches and
            // logs its own exceptions so none escape.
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
        /// Acts only when MainPage's direct base type is Shell (a Shell subclass, not a plain
        /// Shell) and the current page is exactly a MensaOrderPage; otherwise it does nothing.
        /// </summary>
        async Task ExecuteDelUserCommand(string xguid)
        {
            try
            {
                if (Application.Current.MainPage != null && Application.Current.MainPage.GetType().BaseType == typeof(Shell))
                {
                    if (((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        // The topmost popup is closed, animated, before the page deletes the user,
                        // so the deletion runs after the popup is gone.
                        await Mopups.Services.MopupService.Instance.PopAsync(true);
                        await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).DeleteUserButton(xguid);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "ExecuteDelUserCommand",
                    "ErklaerungLoginViewModel");
            }
        }
        
        /// <summary>
        /// Font size is 24 on a tablet, otherwise 11 when PageWidth is at most 640 and 12 above it.
        /// With a MensaOrderPage shown, PageWidth is first refreshed from that page's _width and
        /// the colour comes from its DefaultTextColor resource, falling back to
        /// App.DefaultTextColor. With no MainPage the span is black.
        /// </summary>
        Span MakeSpan(string t)
        {
            Span xspan = null;
            if (Application.Current.MainPage!=null)
            {
                if ((Application.Current.MainPage).GetType().BaseType == typeof(Shell) &&
                    ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                {
                    // Assigning PageWidth here also raises its change notification, so building
                    // spans updates the bound width.
                    PageWidth =  ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage)
                            ._width;
                    xspan = new Span
                    {
                        FontSize = DeviceHelper.DeviceIsTablet() ? 24 :
                            PageWidth <= 640d ? 11 : 12,
                        TextColor = DictionaryHelper.GetColor(((Shell)Application.Current.MainPage).CurrentPage,
                            "DefaultTextColor", App.DefaultTextColor), 
                        Text = t
                    };
                }
            }else{	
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
        /// Packs URL segments into lines shorter than maxl. Example with maxl 20 and segments
        /// "abc", "defghijklmnop", "qrstuvwxyz": "abc/" is 4 chars, 4+13=17 fits, giving
        /// "abc/defghijklmnop/" (18); 18+10=28 does not fit, so that line becomes a span and
        /// "qrstuvwxyz" is the second span.
        /// </summary>
        FormattedString FormateUrl(string[] xurl, int maxl)
        {
            var fs = new FormattedString();
            if (xurl == null)
            {
                return fs;
            }
            var url = "";
            int anz = xurl.Length;
            int j = 0;
            foreach (string t in xurl)
            {
                // A segment that does not fit starts a new line, even when the segment alone is
                // longer than maxl.
                if (url.Length + t.Length < maxl)
                {
                    url = url + t + "/";
                }
                else
                {
                    fs.Spans.Add(MakeSpan(url));
                    // Only a last segment that opens a new line loses its trailing slash; a last
                    // segment that fits on the current line keeps one.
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
            return fs;
        }
        /// <summary>
        /// HoleProjectInfo does not return the data; the result is read afterwards through
        /// GetRetValue, so the await must finish before that read.
        /// </summary>
        async Task ExecuteShowKontoInfoCommand(string xprojectnr)
        {
            try
            {
                await App._todoService.HoleProjectInfo(xprojectnr, "ErklaerungLoginPage");
                Ess_ResponseGetProjectData xprojectdata = (Ess_ResponseGetProjectData?)App._todoService.GetRetValue();
                // A null result leaves the panel and its values unchanged.
                if (xprojectdata!=null)
                {
                    IsVisibleKontoinfo = true;
                    // The service's stored result can belong to another project number, so it is
                    // checked against the requested one.
                    if (xprojectdata.nr.Equals(xprojectnr))
                    {
                        ProjectName = xprojectdata.name;
                        // A null url yields a null array, which FormateUrl turns into an empty
                        // FormattedString.
                        var url = xprojectdata.url?.Split("/");
                        ProjectUrl = FormateUrl(url, 20);
                    }
                    else
                    {
                        ProjectName = "";
                        // The empty string becomes a FormattedString through its implicit
                        // conversion from string.
                        ProjectUrl = "";
                        ErrorLogger.ShowErrorLog(true, "Falsche Projektdaten", "ExecuteShowKontoInfoCommand", "ErklaerungLoginViewModel");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "ExecuteShowKontoInfoCommand", "ErklaerungLoginViewModel");
            } 
        }
    }
}
