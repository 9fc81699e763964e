using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Threading.Tasks;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Helpers;
using VorbestellAPP.Resources;
using VorbestellAPP.Models;
using ZXing.QrCode.Internal;
using ZXing.Rendering;
using ZXing.Net.Maui;
using System.Net.NetworkInformation;
using ZXing;
using VorbestellAPP.Services;
using Microsoft.Maui.Controls.Shapes;
using VorbestellAPP.Styles;
using VorbestellAPP.Themes;
using System.Numerics;

namespace VorbestellAPP.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensaOrderPage : ContentPage
    {
        public double _width;
        public double _height;
        public Label AnmeldebuttonBezMensa;
        public LimitedConcurrencyLevelTaskScheduler Scheduler
        {
            get { return atc; }
            set
            {
                if (object.Equals(atc, value))//Don't do anything if value has not changed
                {
                    return;
                }
                atc = value;
                OnPropertyChanged("Scheduler");
            }
        }
        private LimitedConcurrencyLevelTaskScheduler atc;
        public ICommand goBackCommand
        {
            get { return atd; }
            private set
            {
                if (object.Equals(atd, value))//Don't do anything if value has not changed
                {
                    return;
                }

                atd = value;
                OnPropertyChanged("goBackCommand");
            }
        }
        private ICommand atd;
        public ICommand closeausweisview
        {
            get { return ate; }
            private set
            {
                if (object.Equals(ate, value))//Don't do anything if value has not changed
                {
                    return;
                }

                ate = value;
                OnPropertyChanged("closeausweisview");
            }
        }
        private ICommand ate;
        private void ChangeTheme()
        {
            try
            {
                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());
                }
                switch (App.currentTheme)
                {
                    case AppTheme.Unspecified:
                        Resources.MergedDictionaries.Add(new LightTheme());
                        break;
                    case AppTheme.Dark:
                        Resources.MergedDictionaries.Add(new DarkTheme());
                        break;
                    case AppTheme.Light:
                        Resources.MergedDictionaries.Add(new LightTheme());
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "ChangeTheme", "MensaOrderPage");
            }
        }
        private void InitMensaOrderPage()
        {
            try
            {
                ChangeTheme();
                _width = this.Width;
                _height = this.Height;
                Title = App.DefaultTitel;
                FQRCode.BackgroundColor = Color.FromArgb("#B39f8060");
                lErklaerung.BackgroundColor = Color.FromArgb("#B39f8060");
                wrapLayout.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor");
                this.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor");
                DigAusweisEinAus(false);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "InitMensaOrderPage", "MensaOrderPage");
            }
        }
        private DeviceIdiom xdevice = DeviceInfo.Idiom;
        private int lab_fontsize = 16;
        private double RefHeight = 2796;
        private double scalef = 1;
        private int orientation;
        private int last_orientation;
        private bool orientation_changed;
        private bool deviceIdiom_changed;
        private bool firstround = true;
        public MensaOrderViewModel viewmodel = new MensaOrderViewModel();
        public MensaOrderPage()
        {
            try
            {
                InitializeComponent();  // this is a generated method to build the page from xaml
                Scheduler = new LimitedConcurrencyLevelTaskScheduler(3);
                viewmodel.BackgroundImage = App.BackGImage;
                goBackCommand = new Command(viewmodel.NavigateBack);
                closeausweisview = new Command(viewmodel.CloseAusweisView);
                viewmodel.GoBackCommand = goBackCommand;
                viewmodel.Ueberschrift = VorbestellAPPRes.meine_konten;
                viewmodel.HeightTimespanBT = 35.0;
                viewmodel.WidthAusweis = 384;
                viewmodel.HeightFQR = 360;
                App.XMensaOrderPage = this;
                InitMensaOrderPage();
                BindingContext = viewmodel;
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "MensaOrderPage", "Konstruktor");
            }
        }
        public void GotoMasterPage()
        {
            if (StLFQRCode.IsVisible)
            {
                App.StopTimer = true;
                DigAusweisEinAus(false);
                ToolbarItems.Clear();
            }
        }
        public async Task GetKartenNrButton(GetKartenNrCommandPar xCommand)
        {
            IDispatcherTimer? timer;
            try
            {
                viewmodel.GoBackCommand = this.closeausweisview;
                viewmodel.Ueberschrift = VorbestellAPPRes.mensa_digitalerausweis;
                if (DeviceHelper.DeviceIsTablet())
                {
                    viewmodel.UebWR = 350;
                }
                else
                {
                    viewmodel.UebWR = App.appLanguage.TwoLetterISOLanguageName == "fr" || App.appLanguage.TwoLetterISOLanguageName == "en" ? 250 : 180;
                }
                viewmodel.TextcolorZB = xCommand.textColorZB;
                string jsonString = String.Empty;
                string save_pnr = string.Empty;
                string save_user = string.Empty;
                bool save_staysigned = true;

                SerializeJsonData<Ess_order> _userData = new();
                if (DictionaryHelper.CountPreferenceKeys() > 0)
                {
                    if (DictionaryHelper.CheckIfParamExist(xCommand.Guid))
                    {
                        jsonString = DictionaryHelper.GetValueOfKey(xCommand.Guid);
                        _userData = new SerializeJsonData<Ess_order>(jsonString);
                        if (_userData != null && _userData.deserializedData != null)
                        {
                            save_pnr = _userData.deserializedData.pnr;
                            save_user = _userData.deserializedData.user;
                            save_staysigned = _userData.deserializedData.staysigned;
                            //ckeck card availability
                            if (_userData.deserializedData.leasedate.Length == 19)
                            {
                                DateTime utc_today = DateTime.Now.ToUniversalTime();
                                string strDate = _userData.deserializedData.leasedate;
                                // The stored lease date must be exactly 19 characters in
                                // "yyyy-MM-dd HH:mm:ss" layout; the fixed offsets 0, 5, 8, 11, 14
                                // and 17 pick year, month, day, hour, minute and second, so
                                // "2024-03-05 14:30:00" gives 5 March 2024 14:30:00. Any other
                                // length skips the cached card and falls through to a server
                                // request.
                                DateTime XAblaufdatum = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)));
                                App.XCardAblaufdatum = XAblaufdatum;
                                TimeSpan DateDif = XAblaufdatum.Subtract(utc_today);

                                // The cached card is reused only while more than App.delaytime
                                // seconds remain and a card number is stored; otherwise a fresh
                                // card is requested from the server below.
                                if (DateDif.TotalSeconds >= App.delaytime && _userData.deserializedData.cardnr.Length > 0)
                                {
                                    //ckeck if card is still valid
                                    DigAusweisEinAus(true);
                                    // The same date is rebuilt with Local kind for the countdown
                                    // text, while App.XCardAblaufdatum keeps the Unspecified-kind
                                    // value from above; both are compared against a UTC "now".
                                    DateTime XAblaufdatum1 = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)), 0, DateTimeKind.Local);
                                    DateDif = XAblaufdatum1.Subtract(utc_today);
                                    viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_Gueltig + ": " + GetAblaufStrKurz(DateDif);
                                    viewmodel.Verfuegbetrag = xCommand.zahlbetrag + " " + VorbestellAPPRes.ausweis_Zahlbetrag;
                                    viewmodel.CustomerName = xCommand.customername;
                                    App.Save_xCommand = xCommand;
                                    // Returning here skips the server request and the one-second
                                    // delayed start further down, so the check timer is started
                                    // directly.
                                    StartePruefungKarte(xCommand);
                                    return;
                                }
                            }
                        }
                    }
                }

                // Reached when there are no stored preferences, no entry for this Guid, a
                // malformed lease date, too little remaining time, or no cached card number.
                await App._todoService.HoleSmartCardData(xCommand);

                Ess_base? _retdata = App._todoService.GetRetCardNr();
                if (_retdata != null)
                {
                    // The response kind is told apart by its full runtime type name, so renaming
                    // or moving the response classes silently sends every reply past both
                    // branches.
                    if (_retdata!.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                    {
                        Data.SetUrl("");
                        // Status 405 with code -1022, or 401 with code -1011, is treated as an
                        // ended session and leads to the login page, prefilled with the saved user
                        // and project number.
                        if ((((Ess_ResponseError)_retdata).status.CompareTo("405") == 0 && ((Ess_ResponseError)_retdata).code.CompareTo("-1022") == 0) ||
                              ((((Ess_ResponseError)_retdata).status.CompareTo("401") == 0) && (((Ess_ResponseError)_retdata).code.CompareTo("-1011") == 0)))
                        {
                            ErrorLogger.ShowInfo(VorbestellAPPRes.error_sessionends);
                            // The IsOpen flag keeps repeated expiries from pushing several login
                            // pages onto the Shell stack.
                            if (!AppShell.LoginPage_IsOpen)
                            {
                                AppShell.LoginPage_IsOpen = true;
                                _ = Shell.Current.GoToAsync($"{nameof(LoginPage)}?xBenutzername={save_user}" + "&Projektnr=" + save_pnr + "&Staysigned" + save_staysigned);
                            }
                        }
                        else if (((Ess_ResponseError)_retdata).status.CompareTo("403") == 0)
                        {
                            // A 403 means the device is locked; returning here also skips starting
                            // the card check timer.
                            ErrorLogger.ShowError(_retdata.ToString(), VorbestellAPPRes.error_deviceIsLocked);
                            return;
                        }
                        else
                        {
                            _ = ErrorLogger.ShowErrorLogAsync(true, ((Ess_ResponseError)_retdata!).title, "GetKartenNrButton", "MensaOrderPage-1");
                            return;
                        }
                    }
                    else if (_retdata!.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseGetCardNrOK") == 0)
                    {
#pragma warning disable CS8604 // Mögliches Nullverweisargument. _retdata was checked before
                        if (((Ess_ResponseGetCardNrOK)_retdata).cardnr.Length > 0)
                        {
                            // cardnr contains \ back slash which will be in json a double back slash 
                            if (((Ess_ResponseGetCardNrOK)_retdata).cardnr.IndexOf('\\') > -1)
                            {
                                string[] MyWords = ((Ess_ResponseGetCardNrOK)_retdata).cardnr.Split('\\');
                                ((Ess_ResponseGetCardNrOK)_retdata).cardnr = string.Join("\\\\", MyWords);
                            }

                            string strDate = ((Ess_ResponseGetCardNrOK)_retdata).leasedateutc;
                            // leasedateutc is parsed with the same fixed 19-character offsets as
                            // the cached lease date, so a shorter string throws and ends in the
                            // catch below.
                            DateTime utc_XAblaufdatum = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)), 0, DateTimeKind.Local);
                            strDate = utc_XAblaufdatum.ToString("yyyy-MM-dd HH:mm:ss");
                            StringBuilder sb = DictionaryHelper.Make_EssOrderData(_userData, ((Ess_ResponseGetCardNrOK)_retdata).cardnr, ((Ess_ResponseGetCardNrOK)_retdata).leasetimesec, strDate);
                            // The old entry is deleted before the new one is written under the
                            // same Guid, so each account keeps exactly one stored card record.
                            DictionaryHelper.DeleteFromPreference(_userData.deserializedData.Guid);
                            DictionaryHelper.WriteToPreference(_userData.deserializedData.Guid, sb.ToString());
                            BarcodeImageView.Value = ((Ess_ResponseGetCardNrOK)_retdata).cardnr;
                            if (!StLFQRCode.IsVisible)
                            {
                                DigAusweisEinAus(true);
                            }
                            App.XCardAblaufdatum = utc_XAblaufdatum;
                            DateTime utc_today = DateTime.Now.ToUniversalTime();
                            TimeSpan DateDif = utc_XAblaufdatum.Subtract(utc_today);
                            viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_Gueltig + ": " + GetAblaufStrKurz(DateDif);
                            viewmodel.Verfuegbetrag = xCommand.zahlbetrag + " " + VorbestellAPPRes.ausweis_Zahlbetrag;
                            viewmodel.CustomerName = xCommand.customername;
                        }
                        else
                        {
                            _ = ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.getcard_error1, "GetKartenNrButton", "MensaOrderPage-2");
                            Data.SetUrl("");
                        }
                    }
                    App.Save_xCommand = xCommand;
                    // The check timer is started one second later from a one-shot dispatcher
                    // timer, which stops itself after its first tick.
                    timer = Application.Current.Dispatcher.CreateTimer();
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += (_, e) =>
                    {
                        StartePruefungKarte(xCommand);
                        // Stopping inside the tick makes this a single run, so StartePruefungKarte
                        // is called once per card fetch.
                        timer.Stop();
                    };
                    timer.Start();
