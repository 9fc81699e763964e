/*
 * Shows the user's linked accounts as tiles and, in place of that list, a digital ID card with a
 * QR code for one account. GetKartenNrButton reuses a card stored in the account's preference
 * entry while enough time is left; otherwise it asks the server through App._todoService, stores
 * the answer and shows it. StartePruefungKarte then runs a dispatcher timer per account guid, kept
 * in AusweisTimerList, which updates the remaining time and renews or closes the card near expiry.
 * Card state is shared through App static fields (XCardAblaufdatum, GuidAktuellesProjekt,
 * Save_xCommand, StopTimer) and the viewmodel, whose Schalter_On and Schalter_Off flags decide
 * which half is visible. The other public methods serve tile commands: they pass parameters in App
 * fields, guard against double navigation with AppShell IsOpen flags and navigate through Shell.
 * InitializeComponent must run first in the constructor, since it creates every named element the
 * other members use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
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
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;
using System.Net.NetworkInformation;
using VorbestellAPP.Services;
using Microsoft.Maui.Controls.Shapes;
using VorbestellAPP.Themes;
using System.Numerics;
using XCalendar.Core.Models;

namespace VorbestellAPP.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensaOrderPage : ContentPage
    {
        // Named elements of the page, created in InitializeComponent.
        private MensaOrderPage This;
        private StackLayout wrapLayout;
        private ImageButton BackButton;
        private ImageButton CloseButton;
        /// <summary>
        /// Holds the whole card. Its visibility is bound to Schalter_Off, so it shows after
        /// DigAusweisEinAus(true), and the methods here read its IsVisible to tell whether the card
        /// is on screen.
        /// </summary>
        private VerticalStackLayout StLFQRCode;
        private Microsoft.Maui.Controls.Frame FQRCode;
        private VerticalStackLayout slErklaerung;
        private Label lErklaerung;
        private Button newTimespan;
        private Label lCustomername;
        /// <summary>
        /// Renders its Value as a QR code, a format set in InitializeComponent. GetKartenNrButton
        /// writes the card number into Value.
        /// </summary>
        private BarcodeGeneratorView BarcodeImageView;
        private Label lZahlbetrag;
        private RefreshView UserNameRV;
        private CollectionView UserNameCV;
        private DataTemplate UserDT;
        /// <summary>
        /// Copied from Width in InitMensaOrderPage while the constructor runs, before any layout
        /// pass, when MAUI still reports -1. set_lqrcode_widthrequest compares it against its width
        /// thresholds.
        /// </summary>
        public double _width;
        public double _height;
        public Label AnmeldebuttonBezMensa;
        /// <summary>
        /// Assigned once in the constructor with a new scheduler built with the argument 3.
        /// </summary>
        public LimitedConcurrencyLevelTaskScheduler Scheduler
        {
            get { return _scheduler; }
            set
            {
                if (object.Equals(_scheduler, value))//Don't do anything if value has not changed
                {
                    return;
                }
                _scheduler = value;
                OnPropertyChanged("Scheduler");
            }
        }
        private LimitedConcurrencyLevelTaskScheduler _scheduler;
        /// <summary>
        /// Runs viewmodel.NavigateBack. DigAusweisEinAus(false) puts it into
        /// viewmodel.GoBackCommand, which the header's X button binds to, so while the account list
        /// shows, the X leaves the page.
        /// </summary>
        public ICommand goBackCommand
        {
            get { return _goBackCommand; }
            private set
            {
                if (object.Equals(_goBackCommand, value))//Don't do anything if value has not changed
                {
                    return;
                }

                _goBackCommand = value;
                OnPropertyChanged("goBackCommand");
            }
        }
        private ICommand _goBackCommand;
        /// <summary>
        /// Runs viewmodel.CloseAusweisView. While the card is shown it is the X button's command,
        /// set by DigAusweisEinAus(true) and by GetKartenNrButton.
        /// </summary>
        public ICommand closeausweisview
        {
            get { return _closeausweisview; }
            private set
            {
                if (object.Equals(_closeausweisview, value))//Don't do anything if value has not changed
                {
                    return;
                }

                _closeausweisview = value;
                OnPropertyChanged("closeausweisview");
            }
        }
        private ICommand _closeausweisview;
        /// <summary>
        /// Swaps the theme dictionary. InitializeComponent merges an empty dictionary and then
        /// LightTheme, so removing the last merged entry drops the current theme and the new one
        /// takes its place at the end. Each call keeps the list at two entries. Unspecified falls
        /// back to LightTheme.
        /// </summary>
        private void ChangeTheme()
        {
            try
            {
                // The Count guard keeps Last() from throwing on an empty list.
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
        /// <summary>
        /// Runs from the constructor after InitializeComponent, because it touches FQRCode,
        /// lErklaerung and wrapLayout directly. It ends by hiding the card, so the page opens on
        /// the account list.
        /// </summary>
        private void InitMensaOrderPage()
        {
            try
            {
                ChangeTheme();
                _width = this.Width;
                _height = this.Height;
                Title = App.DefaultTitel;
                // The frame and the label get the same fixed colour. The two background colours
                // after them come from the PageBackgroundColor resource of the theme that
                // ChangeTheme just merged, so ChangeTheme must run first.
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
        /// <summary>
        /// set_lqrcode_widthrequest compares this value against App.DeviceOrientations.Landscape.
        /// </summary>
        private int orientation;
        private int last_orientation;
        private bool orientation_changed;
        private bool deviceIdiom_changed;
        private bool firstround = true;
        /// <summary>
        /// Created with the page and made its BindingContext at the end of the constructor.
        /// OnAppearing also publishes it as App._viewModel.
        /// </summary>
        public MensaOrderViewModel viewmodel = new MensaOrderViewModel();
        /// <summary>
        /// The order of the steps matters. InitializeComponent creates the named elements that the
        /// later steps use. Both commands must exist before one is handed to the viewmodel.
        /// BindingContext is set last, so the bindings first see a viewmodel that already holds the
        /// heading, sizes and commands, with the card hidden. App.XMensaOrderPage lets code outside
        /// the page reach this instance.
        /// </summary>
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
                // HeightTimespanBT and HeightFQR are the heights of the first and third rows of
                // the card grid, and WidthAusweis is the card frame's width.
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
        /// <summary>
        /// Acts only while the card is shown: it sets App.StopTimer, returns to the account list
        /// and clears the toolbar items. With the list already shown it does nothing.
        /// </summary>
        public void GotoMasterPage()
        {
            if (StLFQRCode.IsVisible)
            {
                App.StopTimer = true;
                DigAusweisEinAus(false);
                ToolbarItems.Clear();
            }
        }
        /// <summary>
        /// reload = true (renew button, card timer) fetches a new card even while the stored one
        /// is still valid.
        /// </summary>
        public async Task GetKartenNrButton(GetKartenNrCommandPar xCommand, bool reload = false)
        {
            // First tries the card stored in the account's preference entry, keyed by
            // xCommand.Guid; if that card is usable, it shows it and starts the check timer
            // without a server call. Otherwise it asks the server, handles the error answers,
            // stores and shows the new card, and starts the check timer one second later.
            IDispatcherTimer? timer;
            try
            {
                // From here on the X button closes the card, even if the fetch below fails.
                viewmodel.GoBackCommand = this.closeausweisview;
                viewmodel.Ueberschrift = VorbestellAPPRes.mensa_digitalerausweis;
                // Width of the heading frame: 350 on tablets; on phones 250 for French and English
                // and 180 for other languages.
                if (DeviceHelper.DeviceIsTablet())
                {
                    viewmodel.UebWR = 350;
                }
                else
                {
                    viewmodel.UebWR = App.appLanguage.TwoLetterISOLanguageName == "fr" || App.appLanguage.TwoLetterISOLanguageName == "en" ? 250 : 180;
                }
                viewmodel.TextcolorZB = xCommand.textColorZB;
                string save_pnr = string.Empty;
                string save_user = string.Empty;
                bool save_staysigned = true;

                // Stays an empty wrapper when the account has no preference entry; both the
                // stored-card check and the later Make_EssOrderData call read it.
                SerializeJsonData<Ess_order> _userData = new();
                if (DictionaryHelper.CountPreferenceKeys() > 0)
                {
                    if (DictionaryHelper.CheckIfParamExist(xCommand.Guid))
                    {
                        _userData = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(xCommand.Guid));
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
                                // leasedate is kept as yyyy-MM-dd HH:mm:ss, which is 19
                                // characters. The Substring offsets take the year (0,4), month
                                // (5,2), day (8,2), hour (11,2), minute (14,2) and second (17,2).
                                // Any other length skips the stored card and goes to the server.
                                DateTime XAblaufdatum = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)));
                                // Shared expiry for the check timer, which reads
                                // App.XCardAblaufdatum on every tick.
                                App.XCardAblaufdatum = XAblaufdatum;
                                TimeSpan DateDif = XAblaufdatum.Subtract(utc_today);

                                // The stored card is shown only when this is not a renewal, at
                                // least App.delaytime seconds remain and a card number is stored.
                                // For example, if delaytime were 60, 45 s left falls through to
                                // the server fetch, while 300 s left shows the stored card.
                                if (!reload && DateDif.TotalSeconds >= App.delaytime && _userData.deserializedData.cardnr.Length > 0)
                                {
                                    //ckeck if card is still valid
                                    DigAusweisEinAus(true);
                                    BarcodeImageView.Value = _userData.deserializedData.cardnr;
                                    // Parses the same date again, this time with
                                    // DateTimeKind.Local; the remaining time shown on the card
                                    // comes from this second value.
                                    DateTime XAblaufdatum1 = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)), 0, DateTimeKind.Local);
                                    DateDif = XAblaufdatum1.Subtract(utc_today);
                                    viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_Gueltig + ": " + GetAblaufStrKurz(DateDif);
                                    viewmodel.Verfuegbetrag = xCommand.zahlbetrag + " " + VorbestellAPPRes.ausweis_Zahlbetrag;
                                    viewmodel.CustomerName = xCommand.customername;
                                    App.Save_xCommand = xCommand;
                                    // Starts or resumes the check timer at once; the server path
                                    // below delays it by one second.
                                    StartePruefungKarte(xCommand);
                                    return;
                                }
                            }
                        }
                    }
                }

                // The service keeps the answer, and GetRetCardNr reads it back as either an error
                // or a card answer.
                await App._todoService.HoleSmartCardData(xCommand);

                Ess_base? _retdata = App._todoService.GetRetCardNr();
                if (_retdata != null)
                {
                    // GetType().ToString() gives the full type name, so these string comparisons
                    // pick the answer class.
                    if (_retdata!.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                    {
                        // Clears the stored browser URL on every error answer.
                        Data.SetUrl("");
                        // Status 405 with code -1022, or 401 with code -1011, is handled as an
                        // ended session: the user is told, and LoginPage opens filled in with the
                        // stored user name, project number and stay-signed flag. This branch has
                        // no return, so the timer setup after the type checks still runs.
                        if ((((Ess_ResponseError)_retdata).status.CompareTo("405") == 0 && ((Ess_ResponseError)_retdata).code.CompareTo("-1022") == 0) ||
                              ((((Ess_ResponseError)_retdata).status.CompareTo("401") == 0) && (((Ess_ResponseError)_retdata).code.CompareTo("-1011") == 0)))
                        {
                            ErrorLogger.ShowInfo(VorbestellAPPRes.error_sessionends);
                            // LoginPage_IsOpen keeps a second call from pushing LoginPage twice;
                            // this page only sets the flag.
                            if (!AppShell.LoginPage_IsOpen)
                            {
                                AppShell.LoginPage_IsOpen = true;
                                _ = Shell.Current.GoToAsync($"{nameof(LoginPage)}?xBenutzername={save_user}" + "&Projektnr=" + save_pnr + "&Staysigned=" + save_staysigned);
                            }
                        }
                        else if (((Ess_ResponseError)_retdata).status.CompareTo("403") == 0)
                        {
                            // Status 403 shows the device-locked message and stops. Any other
                            // error logs its title and stops. Neither reaches the timer.
                            ErrorLogger.ShowError(_retdata.ToString(), VorbestellAPPRes.error_deviceIsLocked);
                            return;
                        }
                        else
                        {
                            ErrorLogger.ShowErrorLogAsync(true, ((Ess_ResponseError)_retdata!).title, "GetKartenNrButton", "MensaOrderPage-1");
                            return;
                        }
                    }
                    else if (_retdata!.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseGetCardNrOK") == 0)
                    {
#pragma warning disable CS8604 // Mögliches Nullverweisargument. _retdata was checked before
                        // An empty card number logs getcard_error1 and clears the URL, and the
                        // timer below still starts.
                        if (((Ess_ResponseGetCardNrOK)_retdata).cardnr.Length > 0)
                        {
                            // The barcode shows the card number as sent.
                            string cardnr = ((Ess_ResponseGetCardNrOK)_retdata).cardnr;
                            // cardnr contains \ back slash which will be in json a double back slash 
                            if (((Ess_ResponseGetCardNrOK)_retdata).cardnr.IndexOf('\\') > -1)
                            {
                                // Split and Join double every backslash in the answer object, so
                                // a\b becomes a\\b. The local cardnr copy taken above keeps single
                                // backslashes and is what the barcode shows. The doubled form is
                                // what goes into the stored profile.
                                string[] MyWords = ((Ess_ResponseGetCardNrOK)_retdata).cardnr.Split('\\');
                                ((Ess_ResponseGetCardNrOK)_retdata).cardnr = string.Join("\\\\", MyWords);
                            }

                            string strDate = ((Ess_ResponseGetCardNrOK)_retdata).leasedateutc;
                            // leasedateutc has the same 19-character layout as leasedate. It is
                            // written back as yyyy-MM-dd HH:mm:ss, so the stored value passes the
                            // length check on the next call.
                            DateTime utc_XAblaufdatum = new System.DateTime(Convert.ToInt32(strDate.Substring(0, 4)), Convert.ToInt32(strDate.Substring(5, 2)), Convert.ToInt32(strDate.Substring(8, 2)), Convert.ToInt32(strDate.Substring(11, 2)), Convert.ToInt32(strDate.Substring(14, 2)), Convert.ToInt32(strDate.Substring(17, 2)), 0, DateTimeKind.Local);
                            strDate = utc_XAblaufdatum.ToString("yyyy-MM-dd HH:mm:ss");
                            // Make_EssOrderData builds the profile JSON from the existing data
                            // plus the card number, lease seconds and expiry. The old entry is
                            // deleted and the new one written under the same Guid key.
                            StringBuilder sb = DictionaryHelper.Make_EssOrderData(_userData, ((Ess_ResponseGetCardNrOK)_retdata).cardnr, ((Ess_ResponseGetCardNrOK)_retdata).leasetimesec, strDate);
                            DictionaryHelper.DeleteFromPreference(_userData.deserializedData.Guid);
                            DictionaryHelper.WriteToPreference(_userData.deserializedData.Guid, sb.ToString());
                            BarcodeImageView.Value = cardnr;
                            // The view is switched only when the card is not already shown, as on
                            // a renewal while it is visible.
                            if (!StLFQRCode.IsVisible)
                            {
                                DigAusweisEinAus(true);
                            }
                            // Refreshes the shared expiry, so a running check timer counts down to
                            // the new card's end.
                            App.XCardAblaufdatum = utc_XAblaufdatum;
                            DateTime utc_today = DateTime.Now.ToUniversalTime();
                            TimeSpan DateDif = utc_XAblaufdatum.Subtract(utc_today);
                            viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_Gueltig + ": " + GetAblaufStrKurz(DateDif);
                            viewmodel.Verfuegbetrag = xCommand.zahlbetrag + " " + VorbestellAPPRes.ausweis_Zahlbetrag;
                            viewmodel.CustomerName = xCommand.customername;
                        }
                        else
                        {
                            ErrorLogger.ShowErrorLogAsync(true, VorbestellAPPRes.getcard_error1, "GetKartenNrButton", "MensaOrderPage-2");
                            Data.SetUrl("");
                        }
                    }
                    // Kept for the renew button: GetNewTimespan passes it back in.
                    App.Save_xCommand = xCommand;
                    // A one-shot timer: after one second it calls StartePruefungKarte and stops
                    // itself.
                    timer = Application.Current.Dispatcher.CreateTimer();
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += (_, e) =>
                    {
                        StartePruefungKarte(xCommand);
                        timer.Stop();
                    };
                    timer.Start();
#pragma warning restore CS8604 // Mögliches Nullverweisargument. 
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(true, ex.Message, "GetKartenNrButton", "MensaOrderPage-3");
            }
        }
        /// <summary>
        /// Long validity text for the running timer. More than 12 hours beyond the full days rounds
        /// up, so 2 days 13 h gives 3 plus mensa_tage, and 1 day 5 h gives 1 plus mensa_tag. Under
        /// one day, 3 h 7 min gives 3:07 with mensa_stunde; under one hour, 4 min 9 s gives 4:09
        /// with mensa_minute. A negative span has no positive Days or Hours, so it takes the
        /// minutes branch.
        /// </summary>
        public string GetAblaufStr(TimeSpan DateDif)
        {
            string dauer;
            if (DateDif.Days > 0)
            {
                if (DateDif.Hours > 12)
                {
                    dauer = (DateDif.Days + 1) + " " + VorbestellAPPRes.mensa_tage;
                }
                else
                {
                    // The singular is used only for exactly one day. Both day branches end the
                    // span with a space before the closing text.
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
            // The span text sits between mensa_hwldatum2 and mensa_hwldatum3.
            return VorbestellAPPRes.mensa_hwldatum2 + " " + dauer + " " + VorbestellAPPRes.mensa_hwldatum3;
        }
        /// <summary>
        /// Short form for the card heading, with the same branches as GetAblaufStr. For example, 2
        /// d 13 h gives 3 d, 1 h 5 min gives 1 h 05 min, and 45 s gives 0 min 45 s.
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
        /// Width for the QR area. Tablets get 1500 in landscape and 600 otherwise. Phones step by
        /// _width: portrait with _width 720 gives 400 (above 640 and at most 1080), and landscape
        /// with _width 2000 gives 1200 (above 1794 and at most 2240).
        /// </summary>
        private double set_lqrcode_widthrequest()
        {
            if (DeviceHelper.DeviceIsTablet())
            {
                return orientation == (int)App.DeviceOrientations.Landscape ? 1500 : 600;
            }
            else
            {
                return orientation == (int)App.DeviceOrientations.Landscape ? (_width <= 1794 ? 1000 : (_width <= 2240 ? 1200 : 1500)) : (_width <= 640 ? 280 : (_width <= 1080 ? 400 : 450));
            }
        }
        /// <summary>
        /// Keeps a check timer per account. When the guid is already App.GuidAktuellesProjekt,
        /// nothing happens. Otherwise the account becomes the current one, and its existing timer
        /// in AusweisTimerList is restarted, or a new timer is created and registered.
        /// </summary>
        public void StartePruefungKarte(GetKartenNrCommandPar xCommand)
        {
            try
            {
                // Returns early because this account's check is already the current one.
                if (App.GuidAktuellesProjekt.CompareTo(xCommand.Guid) == 0)
                {
                    return;
                }
                App.GuidAktuellesProjekt = xCommand.Guid;
#pragma warning disable CS8602 // Dereferenzierung einer möglichen NULL-Referenz.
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
                
                // Created on the application dispatcher, so its Tick runs on the UI thread and may
                // touch the views.
                IDispatcherTimer timer = Application.Current.Dispatcher.CreateTimer();
                AusweisTimerList.InsertTimer(new MyAusweisTimer
                {
                    guid = xCommand.Guid,
                    ausweistimer = timer,
                });
                // Ticks just over App.delaytime seconds apart; with a delaytime of 60, for
                // example, it ticks every 60.1 s.
                timer.Interval = TimeSpan.FromSeconds(App.delaytime + 0.1);
                // The handler uses xtimer to stop its own timer.
                IDispatcherTimer xtimer = timer;
                timer.Tick += (s, e) =>
                {
                    // While the card view is closed or shows another account's card, this
                    // account's timer waits; opening its card again lets it go on.
                    if (!StLFQRCode.IsVisible || App.GuidAktuellesProjekt != xCommand.Guid)
                    {
                        return;
                    }
                    DateTime utc_today = DateTime.Now.ToUniversalTime();
                    // Remaining time until the shared expiry, which GetKartenNrButton sets before
                    // this timer starts.
                    TimeSpan DateDif = App.XCardAblaufdatum!.Value.Subtract(utc_today);
                    // Renewal window: more than 0 s left and within 5 s of App.delaytime. With a
                    // delaytime of 60, for example, 57 s left renews through SmartCardLoad_Timer,
                    // while 40 s left does not.
                    if (DateDif.TotalSeconds > 0 && DateDif.TotalSeconds <= (App.delaytime + 5) && DateDif.TotalSeconds >= (App.delaytime - 5))
                    {
                        SmartCardLoad_Timer(xCommand.loginmode, xCommand.Guid);
                    }

                    // Updates the validity text on every tick that gets past the check above,
                    // after any renewal call.
                    viewmodel.Ablaufzeit = VorbestellAPPRes.ausweis_Gueltig + " " + GetAblaufStr(DateDif);
                    // At or below App.timeDiffDownloadCardnr seconds left, the timer ends. If time
                    // is still left, it fetches the card again with reload false; once the card
                    // has expired, it hides the card and clears the URL. In both cases the timer
                    // leaves the list and GuidAktuellesProjekt is cleared, so the next
                    // StartePruefungKarte for this account creates a fresh timer.
                    if (DateDif.TotalSeconds <= App.timeDiffDownloadCardnr)
                    {
                        //download cardnr from URL 
                        if (DateDif.TotalSeconds >= 0)
                        {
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
                        AusweisTimerList.DeleteTimer(xCommand.Guid);
                        App.GuidAktuellesProjekt = "";
                    }
                };
                timer.Start();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "StartePruefungKarte2", "MensaOrderPage");
            }
        }
        /// <summary>
        /// Hands avatarPars to AvatarVerwaltenPage through App.AvatarPars. The IsOpen flag stops a
        /// second push while that page is open and is reset if anything here throws. The navigation
        /// is started but not awaited.
        /// </summary>
        public async Task LoadAvatarVerwaltungsPage(SendAvatarCommandPars avatarPars)
        {
            try
            {
                App.AvatarPars = avatarPars;
                if (!AppShell.AvatarVerwaltenPage_IsOpen)
                {
                    AppShell.AvatarVerwaltenPage_IsOpen = true;
                    _ = Shell.Current.GoToAsync(nameof(AvatarVerwaltenPage));
                }
            }
            catch (Exception ex)
            {
                AppShell.AvatarVerwaltenPage_IsOpen = false;
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadAvatarVerwaltungsPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
            }
        }
        /// <summary>
        /// Same pattern as LoadAvatarVerwaltungsPage, passing the account's Ess_order through
        /// App.KontoBearbeitenPars.
        /// </summary>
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
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadKontoBerabeitenPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
            }
        }
        /// <summary>
        /// Takes one of two paths by ArtURL. CALENDAR opens CreateCalendarPage with the account's
        /// day states and avatar placed in App fields. Any other value fetches auto-login data and,
        /// when that succeeds, records the account's last update in the data store. Param,
        /// UebsEinAus and tUeberschrift are used only by CheckIfEss_ResponseLoginOK.
        /// </summary>
        public async Task LoadOrderPage(Ess_order orderdata, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                // Set on every call; the calendar path clears GuidFromActTeilnehmer again below.
                App.GuidFromActTeilnehmer = orderdata.Guid;
                App.EssOrderFromActTeilnehmer = orderdata;
                if (ArtURL == (int)App.ArtUrl.CALENDAR)
                {
                    if (!AppShell.CreateCalendarPage_IsOpen)
                    {
                        VorbestellAPP.Helpers.DiverseHelpers.Vibrate(1);
                        App.GuidFromActTeilnehmer = "";
                        AppShell.CreateCalendarPage_IsOpen = true;
                        App.DayStates = orderdata.daystates;
                        // Avatar for the calendar: the decoded base64 profile image, or avatar.png
                        // when the image is null, is not base64 or fails to decode.
                        if (orderdata.profilimage != null)
                        {
                            if (VorbestellAPP.Helpers.CheckFunctions.CheckIfBase64String(orderdata.profilimage))
                            {
                                try
                                {
                                    byte[] Base64Stream = Convert.FromBase64String(orderdata.profilimage);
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
                        // Because of the flag guard above, a tap while the calendar page is open
                        // does nothing, not even the vibration.
                        _ = Shell.Current.GoToAsync("CreateCalendarPage");
                    }
                }
                else
                {
                    VorbestellAPP.Helpers.HoleCustomerAutoLoginData ALD = new VorbestellAPP.Helpers.HoleCustomerAutoLoginData(orderdata);
                    await ALD.GetAutoLoginData();
                    if (ALD.AutoLoginData != null && !ALD.CheckIfEss_ResponseError() && ALD.CheckIfEss_ResponseLoginOK(Param, ArtURL, UebsEinAus, tUeberschrift))
                    {
                        // Records the server's lastupdate for this account's guid.
                        viewmodel.DataStore.UpdateLastupdateSync(ALD.Orderdata.lastupdate, ALD.Orderdata.Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message!, "OK");
                Data.SetUrl("");
            }
        }
        /// <summary>
        /// Stores the URL for BrowserPage in Data, then opens that page unless it is already open.
        /// UebsEinAus goes into the query as lower-case true or false.
        /// </summary>
        public async Task LoadOrderDayPage(string xurl, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                Data.SetUrl(xurl);
                if (!AppShell.BrowserPage_IsOpen)
                {
                    AppShell.BrowserPage_IsOpen = true;
                    string xUbsEinAus = UebsEinAus.ToString().ToLower();
                    // gwp 1: the browser page returns to the calendar the day was tapped on.
                    _ = Shell.Current.GoToAsync($"{nameof(BrowserPage)}?UebsEinAus=" + xUbsEinAus + "&tUeberschrift=" + tUeberschrift + "&gwp=" + (int)App.eGotoWhichPage.CreateCalendarPage);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderDayPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        /// <summary>
        /// Opens the consumer browser page on order_link.href. An orientation of LANDSCAPE, in any
        /// letter case, maps to App.DeviceOrientations.Landscape, and anything else maps to
        /// Portrait; the number goes into the query as text.
        /// </summary>
        public async Task LoadOrderCustomerPage(Order_Link order_link)
        {
            try
            {
                // A null orientation throws here and ends in the catch, which shows the error and
                // clears the URL.
                string xorientation = order_link.orientation!.ToUpper();
                if (xorientation.Equals("LANDSCAPE"))
                {
                    xorientation = ((int)App.DeviceOrientations.Landscape).ToString();
                }
                else
                {
                    xorientation = ((int)App.DeviceOrientations.Portrait).ToString();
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
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadOrderCustomerPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        /// <summary>
        /// Chooses the day states for the query: DayStatesJson when set, otherwise DayStates
        /// converted by ParceProfileData, otherwise an empty string.
        /// </summary>
        public async Task LoadCalendarPage(UserItem x, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                if (!AppShell.CreateCalendarPage_IsOpen)
                {
                    AppShell.CreateCalendarPage_IsOpen = true;

                    string xDayStates = string.Empty;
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
                    // Updates the item's last-update mark through DiverseHelpers before the
                    // calendar opens.
                    DiverseHelpers.SetLastUpdate(x, -11.0);
                    _ = Shell.Current.GoToAsync("CreateCalendarPage" + "?DayStates=" + xDayStates);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLogAsync(false, ex.Message!, "LoadCalendarPage", "MensaOrderPage");
                await Application.Current!.MainPage!.DisplayAlert(VorbestellAPPRes.error_error, ex.Message.ToString()!, "OK");
                Data.SetUrl("");
            }
        }
        /// <summary>
        /// Each time the page appears, the viewmodel is initialised again and published as
        /// App._viewModel. The push token is sent only when App.Update_firebasetoken is set, and
        /// the flag is cleared first, so the token goes out once per request.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                viewmodel.Initialize();
                App._viewModel = viewmodel;
                if (App.Update_firebasetoken)
                {
                    App.Update_firebasetoken = false;
                    UpdateFirebaseToken();
                }
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnAppearing", "MensaOrderPage");
            }

        }
        /// <summary>
        /// Clears MensaOrderPage_IsOpen, so navigation guarded by that flag can open this page
        /// again.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                AppShell.MensaOrderPage_IsOpen = false;
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "OnDisappearing", "MensaOrderPage");
            }
        }
        /// <summary>
        /// Removes the account's preference entry; it does nothing when the store has no keys or
        /// the order is null.
        /// </summary>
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
        /// <summary>
        /// Runs DiverseHelpers.SaveEssOrder on a thread-pool thread. Awaiting it lets the catch
        /// here see its exceptions.
        /// </summary>
        public async Task SaveEssOrder(Ess_order deserializedGuidData)
        {
            try
            {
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
        /// <summary>
        /// Sends App.firebasetoken together with the security string read from preferences.
        /// </summary>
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
        /// <summary>
        /// Shows (on = true) or hides the ID card part (StLFQRCode: explanation, validity bar,
        /// renew button, name, QR code, amount) and the account list the other way round. With
        /// the card shown the header's X closes the card (closeausweisview); hidden, the page
        /// heading and the X go back to the account list's.
        /// </summary>
        public void DigAusweisEinAus(bool on)
        {
            // Schalter_Off is the card's flag (StLFQRCode and CloseButton bind to it) and
            // Schalter_On is the list's (UserNameRV binds to it), so only one half shows at a
            // time.
            viewmodel.Schalter_On = !on;
            viewmodel.Schalter_Off = on;
            if (on)
            {
                // Showing the card does not set the heading; GetKartenNrButton sets it before
                // calling this.
                viewmodel.GoBackCommand = closeausweisview;
            }
            else
            {
                viewmodel.Ueberschrift = VorbestellAPPRes.meine_konten;
                viewmodel.UebWR = 180;
                viewmodel.GoBackCommand = goBackCommand;
            }
        }
        /// <summary>
        /// Called by the card timer shortly before the card expires: fetches a new card for the
        /// account from the server, as the Ausweis button does, with the account's stored data.
        /// </summary>
        public async void SmartCardLoad_Timer(string loginmode, string guid)
        {
            try
            {
                // Rebuilds the card parameters from the stored profile for this guid, keeping the
                // loginmode the timer passed in. Passing reload true forces a server fetch.
                GetKartenNrCommandPar xCommand = new GetKartenNrCommandPar(new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(guid)).deserializedData);
                xCommand.loginmode = loginmode;
                await GetKartenNrButton(xCommand, true);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "SmartCardLoad_Timer", "MensaOrderPage");
            }
        }
        /// <summary>
        /// The renew button of the card: fetches a new card for the account shown.
        /// </summary>
        private async void GetNewTimespan(object? sender, EventArgs e)
        {
            // App.Save_xCommand holds the parameters of the last card shown, set by
            // GetKartenNrButton.
            await GetKartenNrButton(App.Save_xCommand, true);
        }
        /// <summary>
        /// Push "updatecounter": writes the counters of the account with the pushed guid into its
        /// UserItem in the data store and reloads the list, so its tile shows them.
        /// </summary>
        public void UpdateCounterWK(Dictionary<string, string> u)
        {
            try
            {
                // A missing guid key or an unknown guid gives null, and the push is ignored.
                UserItem? item = u.TryGetValue("guid", out string? guid) ? viewmodel.DataStore.GetItemsSync().FirstOrDefault(i => i.Key == guid) : null;
                if (item == null)
                {
                    return;
                }
                // Each counter is optional. A value of "0" hides its badge, so a
                // cntopenorder_today of 2 shows 2, while 0 hides it.
                if (u.TryGetValue("cntopenorder_today", out string? value))
                {
                    item.Cntopenorder_today = value;
                    item.IsVisibleCntopenorder_today = value != "0";
                }
                if (u.TryGetValue("cntpendingorder", out value))
                {
                    // The cart count also goes into XBestellCommandPar, which the food and
                    // calendar buttons pass as their command parameter.
                    item.CounterWK = value;
                    item.XBestellCommandPar.WKCounter = value;
                }
                if (u.TryGetValue("cntreceipts_today", out value))
                {
                    item.Cntreceipts_today = value;
                    item.IsVisibleCntreceipts_today = value != "0";
                }
                if (u.TryGetValue("cnt_notification_unread", out value))
                {
                    item.Cnt_notification_unread = value;
                    item.IsVisibleCnt_notification_unread = value != "0";
                }
                // Writes to the store first, then reloads the list so the tiles rebind to the new
                // values.
                viewmodel.DataStore.UpdateItemSync(item);
                viewmodel.LoadItemsCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "UpdateCounterWK", "MensaOrderPage");
            }
        }
        /// <summary>
        /// Deletes the account with this guid after asking: the server removes the device link
        /// (RemoveLinkedCustomer), then its card timer, stored profile and tile go. An answer other
        /// than code 200 shows the error and keeps the account. Without accounts LoginPage opens.
        /// </summary>
        public async Task DeleteUserButton(string guid)
        {
            try
            {
                // Answering no returns before anything is sent.
                if (!await DisplayAlert("", VorbestellAPPRes.ques_del_teilnehmer, VorbestellAPPRes.wort_ja, VorbestellAPPRes.wort_nein))
                {
                    return;
                }
                Ess_order order = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(guid)).deserializedData;
                await App._todoService.DeleteDevice(order.pnr, order.typ, order.security, order.Guid);
                // Anything other than an Ess_ResponseDeleteDevice with code 200 counts as failure.
                // Its title is shown when there is one, otherwise error_noresponding.
                if (App._todoService.GetRetAnwortDeldevice() is not Ess_ResponseDeleteDevice answer || answer.code != 200)
                {
                    ErrorLogger.ShowError("", (App._todoService.GetRetAnwortDeldevice() as Ess_ResponseDeleteDevice)?.title ?? VorbestellAPPRes.error_noresponding);
                    return;
                }
                // Stops and removes the account's check timer, so no more ticks run for a deleted
                // account.
                AusweisTimerList.getTimer(guid)?.ausweistimer?.Stop();
                AusweisTimerList.DeleteTimer(guid);
                // If the deleted account's card is the current one, the card is closed too.
                if (App.GuidAktuellesProjekt == guid)
                {
                    App.GuidAktuellesProjekt = "";
                    DigAusweisEinAus(false);
                }
                DeleteFromDictionary(order);
                UserItem? item = viewmodel.DataStore.GetItemsSync().FirstOrDefault(i => i.Key == guid);
                if (item != null)
                {
                    await viewmodel.DataStore.DeleteItemAsync(item.Id);
                }
                // An empty store after the reload navigates back.
                viewmodel.LoadItemsCommand.Execute(null);
                if (viewmodel.DataStore.GetItemsSync().Count == 0)
                {
                    viewmodel.NavigateBack();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "DeleteUserButton", "MensaOrderPage");
            }
        }
        /// <summary>
        /// "Bild neu": the photo picker returns an image, which is resized to JPEG and saved as
        /// the account's avatar (SaveAvatar).
        /// </summary>
        public async Task ShowAuswahlAvatar(SendAvatarCommandPars x)
        {
            try
            {
                // The picker comes from DependencyService. A null stream, meaning nothing was
                // picked, leaves the avatar unchanged.
                IPhotoPickerService picker = DependencyService.Get<IPhotoPickerService>();
                using Stream? stream = await picker.GetImageStreamAsync();
                if (stream == null)
                {
                    return;
                }
                using MemoryStream ms = new MemoryStream();
                // The image is copied into memory because ResizeImage takes a byte array; 200 by
                // 200 is the target size, and a null result saves nothing.
                await stream.CopyToAsync(ms);
                byte[]? jpeg = await picker.ResizeImage(ms.ToArray(), 200, 200);
                if (jpeg != null)
                {
                    await SaveAvatar(x, Convert.ToBase64String(jpeg));
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "ShowAuswahlAvatar", "MensaOrderPage");
            }
        }
        /// <summary>
        /// "Bild löschen": after asking, saves an empty avatar, so the tile shows avatar.png again.
        /// </summary>
        public async Task DeleteAvatar(SendAvatarCommandPars x)
        {
            try
            {
                // Only a yes answer saves. The empty string makes SaveAvatar store an empty hash
                // as well.
                if (await DisplayAlert("", VorbestellAPPRes.avatar_fragebildloeschen, VorbestellAPPRes.wort_ja, VorbestellAPPRes.wort_nein))
                {
                    await SaveAvatar(x, "");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "DeleteAvatar", "MensaOrderPage");
            }
        }
        /// <summary>
        /// Asks the server for the account's avatar permission and write code
        /// (QueryDataPermissions), uploads the image (CustomerDataUpdate), then stores it in the
        /// profile and the data store and reloads the list. No permission or a failed upload shows
        /// an error and changes nothing.
        /// </summary>
        private async Task SaveAvatar(SendAvatarCommandPars x, string base64)
        {
            // Reads the account profile from preferences by x.Guid; the profile is changed only
            // after the upload succeeds.
            Ess_order order = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(x.Guid)).deserializedData;
            await App._todoService.HoleCustomerPermissions(order);
            // Looks up the permission item named Avatar in the server answer. A missing answer
            // passes null items.
            Ess_PermissionItem? permission = DictionaryHelper.GetPermission((App._todoService.GetRetCustomerPermissions() as Ess_ResponseCustomerData)?.permission_items, "Avatar");
            if (permission == null || !permission.has_write_permission)
            {
                // "deaktiviert": the project does not let this account change its avatar.
                ErrorLogger.ShowError("", VorbestellAPPRes.error_showwebside);
                return;
            }
            // The server's write code travels with the upload and is kept in the profile as
            // avatar_write_securecode.
            x.update_code = permission.write_securecode;
            x.profilimage = base64;
            await App._todoService.SaveAvatarToServer(x);
            Answer_SendAvatarData answer = App._todoService.GetRetAnswer_SendAvatarData();
            if (answer != Answer_SendAvatarData.OK)
            {
                // AUTHORIZATION_ERROR is reported as an ended session, and every other failure as
                // no response.
                ErrorLogger.ShowError("", answer == Answer_SendAvatarData.AUTHORIZATION_ERROR ? VorbestellAPPRes.error_sessionends : VorbestellAPPRes.error_noresponding);
                return;
            }
            // The hash is the upper-case hex MD5 of the decoded image bytes; an empty image gets
            // an empty hash.
            x.profilimagehash = base64.Length > 0 ? Convert.ToHexString(MD5.HashData(Convert.FromBase64String(base64))) : "";
            order.profilimage = base64;
            order.profilimagehash = x.profilimagehash;
            order.avatar_write_securecode = x.update_code;
            // Local copies are updated in this order: the preference profile, the data store item,
            // then the UserItem's parameter objects.
            await SaveEssOrder(order);
            await viewmodel.DataStore.UpdateAvatarAsync(base64, x.Id, x.profilimagehash);
            // The tile's popup and calendar read the image from these copies of the profile.
            UserItem item = await viewmodel.DataStore.GetItemAsync(x.Id);
            item.XSendAvatarCommandPar.profilimage = base64;
            item.XBestellCommandPar.data_ess_order.profilimage = base64;
            viewmodel.LoadItemsCommand.Execute(null);
        }
        //Buttons eines UserItem (BindingContext = UserItem)
        private static VerticalStackLayout CreateUserItemButtons()
        {
            //Für das Profilbild
            var avatarImageButton = new ImageButton { StyleId = "Avatar" };
            // Each binding names a property of the tile's UserItem. Tapping the avatar passes
            // XSendAvatarCommandPar to PickPhotoCommand.
            avatarImageButton.SetBinding(ImageButton.SourceProperty, nameof(UserItem.AvatarSource));
            avatarImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.PickPhotoCommand));
            avatarImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XSendAvatarCommandPar));

            //Für Name und Standort, der Name öffnet die Startseite des Portals
            var userButton = new Button { StyleId = "Portal" };
            // The name button shows UserZeile1 and passes XLoadOrderCommanPar to
            // LoadOrderPageCommand; UserZeile2 below it is plain text.
            userButton.SetBinding(Button.TextProperty, nameof(UserItem.UserZeile1));
            userButton.SetBinding(Button.CommandProperty, nameof(UserItem.LoadOrderPageCommand));
            userButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
            var userZeile2Label = new Label();
            userZeile2Label.SetBinding(Label.TextProperty, nameof(UserItem.UserZeile2));

            //Für Konto bearbeiten
            var kontoWorkButton = new Button { StyleId = "KontoBearbeiten" };
            kontoWorkButton.SetBinding(Button.CommandProperty, nameof(UserItem.KontoWorkPageCommand));
            kontoWorkButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XKontoWorkCommanPar));

            //Für den Bestellkalender
            var calendarButton = new Button { StyleId = "Kalender" };
            // The calendar button's visibility uses IsVisibleCalendarButton, the same flag the
            // tile's week strip binds to in InitializeComponent.
            calendarButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleCalendarButton));
            calendarButton.SetBinding(Button.CommandProperty, nameof(UserItem.CreateCalendarPageCommand));
            calendarButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XBestellCommandPar));

            //Für Benachrichtigungen
            var notificationButton = new Button { StyleId = "Nachrichten" };
            // Colours, visibility and the unread count shown as text all come from the item, so
            // counts written by UpdateCounterWK appear here after the list reloads.
            notificationButton.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_Cntopennotification));
            notificationButton.SetBinding(Button.BorderColorProperty, nameof(UserItem.Border_Color_Cntopennotification));
            notificationButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleNachrichtenButton));
            notificationButton.SetBinding(Button.TextProperty, nameof(UserItem.Cnt_notification_unread));
            notificationButton.SetBinding(Button.CommandProperty, nameof(UserItem.NewsPageCommand));
            notificationButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XNewsPageCommanPar));

            //Für offene Bestellungen heute
            var foodButton = new Button { StyleId = "Bestellen" };
            // The food button's text is the open-order count, and its width comes from
            // WR_FoodButton.
            foodButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_FoodButton));
            foodButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleFoodButton));
            foodButton.SetBinding(Button.TextProperty, nameof(UserItem.Cntopenorder_today));
            foodButton.SetBinding(Button.CommandProperty, nameof(UserItem.BestellPageCommand));
            foodButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XBestellCommandPar));

            //Für den Warenkorb
            var warenkorbButton = new Button { StyleId = "Warenkorb" };
            warenkorbButton.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_Warenkorb));
            warenkorbButton.SetBinding(Button.BorderColorProperty, nameof(UserItem.Border_Color_Warenkorb));
            warenkorbButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_OrderNotPayed));
            // The cart button also uses IsVisibleFoodButton, so the food and cart buttons appear
            // and disappear together.
            warenkorbButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleFoodButton));
            warenkorbButton.SetBinding(Button.CommandProperty, nameof(UserItem.WKTapCommand));
            warenkorbButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.CounterWK));

            // The cart count is a separate label with its own colour binding.
            var counterWKLabel = new Label();
            counterWKLabel.SetBinding(Label.TextProperty, nameof(UserItem.CounterWK));
            counterWKLabel.SetBinding(Label.TextColorProperty, nameof(UserItem.Color_CounterWK));

            //Für den Speiseplan
            var consumerImageButton = new ImageButton { StyleId = "SpeiseplanBild" };
            // The image button and text button for the menu plan share command, parameter and
            // visibility, so either one opens the same page. The ImgButtonMargin margin goes on
            // the image button.
            consumerImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleConsumerButton));
            consumerImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XMenuPlanCommandPar));
            consumerImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.MenuPlanPageCommand));
            consumerImageButton.SetBinding(ImageButton.SourceProperty, nameof(UserItem.ConsumerImageSource));

            var consumerButton = new Button { StyleId = "Speiseplan" };
            consumerButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleConsumerButton));
            consumerButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
            consumerButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XMenuPlanCommandPar));
            consumerButton.SetBinding(Button.CommandProperty, nameof(UserItem.MenuPlanPageCommand));
            consumerImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

            //Für das Konto
            var kontoImageButton = new ImageButton { StyleId = "KontoBild" };
            // Account pair, built the same way: both pass XLoadOrderCommanPar to KontoPageCommand,
            // and the margin goes on the image button.
            kontoImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.KontoPageCommand));
            kontoImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));

            var kontoButton = new Button { StyleId = "Konto" };
            kontoButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
            kontoButton.SetBinding(Button.CommandProperty, nameof(UserItem.KontoPageCommand));
            kontoButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
            kontoImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

            //Für UserZeile3
            var userZeile3Frame = new Frame();
            // The tile's third line, in a frame whose colours come from the item.
            userZeile3Frame.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_UserZeile3));
            userZeile3Frame.SetBinding(Microsoft.Maui.Controls.Frame.BorderColorProperty, nameof(UserItem.Border_Color_UserZeile3));

            var userZeile3Label = new Label();
            userZeile3Label.SetBinding(Label.TextProperty, nameof(UserItem.UserZeile3));
            userZeile3Label.SetBinding(Label.TextColorProperty, nameof(UserItem.TextColorZeile3));
            userZeile3Frame.Content = userZeile3Label;

            //für EBON
            var ebonImageButton = new ImageButton { StyleId = "EbonBild" };
            // Ebon image and button pair, again sharing command, parameter and visibility. The
            // receipt count label below has its own visibility flag.
            ebonImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleEBonButton));
            ebonImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
            ebonImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.EbonPageCommand));

            var ebonButton = new Button { StyleId = "Ebon" };
            ebonButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleEBonButton));
            ebonButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
            ebonButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
            ebonButton.SetBinding(Button.CommandProperty, nameof(UserItem.EbonPageCommand));
            ebonImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

            //Für Bons heute
            var cntreceiptsLabel = new Label();
            cntreceiptsLabel.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_EbonButton));
            cntreceiptsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleCntreceipts_today));
            cntreceiptsLabel.SetBinding(Label.TextProperty, nameof(UserItem.Cntreceipts_today));

            // für den Ausweis-Button
            var ausweisImageButton = new ImageButton { StyleId = "AusweisBild" };
            // Ausweis pair: both pass XGetKartenNrCommandPar to GetKartenNrCommand and share the
            // IsVisibleAusweisButton flag.
            ausweisImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleAusweisButton));
            ausweisImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XGetKartenNrCommandPar));
            ausweisImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.GetKartenNrCommand));

            var ausweisButton = new Button { StyleId = "Ausweis" };
            ausweisButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleAusweisButton));
            ausweisButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
            ausweisButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XGetKartenNrCommandPar));
            ausweisButton.SetBinding(Button.CommandProperty, nameof(UserItem.GetKartenNrCommand));

            // Children stack top to bottom in this order; the item template in InitializeComponent
            // appends the week strip after the last one.
            return new VerticalStackLayout
            {
                Children =
                {
                    avatarImageButton,
                    userButton,
                    userZeile2Label,
                    kontoWorkButton,
                    calendarButton,
                    notificationButton,
                    foodButton,
                    warenkorbButton,
                    counterWKLabel,
                    consumerImageButton,
                    consumerButton,
                    kontoImageButton,
                    kontoButton,
                    userZeile3Frame,
                    ebonImageButton,
                    ebonButton,
                    cntreceiptsLabel,
                    ausweisImageButton,
                    ausweisButton
                }
            };
        }
        /// <summary>
        /// Template for one day cell of a tile's week strip. The factory runs for each cell and
        /// builds a DayView inside a Frame inside a ContentView. The day bindings name properties
        /// of the day item.
        /// </summary>
        private DataTemplate CreateWeekViewDayTemplate()
        {
            return new DataTemplate(() =>
            {
                var dayView = new DayView
                {
                    HeightRequest = 15,
                    Opacity = 0.85
                };

                dayView.SetBinding(DayView.CurrentMonthCommandParameterProperty, nameof(CalendarDay.DateTime));
                dayView.SetBinding(DayView.DateTimeProperty, nameof(CalendarDay.DateTime));
                dayView.SetBinding(DayView.IsCurrentMonthProperty, "IsCurrentMonth");
                dayView.SetBinding(DayView.IsInvalidProperty, "IsInvalid");
                dayView.SetBinding(DayView.IsSelectedProperty, "IsSelected");
                dayView.SetBinding(DayView.IsTodayProperty, "IsToday");
                dayView.SetBinding(DayView.IsBookedProperty, "IsBooked");
                dayView.SetBinding(DayView.NoOfferProperty, "NoOffer");
                dayView.SetValue(DayView.DisplayinweekviewProperty, true);
                dayView.SetBinding(DayView.SelectedCommandParameterProperty, nameof(CalendarDay.DateTime));

                // Looks for DefaultDayViewStyle in the page resources first, then in the
                // application's; when neither has it, Style is set to null.
                object? style = null;
                if (!Resources.TryGetValue("DefaultDayViewStyle", out style))
                    Application.Current?.Resources.TryGetValue("DefaultDayViewStyle", out style);
                dayView.Style = style as Style;

                dayView.SetBinding(DayView.TodayCommandParameterProperty, nameof(CalendarDay.DateTime));
                // These commands bind to the tile's UserItem (the nearest ancestor context of that
                // type) rather than the day item, which holds no ChangeDateSelectionCommand.
                var userItemSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserItem));
                dayView.SetBinding(DayView.CurrentMonthCommandProperty, new Binding(nameof(UserItem.ChangeDateSelectionCommand), source: userItemSource));
                dayView.SetBinding(DayView.SelectedCommandProperty, new Binding(nameof(UserItem.ChangeDateSelectionCommand), source: userItemSource));
                dayView.SetBinding(DayView.TodayCommandProperty, new Binding(nameof(UserItem.ChangeDateSelectionCommand), source: userItemSource));
                dayView.SetBinding(VisualElement.BackgroundColorProperty, "Bgcolor");
                // Font size and font family are fixed values, not bindings.
                dayView.SetValue(DayView.FontSizeProperty, 8d);
                dayView.SetValue(DayView.FontFamilyProperty, "Nexa_Light");
                dayView.SetBinding(DayView.TextColorProperty, "DayFontcolor");
                dayView.SetBinding(DayView.YBestellCommandParProperty, "ZBestellCommandPar");

                var frame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HasShadow = false,
                    Opacity = 0.85
                };
                // Corner radius and border colour come from the day item, so each day's frame can
                // differ.
                frame.SetBinding(Microsoft.Maui.Controls.Frame.CornerRadiusProperty, "DayCornerRadius");
                frame.SetBinding(Microsoft.Maui.Controls.Frame.BorderColorProperty, "Bordercolor");
                frame.Content = dayView;

                return new ContentView { Content = frame };
            });
        }
        /// <summary>
        /// Builds the whole page in code. It registers each named element in the page's name scope,
        /// setting StyleId to the name when unset, and merges an empty dictionary and LightTheme,
        /// the pair ChangeTheme swaps. It adds class styles and an implicit Label style of size 8,
        /// hides the Shell bar and back button, and stacks the header grid, heading, card and
        /// account list in wrapLayout. Card and list visibility bind to Schalter_Off and
        /// Schalter_On. The card grid's row heights are HeightTimespanBT, 40, HeightFQR and 30,
        /// with 4:1 columns for the expiry text and the renew button.
        /// </summary>
        [MemberNotNull("This")]
        [MemberNotNull("wrapLayout")]
        [MemberNotNull("BackButton")]
        [MemberNotNull("CloseButton")]
        [MemberNotNull("StLFQRCode")]
        [MemberNotNull("FQRCode")]
        [MemberNotNull("slErklaerung")]
        [MemberNotNull("lErklaerung")]
        [MemberNotNull("newTimespan")]
        [MemberNotNull("lCustomername")]
        [MemberNotNull("BarcodeImageView")]
        [MemberNotNull("lZahlbetrag")]
        [MemberNotNull("UserNameRV")]
        [MemberNotNull("UserNameCV")]
        [MemberNotNull("UserDT")]
        private void InitializeComponent()
        {
            var pageScope = (Microsoft.Maui.Controls.Internals.NameScope)(Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope());
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, pageScope);
            Microsoft.Maui.Controls.Internals.INameScope names = pageScope;
            names.RegisterName("This", this);
            if (StyleId == null)
                StyleId = "This";

            void Register(string name, Element element)
            {
                names.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            wrapLayout = new StackLayout();
            var headerGrid = new Grid();
            BackButton = new ImageButton();
            var logoFrame = new Frame();
            var logoImage = new Image();
            CloseButton = new ImageButton();
            var titleFrame = new Frame();
            var titleLabel = new Label();
            StLFQRCode = new VerticalStackLayout();
            FQRCode = new Frame();
            slErklaerung = new VerticalStackLayout();
            lErklaerung = new Label();
            var passFrame = new Frame();
            var passGrid = new Grid();
            var expiryLabel = new Label();
            newTimespan = new Button();
            lCustomername = new Label();
            BarcodeImageView = new BarcodeGeneratorView();
            lZahlbetrag = new Label();
            UserNameRV = new RefreshView();
            UserNameCV = new CollectionView();
            UserDT = new DataTemplate();

            Register("wrapLayout", wrapLayout);
            Register("BackButton", BackButton);
            Register("CloseButton", CloseButton);
            Register("StLFQRCode", StLFQRCode);
            Register("FQRCode", FQRCode);
            Register("slErklaerung", slErklaerung);
            Register("lErklaerung", lErklaerung);
            Register("newTimespan", newTimespan);
            Register("lCustomername", lCustomername);
            Register("BarcodeImageView", BarcodeImageView);
            Register("lZahlbetrag", lZahlbetrag);
            Register("UserNameRV", UserNameRV);
            Register("UserNameCV", UserNameCV);
            names.RegisterName("UserDT", UserDT);

            This = this;

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.MergedDictionaries.Add(new ResourceDictionary());
            resources.MergedDictionaries.Add(new VorbestellAPP.Themes.LightTheme());

            resources.Add(new Style(typeof(ImageButton))
            {
                Class = "Ausweis",
                Setters =
                {
                    new Setter { Property = ImageButton.BorderColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = ImageButton.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                }
            });

            resources.Add(new Style(typeof(Button))
            {
                Class = "Timespan",
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Colors.Black },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                }
            });

            resources.Add(new Style(typeof(MyButtonClass))
            {
                Class = "Papierkorb",
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Colors.Red },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Red },
                    new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 70d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 70d },
                }
            });

            resources.Add(new Style(typeof(Frame))
            {
                Class = "FrImgButtonStyle",
                Setters =
                {
                    new Setter { Property = Microsoft.Maui.Controls.Frame.CornerRadiusProperty, Value = 10f },
                    new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(0d) },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.85 },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 107d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 85d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.WhiteSmoke },
                    new Setter { Property = Microsoft.Maui.Controls.Frame.BorderColorProperty, Value = Colors.Transparent },
                }
            });

            resources.Add(new Style(typeof(Label))
            {
                Class = "LaImgStyle",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Colors.Black },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.9 },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = -1d },
                    new Setter { Property = Label.FontFamilyProperty, Value = "Nexa_Light" },
                }
            });

            resources.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 8d },
                }
            });

            SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            if (Resources.TryGetValue("Page", out var pageStyle) || Application.Current?.Resources.TryGetValue("Page", out pageStyle) == true)
                Style = pageStyle as Style;

            this.SetBinding(Page.BackgroundImageSourceProperty, "BackgroundImage");
            Visual = App.AppDesign;
            Shell.SetNavBarIsVisible(this, false);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetValue(BackButtonBehavior.IsEnabledProperty, false);
            backButtonBehavior.SetValue(BackButtonBehavior.IsVisibleProperty, false);
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            wrapLayout.Spacing = 0d;
            wrapLayout.Margin = new Thickness(0d);
            wrapLayout.Padding = new Thickness(0d);
            wrapLayout.IsVisible = true;

            headerGrid.BackgroundColor = Colors.Transparent;
            headerGrid.ColumnSpacing = 0d;
            headerGrid.Margin = new Thickness(0d, 15d, 0d, 0d);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45d) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            Grid.SetRow(BackButton, 0);
            Grid.SetColumn(BackButton, 0);
            BackButton.Source = ImageSource.FromFile("dotts_bl.png");
            BackButton.IsEnabled = true;
            BackButton.IsVisible = true;
            BackButton.Scale = 0.9;
            BackButton.StyleClass = new List<string> { "ImageButtonStyle", "Dotts" };
            BackButton.SetBinding(ImageButton.CommandProperty, "GoToMainCommand");
            BackButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headerGrid.Children.Add(BackButton);

            Grid.SetRow(logoFrame, 0);
            Grid.SetColumn(logoFrame, 1);
            logoFrame.BackgroundColor = Colors.White;
            logoFrame.Opacity = 0.7;
            logoFrame.CornerRadius = 20f;
            logoFrame.WidthRequest = 250d;
            logoFrame.Margin = new Thickness(0d);
            logoFrame.HorizontalOptions = LayoutOptions.Center;
            logoImage.Source = ImageSource.FromFile("lunchtime.png");
            logoImage.HorizontalOptions = LayoutOptions.Center;
            logoImage.SetBinding(VisualElement.ScaleProperty, "ImgScale");
            logoFrame.Content = logoImage;
            headerGrid.Children.Add(logoFrame);

            Grid.SetRow(CloseButton, 0);
            Grid.SetColumn(CloseButton, 2);
            CloseButton.Source = ImageSource.FromFile("close_bl.png");
            CloseButton.IsEnabled = true;
            CloseButton.SetBinding(VisualElement.IsVisibleProperty, "Schalter_Off");
            CloseButton.StyleClass = new List<string> { "ImageButtonStyle", "Close" };
            CloseButton.Scale = 0.9;
            CloseButton.SetBinding(ImageButton.CommandProperty, "GoBackCommand");
            CloseButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headerGrid.Children.Add(CloseButton);
            wrapLayout.Children.Add(headerGrid);

            titleFrame.StyleClass = new List<string> { "Ueb1" };
            titleFrame.SetBinding(VisualElement.WidthRequestProperty, "UebWR");
            titleLabel.SetBinding(Label.TextProperty, "Ueberschrift");
            titleLabel.TextColor = Colors.Black;
            titleLabel.BackgroundColor = Colors.White;
            titleLabel.SetBinding(Label.FontSizeProperty, "FZUeb1");
            titleLabel.FontFamily = "Nexa_Bold";
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.Opacity = 0.8;
            titleLabel.Margin = new Thickness(0d);
            titleFrame.Content = titleLabel;
            wrapLayout.Children.Add(titleFrame);

            StLFQRCode.SetBinding(VisualElement.IsVisibleProperty, "Schalter_Off");

            FQRCode.HasShadow = false;
            FQRCode.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 0d));
            FQRCode.Margin = new Thickness(0d, 25d, 0d, 0d);
            FQRCode.HeightRequest = 80d;
            slErklaerung.Spacing = 0d;
            slErklaerung.VerticalOptions = LayoutOptions.Center;
            lErklaerung.FontAttributes = FontAttributes.Italic;
            lErklaerung.TextColor = Colors.White;
            lErklaerung.SetBinding(Label.FontSizeProperty, "FZErklaerung");
            lErklaerung.FontFamily = "Nexa_Light";
            lErklaerung.Text = VorbestellAPPRes.mensa_erklaer1;
            lErklaerung.LineBreakMode = LineBreakMode.WordWrap;
            slErklaerung.Children.Add(lErklaerung);
            FQRCode.Content = slErklaerung;
            StLFQRCode.Children.Add(FQRCode);

            passFrame.BackgroundColor = Colors.WhiteSmoke;
            passFrame.SetBinding(VisualElement.WidthRequestProperty, "WidthAusweis");
            passFrame.HeightRequest = 600d;

            var timespanRow = new RowDefinition();
            timespanRow.SetBinding(RowDefinition.HeightProperty, "HeightTimespanBT");
            passGrid.RowDefinitions.Add(timespanRow);
            passGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
            var qrCodeRow = new RowDefinition();
            qrCodeRow.SetBinding(RowDefinition.HeightProperty, "HeightFQR");
            passGrid.RowDefinitions.Add(qrCodeRow);
            passGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
            passGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
            passGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            expiryLabel.SetBinding(Label.TextProperty, "Ablaufzeit");
            expiryLabel.SetBinding(Label.FontSizeProperty, "FZAblaufzeit");
            expiryLabel.BackgroundColor = App.RennoLioGruen;
            expiryLabel.VerticalTextAlignment = TextAlignment.Center;
            expiryLabel.Padding = new Thickness(5d, 0d, 15d, 0d);
            expiryLabel.TextColor = Colors.White;
            Grid.SetRow(expiryLabel, 0);
            Grid.SetColumn(expiryLabel, 0);
            expiryLabel.FontFamily = "Nexa_Light";
            passGrid.Children.Add(expiryLabel);

            newTimespan.SetBinding(Button.FontFamilyProperty, "TSFontfamily");
            newTimespan.SetBinding(Button.FontSizeProperty, "FZTimespanBT");
            newTimespan.Text = "\uE94C";
            newTimespan.StyleClass = new List<string> { "Timespan" };
            newTimespan.Padding = new Thickness(0d);
            newTimespan.Clicked += GetNewTimespan;
            Grid.SetRow(newTimespan, 0);
            Grid.SetColumn(newTimespan, 1);
            passGrid.Children.Add(newTimespan);

            lCustomername.Padding = new Thickness(5d, 0d, 15d, 0d);
            lCustomername.Margin = new Thickness(0d, 0d, 0d, 0d);
            lCustomername.SetBinding(Label.TextProperty, "CustomerName");
            lCustomername.SetBinding(Label.FontSizeProperty, "FZCustomername");
            lCustomername.BackgroundColor = Colors.White;
            lCustomername.TextColor = Colors.Black;
            lCustomername.VerticalTextAlignment = TextAlignment.Center;
            lCustomername.FontFamily = "Nexa_Light";
            Grid.SetRow(lCustomername, 1);
            Grid.SetColumn(lCustomername, 0);
            Grid.SetColumnSpan(lCustomername, 2);
            passGrid.Children.Add(lCustomername);

            BarcodeImageView.HeightRequest = 300d;
            BarcodeImageView.WidthRequest = 300d;
            BarcodeImageView.SetValue(BarcodeGeneratorView.FormatProperty, BarcodeFormat.QrCode);
            Grid.SetRow(BarcodeImageView, 2);
            Grid.SetColumn(BarcodeImageView, 0);
            Grid.SetColumnSpan(BarcodeImageView, 2);
            passGrid.Children.Add(BarcodeImageView);

            lZahlbetrag.Padding = new Thickness(5d, 0d, 15d, 0d);
            lZahlbetrag.Margin = new Thickness(25d, 5d, 0d, 0d);
            lZahlbetrag.SetBinding(Label.TextProperty, "Verfuegbetrag");
            lZahlbetrag.SetBinding(Label.TextColorProperty, "TextcolorZB");
            lZahlbetrag.SetBinding(Label.FontSizeProperty, "FZCustomername");
            lZahlbetrag.FontFamily = "Nexa_Light";
            Grid.SetRow(lZahlbetrag, 3);
            Grid.SetColumn(lZahlbetrag, 0);
            Grid.SetColumnSpan(lZahlbetrag, 2);
            passGrid.Children.Add(lZahlbetrag);

            passFrame.Content = passGrid;
            StLFQRCode.Children.Add(passFrame);
            wrapLayout.Children.Add(StLFQRCode);

            UserNameRV.SetBinding(RefreshView.CommandProperty, "LoadItemsCommand", BindingMode.OneWay);
            UserNameRV.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy");
            UserNameRV.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0d, 5d));
            UserNameRV.RefreshColor = Colors.Teal;
            UserNameRV.Margin = new Thickness(0d);
            UserNameRV.SetBinding(VisualElement.IsVisibleProperty, "Schalter_On");

            UserNameCV.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            UserNameCV.VerticalOptions = LayoutOptions.Start;
            UserNameCV.HorizontalOptions = LayoutOptions.Start;

            // The item template: the tile's buttons (CreateUserItemButtons) and below them its
            // 4-week strip, the UserItem's Calendar days seven to a row (CreateWeekViewDayTemplate).
            var weekViewDayTemplate = CreateWeekViewDayTemplate();
            UserDT.LoadTemplate = () =>
            {
                var tile = CreateUserItemButtons();
                var weekView = new CollectionView { ItemsLayout = new GridItemsLayout(7, ItemsLayoutOrientation.Vertical), ItemTemplate = weekViewDayTemplate };
                weekView.SetBinding(ItemsView.ItemsSourceProperty, "Calendar.Days");
                weekView.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleCalendarButton));
                weekView.SetBinding(View.MarginProperty, nameof(UserItem.CalViewPadding));
                tile.Children.Add(weekView);
                return tile;
            };

            UserNameCV.ItemTemplate = UserDT;
            UserNameRV.Content = UserNameCV;
            wrapLayout.Children.Add(UserNameRV);

            Content = wrapLayout;
        }
    }
}
