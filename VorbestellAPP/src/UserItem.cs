/*
 * Holds the display state of one card holder's entry and turns taps on it into page actions. The
 * constructor sets fixed font sizes, widths, colors, counters and visibility flags, and wires each
 * command to a private handler. Most handlers find the current MensaOrderPage in the Shell and
 * pass their parameter to one of its load methods, with target strings and ArtUrl values fixed per
 * command. The photo and account-edit commands instead push a popup through MopupService.
 * InitCalendar builds a display-only XCalendar from the DayStates JSON on its first call and
 * refreshes it from DayStates and XBestellCommandPar on later calls. Most handlers catch failures
 * and send them to ErrorLogger instead of throwing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;
using VorbestellAPP.Helpers;
using VorbestellAPP.Resources;
using Mopups.Services;
using VorbestellAPP.Views;
using XCalendar.Core.Models;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Platform;
using XCalendar.Core.Enums;
using System.ComponentModel;

namespace VorbestellAPP
{
    /// <summary>
    /// UserItem implements no change notification, so later changes to its properties are not
    /// pushed to bound views by this class.
    /// </summary>
    public class UserItem
    {
        /// <summary>
        /// Everything runs in one try block: if a step throws, the error is logged and every later
        /// assignment is skipped, so those properties keep null, false or default values.
        /// </summary>
        public UserItem()
        {
            try
            {
                // Every command but DayBestellPageCommand (tapped on the calendar) only acts while
                // the shell's current page is a MensaOrderPage; from any other page a tap does nothing.
                GetKartenNrCommand = new Command<GetKartenNrCommandPar>(async (x) => await ExecuteGetKartenNrCommand(x));
                // LoadOrderPageCommand, KontoPageCommand, NewsPageCommand and EbonPageCommand all
                // reach LoadOrderPage through one handler and differ only in the arguments fixed
                // here: an empty, "target=KONTO" or "target=Mitteilung" parameter with ArtUrl.APP,
                // or ArtUrl.EBON with the heading flag true and the meine_belege resource as
                // title.
                LoadOrderPageCommand = new Command<Ess_order>(async (x) => await ExecuteLoadOrderPageCommand(x, "", (int)App.ArtUrl.APP, false, ""));
                // BestellPageCommand and CreateCalendarPageCommand share the handler and the
                // "target=ORDER" parameter; they differ only in ArtUrl APP versus CALENDAR, and
                // the handler may still lower CALENDAR to APP.
                BestellPageCommand = new Command<BestellCommandData>(async (x) => await ExecuteLoadBestellPageCommand(x, "target=ORDER", (int)App.ArtUrl.APP, false, ""));
                MenuPlanPageCommand = new Command<Order_Link>(async (x) => await ExecuteLoadMenuPlanPageCommand(x));
                DayBestellPageCommand = new Command<String>(async (x) => await ExecuteLoadDayBestellPageCommand(x, false, ""));
                CreateCalendarPageCommand = new Command<BestellCommandData>(async (x) => await ExecuteLoadBestellPageCommand(x, "target=ORDER", (int)App.ArtUrl.CALENDAR, false, ""));
                KontoPageCommand = new Command<Ess_order>(async (x) => await ExecuteLoadOrderPageCommand(x, "target=KONTO", (int)App.ArtUrl.APP, false, ""));
                WKTapCommand = new Command<string>(async (x) => await ExcecuteWKtapCommand(x));
                EbonPageCommand = new Command<Ess_order>(async (x) => await ExecuteLoadOrderPageCommand(x, "", (int)App.ArtUrl.EBON, true, VorbestellAPPRes.meine_belege));
                // PickPhotoCommand and KontoWorkPageCommand open popups and do not test which page
                // is current.
                PickPhotoCommand = new Command<SendAvatarCommandPars>(async (x) => await ExecutePickPhotoCommand(x));
                NewsPageCommand = new Command<Ess_order>(async (x) => await ExecuteLoadOrderPageCommand(x, "target=Mitteilung", (int)App.ArtUrl.APP, false, ""));
                KontoWorkPageCommand = new Command<Ess_order>(async (x) => await ExcecuteKontoWorkPageCommand(x));

                // With four values a MAUI thickness reads left, top, right, bottom, so only top
                // and bottom get 3.
                UserFrameThickness = "0.0,3.0,0.0,3.0";


                // Font sizes and widths here are kept as strings; FZUserLB alone is computed, from
                // a base of 16 by PageUtils.CountNameFontSize.
                FZGetKartenNrBT = "42";
                FZDeleteBT = "32";
                Fontfamily = App.IconFontFamily;
                WidthRequestDeleteButton = "50";
                WidthRequestAusweisButton = "50";


                // Tablet
                WidthRequestDefaultButton = DeviceHelper.DeviceIsTablet() ? "60" : "50";
                ImgButtonMargin = DeviceHelper.DeviceIsTablet() ? new Thickness(5, 30, 5, 5) : new Thickness(5, 30, 5, 5);
                // Top padding of the calendar view is 5 on Android and 15 on every other platform.
                CalViewPadding = DeviceHelper.BSIsAndroid() ? new Thickness(0, 5, 0, 0) : new Thickness(0, 15, 0, 0);

                FZUserLB = PageUtils.CountNameFontSize(16).ToString();

                FZUserLB2 = "16";


                AppVersion = VersionTracking.CurrentVersion;
                Cntopennotification = "";
                Cntopenorder = "";
                Cntopenorder_today = "";
                Cntreceipts_today = "";
                // Every counter text and counter flag starts empty or false, so no counter badge
                // shows until these values are set again.
                IsVisibleCntopenorder = false;
                IsVisibleCntopenorder_today = false;
                IsVisibleCntreceipts_today = false;
                IsVisibleCntopennotification = false;
                IsVisibleCnt_receipt_total = false;
                IsVisibleCnt_receipt_unread = false;
                IsVisibleCnt_notification_unread = false;
                IsVisibleImageWK = false;


                IsVisibleEBonButton = true;
                IsVisibleNachrichtenButton = true;


                BG_Color_Cntopennotification = "Transparent";
                Border_Color_Cntopennotification = "Transparent";
                BG_Color_UserZeile3 = "Transparent";
                Border_Color_UserZeile3 = "Transparent";
                BG_Color_Warenkorb = "Transparent";
                Border_Color_Warenkorb = "Transparent";
                Horizontal_Opt = (DeviceHelper.DeviceIsTablet()) ? LayoutOptions.Fill : LayoutOptions.Fill;
                CounterWK = "0";
                Color_CounterWK = "Transparent";
                ShowCounter = false;
                WR_FoodButton = "20";
                WR_EbonButton = "20";
                WR_KontoButton = "20";
                WR_OrderNotPayed = "20";
                WR_UnreadNews = "20";
                WR_TotalNews = "20";


                //experimental 
                AvatarSource = "avatar.png";
                ConsumerImageSource = "speiseplan.png";
                ProfilImageHash = "";

                //calender 
                IsVisibleCalendarButton = true;
                IsVisibleFoodButton = false;
                IsVisibleConsumerButton = false;
                // Default is a one-entry JSON document whose only day is marked noOffer, neither
                // booked nor invalid; InitCalendar passes this text to the calendar.
                DayStates = "{\"days\" : [{\"date\": \"31.12.2099\",\"isBooked\" : false,\"isInvalid\" : false,\"noOffer\" : true}]}";

                //Interval für den update Service 
                var tTime = DateTime.Now;
                // Example: at 12:00 local time in a UTC+1 zone, one hour back gives 11:00,
                // conversion gives 10:00 UTC, and LastUpdate ends in "10:00:00".
                tTime = tTime.AddHours(-1);
                tTime = tTime.ToUniversalTime();
                LastUpdate = tTime.ToString("yyyy-MM-dd HH:mm:ss");



                ProjectIsInMaintenance = false;
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "UserItem", "Konstruktor");
            }

        }
        #region EinstiegsProperty
        /// <summary>
        /// Get-only; each command is assigned only in the constructor.
        /// </summary>
        public Command GetKartenNrCommand { get; }
        public Command DeleteUserCommand { get; }
        public Command LoadOrderPageCommand { get; }
        public Command BestellPageCommand { get; }
        public Command MenuPlanPageCommand { get; }
        public Command DayBestellPageCommand { get; }
        public Command CreateCalendarPageCommand { get; }
        public Command EbonPageCommand { get; }
        public Command KontoPageCommand { get; }
        public Command WKTapCommand { get; }
        public Command PickPhotoCommand { get; }
        public Command NewsPageCommand { get; }
        public Command KontoWorkPageCommand { get; }

        public string Id { get; set; }
        public string Key { get; set; }

        public string UserZeile1 { get; set; }
        public string UserZeile2 { get; set; }
        public string UserZeile3 { get; set; }
        public string TextColorZeile3 { get; set; }


        public string Pnr { get; set; }
        public string Customername { get; set; }
        public string Locationshort { get; set; }
        public string Locationname { get; set; }
        public string Klassenname { get; set; }
        public _Amount DKontostand { get; set; }
        public _Amount Credit { get; set; }
        public string Description { get; set; }
        public string Fontfamily { get; set; }
        public string UserFrameThickness { get; set; }



        public string FZDeleteBT { get; set; }
        public string FZGetKartenNrBT { get; set; }
        public string FZUserLB { get; set; }
        public string WidthRequestDeleteButton { get; set; }
        public bool IsVisibleAusweisButton { get; set; }
        public string WidthRequestAusweisButton { get; set; }
        public string WidthRequestDefaultButton { get; set; }

        public GetKartenNrCommandPar XGetKartenNrCommandPar { get; set; }
        public SendAvatarCommandPars XSendAvatarCommandPar { get; set; }
        public DelUserCommandPar XDelUserCommandPar { get; set; }

        public Ess_order XLoadOrderCommanPar { get; set; }
        /// <summary>
        /// XBestellCommandPar is the only one of these holders used in this class: InitCalendar
        /// converts it into Calendar.ZBestellCommandPar on every call.
        /// </summary>
        public BestellCommandData XBestellCommandPar { get; set; }
        public Order_Link XMenuPlanCommandPar { get; set; }
        public Ess_order XNewsPageCommanPar { get; set; }
        public Ess_order XKontoWorkCommanPar { get; set; }


        #endregion

        #region NotificationProperty
        public string AppVersion { get; set; }
        public string Cntopennotification { get; set; }
        public string Cntopenorder { get; set; }
        public string Cntopenorder_today { get; set; }
        public string Cntreceipts_today { get; set; }
        public string Cnt_receipt_unread { get; set; }
        public string Cnt_receipt_total { get; set; }
        public string Cnt_notification_unread { get; set; }
        public string FZUserLB2 { get; set; }

        public bool IsVisibleCntopenorder { get; set; }

        public bool IsVisibleCntopenorder_today { get; set; }

        public bool IsVisibleCntreceipts_today { get; set; }
        public bool IsVisibleCntopennotification { get; set; }
        public bool IsVisibleCnt_receipt_unread { get; set; }
        public bool IsVisibleCnt_receipt_total { get; set; }
        public bool IsVisibleCnt_notification_unread { get; set; }


        public bool ProjectIsInMaintenance { get; set; }

        public string CounterWK { get; set; }
        public bool ShowCounter { get; set; }
        public string WR_FoodButton { get; set; }
        public string WR_EbonButton { get; set; }
        public string WR_KontoButton { get; set; }
        public string WR_OrderNotPayed { get; set; }
        public string WR_UnreadNews { get; set; }
        public string WR_TotalNews { get; set; }
        public string BG_Color_Cntopennotification { get; set; }
        public string Border_Color_Cntopennotification { get; set; }
        public string BG_Color_UserZeile3 { get; set; }
        public string Border_Color_UserZeile3 { get; set; }
        public string BG_Color_Warenkorb { get; set; }
        public string Border_Color_Warenkorb { get; set; }
        public string Color_CounterWK { get; set; }
        public bool IsVisibleImageWK { get; set; }

        public bool IsVisibleEBonButton { get; set; }
        public bool IsVisibleNachrichtenButton { get; set; }

        #endregion

        #region ExperimentalProperty
        public ImageSource AvatarSource { get; set; }
        public ImageSource ConsumerImageSource { get; set; }

        public string ProfilImageHash { get; set; }
        #endregion

        #region Calender
        /// <summary>
        /// JSON text of per-day flags; InitCalendar hands it to the calendar on each call, so a
        /// changed value takes effect only at the next InitCalendar.
        /// </summary>
        public string DayStates { get; set; }
        public string DayStatesJson { get; set; }
        public LayoutOptions Horizontal_Opt { get; set; }

        public bool IsVisibleCalendarButton { get; set; }
        public bool IsVisibleFoodButton { get; set; }

        /// <summary>
        /// Formatted yyyy-MM-dd HH:mm:ss in UTC; the constructor sets it one hour before
        /// construction time.
        /// </summary>
        public string LastUpdate { get; set; }

        public bool IsVisibleConsumerButton { get; set; }

        public Thickness ImgButtonMargin { get; set; }
        public Thickness CalViewPadding { get; set; }

        #endregion

        void OnTapped()
        {

        }


        async Task ExecuteGetKartenNrCommand(GetKartenNrCommandPar x)
        {
            try
            {
                if (Application.Current.MainPage != null)
                {
                    // BaseType must equal Shell exactly, so only a direct subclass of Shell
                    // qualifies, and the current page must be exactly MensaOrderPage, not a
                    // subclass; otherwise the call is skipped silently.
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).GetKartenNrButton(x);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteGetKartenNrCommand", "UserItem");
            }
        }


        /// <summary>
        /// Passes the order and the four arguments unchanged to LoadOrderPage; the command fields
        /// in the constructor decide which values arrive.
        /// </summary>
        async Task ExecuteLoadOrderPageCommand(Ess_order x, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                if (Application.Current.MainPage != null)
                {
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).LoadOrderPage(x, Param, ArtURL, UebsEinAus, tUeberschrift);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteLoadOrderPageCommand", "UserItem");
            }
        }

        /// <summary>
        /// Same guard as the other handlers, but passes a UserItem to LoadCalendarPage.
        /// </summary>
        async Task ExecuteLoadCalendarPageCommand(UserItem x, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                if (Application.Current.MainPage != null)
                {
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).LoadCalendarPage(x, Param, ArtURL, UebsEinAus, tUeberschrift);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteLoadCalendarPageCommand", "UserItem");
            }
        }



        /// <summary>
        /// Opens ordering for a card holder. When the basket counter is not "0", the basket notice
        /// is shown and the page load started without waiting for the load.
        /// </summary>
        async Task ExecuteLoadBestellPageCommand(BestellCommandData x, string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                // A null command parameter ends the method before any page check.
                if (Application.Current.MainPage != null && x != null)
                {
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        // projekt functions
                        if (!CheckFunctions.ProjectHasCalendarFunctionality(x.data_ess_order.version))
                        {
                            // Without calendar functionality for the project's version, a calendar
                            // request falls back to the plain app page.
                            ArtURL = (int)App.ArtUrl.APP;
                        }
                        else if (!CheckFunctions.MinOneDisplayInWeekview(x.data_ess_order.daystates))
                        {
                            // Also falls back when no day of the daystates would show in the week
                            // view. For BestellPageCommand ArtURL is already APP, so both checks
                            // change only CreateCalendarPageCommand's request.
                            ArtURL = (int)App.ArtUrl.APP;
                        }

                        // Exact string compare: "0" loads the page directly and awaits it, and any
                        // other value takes the notice path; a null WKCounter throws here, is
                        // logged, and no page loads.
                        if (x.WKCounter.Equals("0"))
                        {
                            await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).LoadOrderPage(x.data_ess_order, Param, ArtURL, UebsEinAus, tUeberschrift);
                        }
                        else
                        {
                            // The notice is opened first: it shows only while this page is current,
                            // and the calendar page (ArtURL 2) replaces it at once.
                            Task notice = ExcecuteWKtapCommand(x.WKCounter);
                            ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).LoadOrderPage(x.data_ess_order, Param, ArtURL, UebsEinAus, tUeberschrift);
                            // Awaiting the notice task means the method finishes once the alert is
                            // closed, not when the page load finishes.
                            await notice;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteLoadBestellPageCommand", "UserItem");
            }
        }


        /// <summary>
        /// Uses the MensaOrderPage nearest the top of the navigation stack, since LastOrDefault
        /// returns the most recently pushed one; with none on the stack nothing happens. The day
        /// string goes unchanged to LoadOrderDayPage.
        /// </summary>
        async Task ExecuteLoadDayBestellPageCommand(string x, bool UebsEinAus, string tUeberschrift)
        {
            try
            {
                if (Application.Current.MainPage != null && x != null)
                {
                    // The day is tapped on CreateCalendarPage, opened from the MensaOrderPage below it.
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).Navigation.NavigationStack.OfType<MensaOrderPage>().LastOrDefault() is MensaOrderPage page)
                    {
                        await page.LoadOrderDayPage(x, UebsEinAus, tUeberschrift);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteLoadDayBestellPageCommand", "UserItem");
            }
        }

        /// <summary>
        /// Ignores a null link; otherwise passes it to LoadOrderCustomerPage of the current
        /// MensaOrderPage.
        /// </summary>
        async Task ExecuteLoadMenuPlanPageCommand(Order_Link x)
        {
            try
            {
                if (Application.Current.MainPage != null && x != null)
                {
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        await ((MensaOrderPage)((Shell)Application.Current.MainPage).CurrentPage).LoadOrderCustomerPage(x);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExecuteLoadMenuPlanPageCommand", "UserItem");
            }
        }

        /// <summary>
        /// Shows one OK alert titled Info whose text is the info1_bestell resource, the counter x,
        /// two spaces and info2_bestell; for example, x "3" gives "&lt;info1&gt; 3  &lt;info2&gt;".
        /// Reached from WKTapCommand and from ExecuteLoadBestellPageCommand.
        /// </summary>
        async Task ExcecuteWKtapCommand(string x)
        {
            try
            {
                if (Application.Current.MainPage != null)
                {
                    if (Application.Current.MainPage.GetType().BaseType == typeof(Shell) && ((Shell)Application.Current.MainPage).CurrentPage.GetType() == typeof(MensaOrderPage))
                    {
                        if (Application.Current.MainPage != null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Info", $"{VorbestellAPPRes.info1_bestell} {x}  {VorbestellAPPRes.info2_bestell}", "OK");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExcecuteWKtapCommand", "UserItem");
            }
        }




        /// <summary>
        /// Pushes an AvatarVerwaltenPage built from the parameter as a Mopups popup over whatever
        /// page is showing; there is no try block, so errors are not passed to ErrorLogger here.
        /// </summary>
        async Task ExecutePickPhotoCommand(SendAvatarCommandPars x)
        {
            AvatarVerwaltenPage tPage = new AvatarVerwaltenPage(x);
            await MopupService.Instance.PushAsync(tPage);
        }

        /// <summary>
        /// Pushes a KontoBearbeitenPage popup for the order without a current-page check; failures
        /// go to ErrorLogger.
        /// </summary>
        async Task ExcecuteKontoWorkPageCommand(Ess_order x)
        {
            try
            {
                KontoBearbeitenPage tPage = new KontoBearbeitenPage(x);
                await MopupService.Instance.PushAsync(tPage);
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "ExcecuteKontoWorkPageCommand", "UserItem");
            }
        }

        #region Calendar
         /// <summary>
         /// Null until InitCalendar runs with IsVisibleCalendarButton true; after that the same
         /// instance is reused.
         /// </summary>
         public Calendar<CalendarDay> Calendar { get; set; }
        public CalendarDay OutsideCalendarDay { get; set; }

        /// <summary>
        /// Both are set only when InitCalendar first creates the calendar, so they stay null before
        /// that.
        /// </summary>
        public ICommand NavigateCalendarCommand { get; set; }
        public ICommand ChangeDateSelectionCommand { get; set; }


        /// <summary>
        /// Does nothing while IsVisibleCalendarButton is false. The first call creates the outside
        /// day and the calendar; each later call keeps the calendar and only refreshes DayStates
        /// and ZBestellCommandPar before updating the days again.
        /// </summary>
        public void InitCalendar()
        {
            try
            {
                if (IsVisibleCalendarButton)
                {
                    if (OutsideCalendarDay == null)
                    {
                        OutsideCalendarDay = new CalendarDay();
                    }

                    if (Calendar == null)
                    {
                        // Display-only setup: no selection action or type, a fixed grid of four
                        // rows because AutoRows is off, and a day height of 10 on iOS and 15
                        // elsewhere.
                        Calendar = new Calendar<CalendarDay>
                        {
                            DayStates = DayStates,

                            CalType = (int)XCalTypes.DISPLAY,
                            SelectionAction = (XCalendar.Core.Enums.SelectionAction)SelectionActions.NONE,
                            SelectionType = (XCalendar.Core.Enums.SelectionType)SelectionTypes.NONE,

                            Rows = 4,
                            AutoRows = false, ///z.B. Mitarbeiter 4Wochen Ansicht
                            PageStartMode = (XCalendar.Core.Enums.PageStartMode)PageStartModes.NORMAL, //BackwardsMode and ForewardsMode muss im Code gesetzt werden 
                            AutoRowsIsConsistent = false,

                            DayHeightRequest = DeviceHelper.BSIsIOS() ? 10 : 15,
                            ZBestellCommandPar = VorbestellAPP.Helpers.DiverseHelpers.ConvertTo(XBestellCommandPar)
                        };


                       
                        // Commands definieren 
                        NavigateCalendarCommand = new Command<int>(NavigateCalendar);
                        ChangeDateSelectionCommand = new Command<DateTime>(ChangeDateSelection);

                        // Calender Event + Out of Range Day initialisieren
                        // Outside == false : NavigatedDate.Year == day.Date.Year && NavigatedDate.Month == day.Date.Month;
                        Calendar.DaysUpdated += Calendar_DaysUpdated;
                        // The DaysUpdated handler is attached before these updates; the outside
                        // day is updated first, then the day grid for NavigatedDate.
                        Calendar.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate);
                        Calendar.UpdateDays(Calendar.NavigatedDate);
                    }
                    else
                    {
                        // z.B. Undo
                        Calendar.DayStates = DayStates;
          
                        Calendar.DaysUpdated += Calendar_DaysUpdated;   ///priv.
                        Calendar.ZBestellCommandPar = VorbestellAPP.Helpers.DiverseHelpers.ConvertTo(XBestellCommandPar);   ///priv.
                        Calendar.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate);   //Titelzeile z.B. "Februar 2023" und nächste/vorherige Monate Button  ///from Event
                        Calendar.UpdateDays(Calendar.NavigatedDate);  ///from event 
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.ShowErrorLog(true, e.Message, "InitCalendar", "UserItem");
            }
            
        }

        /// <summary>
        /// Does nothing while no calendar exists, for example before InitCalendar or while the
        /// calendar button is hidden.
        /// </summary>
        public void NavigateCalendar(int Amount)
        {
            Calendar?.NavigateCalendar(Amount);
        }

        /// <summary>
        /// Passes the date to the calendar; does nothing when there is no calendar.
        /// </summary>
        public void ChangeDateSelection(DateTime DateTime)
        {
            Calendar?.ChangeDateSelection(DateTime);
        }

        private void Calendar_DaysUpdated(object sender, EventArgs e)
        {
            // Brings the outside day back in step with NavigatedDate after each days update.
            Calendar?.UpdateDay(OutsideCalendarDay, Calendar.NavigatedDate); ///wegen private und als Vorsichtsmassnahme
        }
        #endregion
    }
}