#pragma warning restore CS8604 // Mögliches Nullverweisargument. 
                }
            }
            catch (Exception ex)
            {
                _ = ErrorLogger.ShowErrorLogAsync(true, ex.Message, "GetKartenNrButton", "MensaOrderPage-3");
            }
        }
        public string GetAblaufStr(TimeSpan DateDif)
        {
            string dauer;
            // Whole days are rounded to the nearest day at twelve hours: 2 days 13 hours shows as
            // 3 days, 2 days 12 hours as 2 days.
            if (DateDif.Days > 0)
            {
                // Under a day the text switches to hours and minutes, and under an hour to minutes
                // and seconds, e.g. 0:45:07 gives "45:07".
                if (DateDif.Hours > 12)
                {
                    dauer = (DateDif.Days + 1) + " " + VorbestellAPPRes.mensa_tage;
                }
                else
                {
                    dauer = DateDif.Days + (DateDif.Days == 1 ? (" " + VorbestellAPPRes.mensa_tag + " ") : (" " + VorbestellAPPRes.mensa_tage + " "));
                }
            }
            else
            {
                if (DateDif.Hours > 0)
                {
                    dauer = DateDif.Hours + ":" + DateDif.Minutes.ToString("D2") + " " + VorbestellAPPRes.mensa_stunde + VorbestellAPPRes.mensa_plural;
                }
                else
                {
                    dauer = DateDif.Minutes + ":" + DateDif.Seconds.ToString("D2") + " " + VorbestellAPPRes.mensa_minute + VorbestellAPPRes.mensa_plural;
                }
            }
            return VorbestellAPPRes.mensa_hwldatum2 + " " + dauer + " " + VorbestellAPPRes.mensa_hwldatum3;
        }
        /// <summary>
        /// Short variant of GetAblaufStr with unit letters instead of resource texts, e.g. 1 day 14
        /// hours gives "2 d" and 3 h 5 min gives "3 h 05 min".
        /// </summary>
        public string GetAblaufStrKurz(TimeSpan DateDif)
        {
            string dauer;
            if (DateDif.Days > 0)
            {
                if (DateDif.Hours > 12)
                {
                    dauer = (DateDif.Days + 1) + " d";
                }
                else
                {
                    dauer = DateDif.Days + " d";
                }
            }
            else
            {
                if (DateDif.Hours > 0)
                {
                    dauer = DateDif.Hours + " h " + DateDif.Minutes.ToString("D2") + " min";
                }
                else
                {
                    dauer = DateDif.Minutes + " min " + DateDif.Seconds.ToString("D2") + " s";
                }
            }
            return dauer;
        }
        /// <summary>
        /// orientation value 1 gets the wide landscape sizes; phone widths step at 640, 1080, 1794
        /// and 2240 so the barcode width grows with the screen.
        /// </summary>
        private double set_lqrcode_widthrequest()
        {
            if (DeviceHelper.DeviceIsTablet())
            {
                return orientation == 1 ? 1500 : 600;
            }
            else
            {
                return orientation == 1 ? (_width <= 1794 ? 1000 : (_width <= 2240 ? 1200 : 1500)) : (_width <= 640 ? 280 : (_width <= 1080 ? 400 : 450));
            }
        }
        public void StartePruefungKarte(GetKartenNrCommandPar xCommand)
        {
            try
            {
                // A check for the same Guid as the current project returns at once, so one account
                // never gets a second check timer from repeated calls.
                if (App.GuidAktuellesProjekt.CompareTo(xCommand.Guid) == 0)
                {
                    return;
                }
                App.GuidAktuellesProjekt = xCommand.Guid;
#pragma warning disable CS8602 // Dereferenzierung einer möglichen NULL-Referenz.
                // An existing timer for this Guid is restarted instead of creating another,
                // keeping at most one timer per account in AusweisTimerList.
                if (AusweisTimerList.TimerExist(xCommand.Guid))
                {
                    MyAusweisTimer? ATimer = AusweisTimerList.getTimer(xCommand.Guid);
                    if (ATimer != null && ATimer.ausweistimer != null)
                    {
                        if (!ATimer.ausweistimer.IsRunning)
                        {
                            ATimer.ausweistimer.Start();
                        }
                        return;
                    }
                }
                
                IDispatcherTimer timer = Application.Current.Dispatcher.CreateTimer();
                AusweisTimerList.InsertTimer(new MyAusweisTimer
                {
                    guid = xCommand.Guid,
                    ausweistimer = timer,
                });
                // The tick interval is App.delaytime plus 0.1 seconds, so the five-second window
                // around App.delaytime below can be hit by a tick.
                timer.Interval = TimeSpan.FromSeconds(App.delaytime + 0.1);
                IDispatcherTimer xtimer = timer;
                timer.Tick += (s, e) =>
                {
                    DateTime utc_today = DateTime.Now.ToUniversalTime();
                    // App.XCardAblaufdatum is set by GetKartenNrButton before this timer is ever
                    // started, so the tick reads the expiry of the most recently loaded card.
                    TimeSpan DateDif = App.XCardAblaufdatum!.Value.Subtract(utc_today);
                    // SmartCardLoad_Timer runs only while the remaining time lies within five
                    // seconds either side of App.delaytime, e.g. with a delay of 60 between 55 and
                    // 65 seconds.
                    if (DateDif.TotalSeconds > 0 && DateDif.TotalSeconds <= (App.delaytime + 5) && DateDif.TotalSeconds >= (App.delaytime - 5))
                    {
                        SmartCardLoad_Timer(xCommand.loginmode, xCommand.Guid);
                    }

                    viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_GueltigBis + " " + GetAblaufStr(DateDif);
                    // At or below App.timeDiffDownloadCardnr seconds a card that has not yet
                    // expired is fetched again, while an expired one hides the ID view and clears
                    // the URL; in both cases this timer stops and is removed from the list.
                    if (DateDif.TotalSeconds <= App.timeDiffDownloadCardnr)
                    {
                        //download cardnr from URL 
                        if (DateDif.TotalSeconds >= 0)
                        {
                            // The call is not awaited so the tick handler does not block; a new
                            // timer for the renewed card is created by GetKartenNrButton.
                            GetKartenNrButton(xCommand);
                            App.StopTimer = true;
                            xtimer.Stop();
                            xtimer.Tick -= (s, e) => { };
                        }
                        else
                        {
                            App.StopTimer = true;
                            xtimer.Stop();
                            xtimer.Tick -= (s, e) => { };
                            DigAusweisEinAus(false);
                            Data.SetUrl("");
                        }
                        // Removing the entry lets the next StartePruefungKarte for this Guid
                        // create a fresh timer instead of restarting this stopped one.
                        AusweisTimerList.DeleteTimer(xCommand.Guid);
                    }
                };
                timer.Start();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "StartePruefungKarte2", "MensaOrderPage");
            }
        }
        public async Task LoadAvatarVerwaltungsPage(SendAvatarCommandPars avatarPars)
        {
            try
            {
                App.AvatarPars = avatarPars;
                // The IsOpen flag stops a second avatar page from being pushed; it is reset in the
                // catch when navigation setup fails.
                if (!AppShell.AvatarVerwaltenPage_IsOpen)
                {
                    AppShell.AvatarVerwaltenPage_IsOpen = true;
                    _ = Shell.Current.GoToAsync(nameof(AvatarVerwaltenPage));
                }
            }
            catch (Exception ex)
            {
                AppShell.AvatarVerwaltenPage_IsOpen = false;
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadAvatarVerwaltungsPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
            }
        }
        public async Task LoadKontoBearbeitenPage(Ess_order x)
        {
            try
            {
                App.KontoBearbeitenPars = x;
                if (!AppShell.KontoBearbeitenPage_IsOpen)
                {
                    AppShell.KontoBearbeitenPage_IsOpen = true;
                    _ = Shell.Current.GoToAsync(nameof(KontoBearbeitenPage));
                }
            }
            catch (Exception ex)
            {
                AppShell.KontoBearbeitenPage_IsOpen = false;
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadKontoBerabeitenPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
            }
        }
        public async Task LoadOrderPage(Ess_order orderdata, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                App.GuidFromActTeilnehmer = orderdata.Guid;
                App.EssOrderFromActTeilnehmer = orderdata;
                // ArtURL 2 opens the calendar page directly with the stored day states; every
                // other value goes through the auto-login request.
                if (ArtURL == 2)
                {
                    if (!AppShell.CreateCalendarPage_IsOpen)
                    {
                        VorbestellAPP.Helpers.DiverseHelpers.Vibrate(1);
                        App.GuidFromActTeilnehmer = "";
                        AppShell.CreateCalendarPage_IsOpen = true;
                        App.DayStates = orderdata.daystates;
                        if (orderdata.profilimage != null)
                        {
                            // A profile image that is not valid Base64, or fails to decode, falls
                            // back to the bundled avatar.png.
                            if (VorbestellAPP.Helpers.CheckFunctions.CheckIfBase64String(orderdata.profilimage))
                            {
                                try
                                {
                                    byte[] Base64Stream = Convert.FromBase64String(orderdata.profilimage);
                                    // The byte array is captured once and a new MemoryStream is
                                    // made on each call, because the image source may read its
                                    // stream more than once.
                                    App.CalendarAvatarSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                                }
                                catch (Exception)
                                {
                                    App.CalendarAvatarSource = "avatar.png";
                                }

                            }
                            else
                            {
                                App.CalendarAvatarSource = "avatar.png";
                            }
                        }
                        else
                        {
                            App.CalendarAvatarSource = "avatar.png";
                        }
                        _ = Shell.Current.GoToAsync("CreateCalendarPage");
                    }
                }
                else
                {
                    VorbestellAPP.Helpers.HoleCustomerAutoLoginData ALD = new VorbestellAPP.Helpers.HoleCustomerAutoLoginData(orderdata);
                    await ALD.GetAutoLoginData();
                    // The last-update time is saved only after a login data reply that is neither
                    // an error nor rejected by CheckIfEss_ResponseLoginOK.
                    if (ALD.AutoLoginData != null && !ALD.CheckIfEss_ResponseError() && ALD.CheckIfEss_ResponseLoginOK(Param, ArtURL, UebsEinAus, tUeberschrift))
                    {
                        viewmodel.DataStore.UpdateLastupdateSync(ALD.Orderdata.lastupdate, ALD.Orderdata.Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
                Data.SetUrl("");
            }
        }
        public async Task LoadOrderDayPage(string xurl, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                Data.SetUrl(xurl);
                if (!AppShell.BrowserPage_IsOpen)
                {
                    AppShell.BrowserPage_IsOpen = true;
                    string xUbsEinAus = UebsEinAus.ToString().ToLower();
                    _ = Shell.Current.GoToAsync($"{nameof(BrowserPage)}?UebsEinAus=" + xUbsEinAus + "&tUeberschrift=" + tUeberschrift + "&gwp=" + 0);
                }
            }
            catch (Exception ex)
            {
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderDayPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        public async Task LoadOrderCustomerPage(Order_Link order_link)
        {
            try
            {
                string xorientation = order_link.orientation!.ToUpper();
                // The link's orientation text is compared case-insensitively; only "LANDSCAPE"
                // gives 1, anything else gives 0.
                if (xorientation.Equals("LANDSCAPE"))
                {
                    xorientation = 1.ToString();
                }
                else
                {
                    xorientation = 0.ToString();
                }                
                Data.SetUrl(order_link.href);
                if (!AppShell.BrowserPageConsumer_IsOpen)
                {
                    AppShell.BrowserPageConsumer_IsOpen = true;
                    _ = Shell.Current.GoToAsync("BrowserPageConsumer?Orientation=" + xorientation);
                }
            }
            catch (Exception ex)
            {
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderCustomerPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        public async Task LoadCalendarPage(UserItem x, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                if (!AppShell.CreateCalendarPage_IsOpen)
                {
                    AppShell.CreateCalendarPage_IsOpen = true;

                    string xDayStates = string.Empty;
                    // Ready-made JSON day states take precedence; otherwise they are built from
                    // DayStates, and stay empty when both are null.
                    if (x.DayStatesJson == null)
                    {
                        if (x.DayStates != null)
                        {
                            xDayStates = DiverseHelpers.ParceProfileData(x.DayStates);
                        }
                    }
                    else
                    {
                        xDayStates = x.DayStatesJson;
                    }
                    DiverseHelpers.SetLastUpdate(x, -11.0);
                    _ = Shell.Current.GoToAsync("CreateCalendarPage" + "?DayStates=" + xDayStates);
                }
            }
            catch (Exception ex)
            {
                _ = ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadCalendarPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                viewmodel.Initialize();
                App._viewModel = viewmodel;
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnAppearing", "MensaOrderPage");
            }

        }
        protected override void OnDisappearing()
        {
            try
            {
                // Clearing the flag lets the Shell open this page again after it has been left.
                AppShell.MensaOrderPage_IsOpen = false;
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnDisappearing", "MensaOrderPage");
            }
        }
        private void DeleteFromDictionary(Ess_order deserializedGuidData)
        {
            if (DictionaryHelper.CountPreferenceKeys() > 0)
            {
                if (deserializedGuidData != null)
                {
                    DictionaryHelper.DeleteFromPreference(deserializedGuidData.Guid);
                }
            }

        }
        public async Task SaveEssOrder(Ess_order deserializedGuidData)
        {
            try
            {
                // Saving runs on a thread-pool thread so the UI thread stays free.
                await Task.Run(() =>
                {
                    DiverseHelpers.SaveEssOrder(deserializedGuidData);
                });
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "SaveEssOrder", "MensaOrderPage-2");
            }
        }
        public void UpdateFirebaseToken()
        {
            try
            {
                string securitystr = VorbestellAPP.Helpers.DictionaryHelper.Getsecurity();
                VorbestellAPP.Helpers.PushNotificationHelpers.SendTokenToServer(App.firebasetoken, securitystr);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "UpdateFirebaseToken", "MensaOrderPage-3");
            }
        }
    }
}
