/*
 * Shows an account's order calendar: the constructor finds the account whose order matches
 * App.EssOrderFromActTeilnehmer, fills the view model, parses the stored day states, builds the
 * calendar and only then binds the page to it. Day states arrive through App.DayStates or the
 * Shell query property. Each OnAppearing fetches fresh states and rebuilds the calendar through
 * the same DayStates setter. OnSizeAllocated tracks orientation and sets margins, heading size and
 * image scale once per orientation change. Day cells come from CreateDayTemplate, which binds each
 * DaylyDayView to its day item and to the view model's ChangeDateSelectionCommand, and hands it
 * the account's order-page command.
 */
using System.Text;


using VorbestellAPP.Resources;
using VorbestellAPP.Themes;
using System.Windows.Input;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Models;
using VorbestellAPP.Helpers;
using static VorbestellAPP.Helpers.DiverseHelpers;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(DayStates), "DayStates")]
public partial class CreateCalendarPage : ContentPage
{
    /// <summary>
    /// Starts as landscape, but because orientation_changed starts true the first OnSizeAllocated
    /// runs the sizing block whatever this holds; after that it holds the last handled orientation.
    /// </summary>
    private int last_orientation = (int)App.DeviceOrientations.Landscape;
    private bool orientation_changed = true;
    /// <summary>
    /// Reference height that OnSizeAllocated divides by to get scalef.
    /// </summary>
    private double RefHeight = 2796;
    private double scalef = 1;
    /// <summary>
    /// Horizontal and vertical extent stored by the last OnSizeAllocated; both are also passed to
    /// DictionaryHelper.MakeOrderPageFormParams.
    /// </summary>
    public double _width;
    public double _height;
    private int orientation;

    /// <summary>
    /// Created by the field initialiser, so it exists before the constructor body runs; it becomes
    /// BindingContext only after the constructor has filled it.
    /// </summary>
    public ViewModels.CreateCalendarViewModel viewmodel = new ViewModels.CreateCalendarViewModel();
    public Label AnmeldebuttonBezMensa;

    // The named elements of the page (x:Name), set by InitializeComponent.
    private CreateCalendarPage This;
    private StackLayout SLMOP;
    private ImageButton BackButton;
    private ImageButton CloseButton;
    private Image xAvatar;
    private StackLayout wrapLayout;
    private VerticalStackLayout xStackL;
    private ScrollView xCalScrollview;
    private VorbestellAPP.DaylyCalendarView MainCalendarView1;

    // The account whose calendar is shown; its DayBestellPageCommand opens a day's order page.
    private UserItem account;

    /// <summary>
    /// Handed to the view model as GoBackCommand, which the close button binds; the setter raises
    /// PropertyChanged on the page itself.
    /// </summary>
    public ICommand goBackCommand
    {
        get => _goBackCommand;
        private set
        {
            // Skips the change notification when the same command instance is assigned again.
            if (Equals(_goBackCommand, value)) return;
            _goBackCommand = value;
            OnPropertyChanged(nameof(goBackCommand));
        }
    }
    ICommand _goBackCommand;


    public CreateCalendarPage()
	{
        try
        {
            // LoadOrderPage (ArtURL 2) leaves the account's profile in App.EssOrderFromActTeilnehmer.
            account = DependencyService.Get<IDataStore<UserItem>>()?.GetItemsSync().Find(u => u.XBestellCommandPar?.data_ess_order?.Guid == App.EssOrderFromActTeilnehmer?.Guid);

            // Must run before anything touches the named fields; InitCreateCalendarPage below uses
            // wrapLayout.
            InitializeComponent();

			goBackCommand = new Command(viewmodel.NavigateBack);

			viewmodel.Initialize();
            // Day states must be set before InitCalendar, which builds the calendar from them.
            if (App.DayStates != null) viewmodel.DayStates = ParceBackProfileData(App.DayStates);
            // When App.DayStates is null, the calendar is built from whatever DayStates the view
            // model already holds.
            viewmodel.InitCalendar();
            // The account's order data: the calendar builds each day's order page (Xurl) from it.
            if (account != null) viewmodel.Calendar.ZBestellCommandPar = ConvertTo(account.XBestellCommandPar);

			// The close button binds GoBackCommand, so tapping it runs viewmodel.NavigateBack; the
			// dots button binds GoToMainCommand instead.
			viewmodel.GoBackCommand = goBackCommand;
			viewmodel.Ueberschrift = VorbestellAPPRes.bestell_uebersicht;
            viewmodel.BackgroundImage = App.BackGImage;
            viewmodel.Avatarsource = App.CalendarAvatarSource;
            // Bound to the avatar image's WidthRequest as a string value: 70 on tablets and 50
            // elsewhere.
            viewmodel.WidthRequestDefaultButton = DeviceHelper.DeviceIsTablet() ? "70" : "50";

            // Set after every view model property above, so the bindings built by
            // InitializeComponent resolve against the finished view model at once.
            BindingContext = viewmodel;

            // Runs after InitializeComponent because it reads the page resources and colours
            // wrapLayout.
            InitCreateCalendarPage();
        }
        catch (Exception ex)
        {
            // Any failure above is logged, and the remaining steps are skipped, so the page keeps
            // whatever state it reached.
            ErrorLogger.ShowErrorLog(true, ex.Message, "CreateCalendarPage", "Konstruktor");
        }
    }

    /// <summary>
    /// The day states LoadCalendarPage passes as query ("CreateCalendarPage?DayStates=..."). Shell
    /// sets it after the constructor has built the calendar, so the calendar is rebuilt with them.
    /// </summary>
    public string DayStates
    {
        // Reads and writes the app-wide App.DayStates, so the last value outlives this page
        // instance.
        get => App.DayStates;
        set
        {
            if (value == null) return; // Shell clears a query value that a later navigation leaves out
            App.DayStates = value;
            // Every non-null assignment parses the string and rebuilds the calendar, even when the
            // same string is set again.
            viewmodel.DayStates = ParceBackProfileData(value);
            viewmodel.InitCalendar();
        }
    }

    /// <summary>
    /// On the first call, the last merged dictionary is the LightTheme that InitializeComponent
    /// adds after an empty dictionary, so that one is replaced by the theme App.currentTheme names.
    /// </summary>
    private void ChangeTheme()
    {
        try
        {
            // Removes the last merged dictionary, which is assumed to be the previous theme,
            // before adding the current one, so repeated calls do not stack themes.
            if (Resources.MergedDictionaries.Count > 0) Resources.MergedDictionaries.Remove(Resources.MergedDictionaries.Last());

            switch (App.currentTheme)
            {
                case AppTheme.Light: Resources.MergedDictionaries.Add(new LightTheme()); break;
                case AppTheme.Dark: Resources.MergedDictionaries.Add(new DarkTheme()); break;
                // An unspecified system theme falls back to the light theme.
                case AppTheme.Unspecified: Resources.MergedDictionaries.Add(new LightTheme()); break;
            };
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "ChangeTheme", "CreateCalendarPage");
        }
    }

    private void InitCreateCalendarPage()
    {
        try
        {
            // Runs before the colour lookups below so they read the theme just merged.
            ChangeTheme();

            // Width and Height are usually not laid out yet during construction; OnSizeAllocated
            // overwrites these with the real values.
            _width = Width;
            _height = Height;

            Title = App.DefaultTitel;
            
            // Falls back to App.DefaultPageBackgroundColor when the key is missing;
            // OnSizeAllocated later sets wrapLayout to transparent on every size event.
            wrapLayout.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor", App.DefaultPageBackgroundColor);
            // Unlike wrapLayout, the page gets null as fallback when the key is missing.
            BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor", null);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "InitCreateCalendarPage", "CreateCalendarPage");
        }
    }

    public void GotoMasterPage()
    {
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Awaited inside the try, so a failed fetch or parse is logged here instead of
            // escaping this async void handler.
            await RefreshDayStates();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnAppearing", "CreateCalendarPage");
        }
    }

    /// <summary>
    /// The stored day states are those of the last calendar request; a day ordered or cancelled
    /// in the portal since then shows only after they are fetched again (/App/CustomerOrderCounter). The fresh states go
    /// to the account (its tile strip) and rebuild this calendar; an error answer leaves both as
    /// they are.
    /// </summary>
    private async Task RefreshDayStates()
    {
        // Without an account or its order data there is nothing to request, and the calendar keeps
        // its current states.
        if (account?.XBestellCommandPar?.data_ess_order == null) return;
        var calendarData = new HoleCalendarData();
        await calendarData.GetCalenderData(account.XBestellCommandPar.data_ess_order);
        string daystates = App.DayStates;
        // Both arguments go by ref, so the call may replace the day-state string and the account
        // field; cells built later in CreateDayTemplate read whichever account is then stored.
        calendarData.WorkCalenderData(ref daystates, ref account);
        // A null or empty result leaves the calendar alone. Otherwise the states are parsed and
        // compared, and only a difference goes through the DayStates setter, which stores the
        // string in App.DayStates, parses it again and rebuilds.
        if (!string.IsNullOrEmpty(daystates) && ParceBackProfileData(daystates) != viewmodel.DayStates) DayStates = daystates;
    }

    protected override void OnDisappearing()
    {
        try
        {
            // Clears the shell flag so the page can be opened again after it leaves the screen.
            AppShell.CreateCalendarPage_IsOpen = false;
            base.OnDisappearing();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnDisappearing", "CreateCalendarPage");
        }
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        try
        {
            base.OnSizeAllocated(width, height);
            // 1 means landscape, 0 means portrait; a square size counts as portrait.
            orientation = (width > height) ? (int)App.DeviceOrientations.Landscape : (int)App.DeviceOrientations.Portrait;
            // Once a change is pending it stays set until handled below, so a later size event
            // with the same orientation cannot clear it. It starts as true so the first layout
            // always runs the sizing block.
            if (!orientation_changed) orientation_changed = (orientation != last_orientation);

            // On iOS the allocated size is scaled by App.ScreenScale. Elsewhere the app's stored
            // screen width and height are swapped in landscape so that _width is always the
            // horizontal extent.
            var wtmp = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * width) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenHeight : App.ScreenWidth);
            // For example, with App.ScreenScale 3 on iOS, a 430 by 932 allocation gives 1290 by
            // 2796.
            var htmp = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * height) : ((orientation == (int)App.DeviceOrientations.Landscape) ? App.ScreenWidth : App.ScreenHeight);

            _width = wtmp;
            _height = htmp;
            // Scale factor against a 2796 reference height; for example a height of 1398 gives
            // scalef 0.5.
            scalef = (_height / RefHeight);

            // Set on every size event, overriding the themed colour that InitCreateCalendarPage
            // gave wrapLayout.
            SLMOP.BackgroundColor = Colors.Transparent;
            wrapLayout.BackgroundColor = Colors.Transparent;

            if (orientation_changed)
            {
                // Recording the handled orientation and clearing the flag keeps repeated size
                // events in one orientation from redoing this block.
                last_orientation = orientation;
                orientation_changed = false;
                // Below a height of 900 the image scale keeps its current value. In the heading
                // size that follows, a height of 900 gives 16, 2796 gives 18 and 4000 or more
                // gives 20.
                if(_height >= 900)viewmodel.ImgScale = "9";

                // UeberschriftFS
                viewmodel.UeberschriftFS = (htmp < 1000) ? "16" : (htmp < 4000) ? "18" : "20";

                // Both orientations apply the same margin rules: only tablets with display density
                // above 1 get the centred margin, and every other device gets 5 on each side.
                if (orientation == (int)App.DeviceOrientations.Landscape)
                {
                    if (DeviceHelper.DeviceIsTablet())
                    {
                        if (DeviceDisplay.MainDisplayInfo.Density > 1)
                        {
                            // On dense tablets the side margin centres content to a width of about
                            // 1500, capped at 50. A width of 1560 gives 30, any width of 1600 or
                            // more gives 50, and a width of 1500 or less gives 5.
                            var margin = Math.Min((_width - 1500) > 0 ? (_width - 1500) / 2 : 5, 50);
                            SLMOP.Margin = new Thickness(margin, 5, margin, 5);
                        }
                        else
                        {
                            SLMOP.Margin = new Thickness(5, 5, 5, 5);
                        }
                    }
                    else
                    {
                        SLMOP.Margin = new Thickness(5, 5, 5, 5);
                    }
                }
                else
                {
                    if (DeviceHelper.DeviceIsTablet())
                    {
                        if (DeviceDisplay.MainDisplayInfo.Density > 1)
                        {
                            // Same formula as in landscape, here applied to the portrait _width.
                            var margin = Math.Min((_width - 1500) > 0 ? (_width - 1500) / 2 : 5, 50);
                            SLMOP.Margin = new Thickness(margin, 5, margin, 5);
                        }
                        else
                        {
                            SLMOP.Margin = new Thickness(5, 5, 5, 5);
                        }
                    }
                    else
                    {
                        SLMOP.Margin = new Thickness(5, 5, 5, 5);
                    }
                }

                // Form parameters are written to preferences only when none exist yet, so later
                // orientation changes here do not overwrite them.
                if (!DictionaryHelper.CheckIfParamExist("MakeOrderPageFormParams"))
                {
                    // Built from the orientation and size of the first size event that reaches
                    // this check with no stored entry.
                    var sb1 = DictionaryHelper.MakeOrderPageFormParams(orientation, _width, _height);
                    DictionaryHelper.WriteToPreference("MakeOrderPageFormParams", sb1.ToString());
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnSizeAllocated", "CreateCalendarPage");
        }
    }

    private void DeleteFromDictionary(Ess_order deserializedGuidData)
    {
        try
        {
            // A null order is ignored; otherwise its preference entry is removed by Guid.
            if (deserializedGuidData != null)
            {
                DictionaryHelper.DeleteFromPreference(deserializedGuidData.Guid);
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "DeleteFromDictionary", "CreateCalendarPage");
        }
    }

    /// <summary>
    /// Turns the server's calendar items into a JSON string with one object per day under "days".
    /// It derives isBooked, isInvalid and noOffer from the item and copies the other flags.
    /// </summary>
    private string MakeCalendarData(Ess_ResponserCalendarData _data)
    {
        // An empty item list yields an empty string rather than a JSON object with an empty "days"
        // array.
        if (_data.items.Length == 0)
            return ""; // no items, error check

        var anzItems = _data.items.Length;

        bool _booked, _invalid, _noOffer;
        string date;
        DateTime dt;
        int cnt = 1;
        var sJSONDates = new StringBuilder();
        sJSONDates.Append("{\"days\" : [");
        foreach (var item in _data.items)
        {
            date = item.date;
            dt = DateTime.Parse(date);
            // The date is re-emitted in the current culture's short date format, so the consumer
            // of this JSON must parse it with the same culture. DateTime.Parse throws on an
            // unparsable date, and nothing in this method catches it.
            date = dt.ToShortDateString();
            // For example, order_qty 2 with isorderable false gives isBooked true, isInvalid false
            // and noOffer false; order_qty 0 with isorderable false gives false, true and true.
            _booked = item.order_qty > 0;
            // A booked day is never marked invalid; only an unbooked day that is not orderable is
            // invalid.
            _invalid = (_booked) ? false : !item.isorderable;
            // noOffer is derived from the booking alone, not from hasmenuoffer; that flag goes out
            // separately as isOfferable.
            _noOffer = !_booked;
            
            sJSONDates.Append("{\"date\":\"" + date + "\",");
            // bool.ToString() gives "True"/"False"; lowercasing turns them into JSON literals.
            sJSONDates.Append("\"isBooked\":" + _booked.ToString().ToLower() + ",");
            sJSONDates.Append("\"isInvalid\":" + _invalid.ToString().ToLower() + ",");
            sJSONDates.Append("\"noOffer\":" + _noOffer.ToString().ToLower() + ",");
            sJSONDates.Append("\"isHoliday\":" + item.isholiday.ToString().ToLower() + ",");
            sJSONDates.Append("\"isVacation\":" + item.isvacation.ToString().ToLower() + ",");
            sJSONDates.Append("\"isClosed\":" + item.isclosed.ToString().ToLower() + ",");
            sJSONDates.Append("\"isCancelable\":" + item.iscancelable.ToString().ToLower() + ",");
            // noCatering is the negation of hascatering, while the other item flags are written
            // unchanged.
            sJSONDates.Append("\"noCatering\":" + (!item.hascatering).ToString().ToLower() + ",");
            sJSONDates.Append("\"isOrderable\":" + item.isorderable.ToString().ToLower() + ",");
            // cnt is 1-based, so every item but the last gets a trailing comma; with 3 items,
            // items 1 and 2 end in "}," and item 3 ends in "}", which keeps the array valid JSON.
            if (cnt < anzItems)
            {
                sJSONDates.Append("\"isOfferable\":" + item.hasmenuoffer.ToString().ToLower() + "},");
            }
            else
            {
                sJSONDates.Append("\"isOfferable\":" + item.hasmenuoffer.ToString().ToLower() + "}");
            }
            cnt++;
        }
        sJSONDates.Append("]}");
        return sJSONDates.ToString();
    }

   

    /// <summary>
    /// Computes the order-page form parameters on a task and writes them to preferences,
    /// overwriting any stored entry, whereas OnSizeAllocated writes them only when none exist.
    /// </summary>
    private async void MakeCalendarPage(bool orientation_changed)
    {

        // Captured here, on the calling thread, so the continuation below is queued back onto that
        // context.
        var uiSched = TaskScheduler.FromCurrentSynchronizationContext();
        // The ContinueWith lambda runs on the UI scheduler captured above.
        var token = Task.Factory.CancellationToken;

        await Task.Factory.StartNew(() =>
        {

            // Reads orientation, _width and _height from the task, so it uses whatever
            // OnSizeAllocated last stored.
            var sb = DictionaryHelper.MakeOrderPageFormParams(orientation, _width, _height);
            DictionaryHelper.WriteToPreference("MakeOrderPageFormParams", sb.ToString());
            return;
        })
        .ContinueWith((t) =>
        {
            // This inner task is queued but not awaited, so the awaited continuation completes as
            // soon as it has been scheduled.
            Task.Factory.StartNew(() =>
            {
                return;
            }, token, TaskCreationOptions.RunContinuationsAsynchronously, uiSched);
        }, uiSched);
    }

    /// <summary>
    /// Builds the page tree from its XAML; the named fields such as BackButton and
    /// MainCalendarView1 are set in here, so code-behind must not touch them before this call has
    /// run.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"This")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"SLMOP")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"BackButton")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"CloseButton")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"xAvatar")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"wrapLayout")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"xStackL")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"xCalScrollview")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(@"MainCalendarView1")]
    private void InitializeComponent()
    {
        global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __section0 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        global::Microsoft.Maui.Controls.IVisual __section1 = App.AppDesign;
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section2 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.BackButtonBehavior __section3 = new global::Microsoft.Maui.Controls.BackButtonBehavior();
        global::Microsoft.Maui.Controls.ResourceDictionary __section4 = new global::Microsoft.Maui.Controls.ResourceDictionary();
        global::VorbestellAPP.Themes.LightTheme __section5 = new global::VorbestellAPP.Themes.LightTheme();
        global::Microsoft.Maui.Graphics.Color __section6 = App.RennoLioGruen;
        global::Microsoft.Maui.Controls.Setter __section7 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Graphics.Color __section8 = App.RennoLioGruen;
        global::Microsoft.Maui.Controls.Setter __section9 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section10 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section11 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section12 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section13 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.ImageButton));
        global::Microsoft.Maui.Controls.Setter __section14 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Graphics.Color __section15 = App.RennoLioGruen;
        global::Microsoft.Maui.Controls.Setter __section16 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section17 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section18 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section19 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section20 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section21 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Button));
        global::Microsoft.Maui.Controls.Setter __section22 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section23 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section24 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section25 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section26 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section27 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section28 = new global::Microsoft.Maui.Controls.Style(typeof (global::VorbestellAPP.MyButtonClass));
        global::Microsoft.Maui.Controls.Setter __section29 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section30 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section31 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section32 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section33 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section34 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section35 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Frame));
        global::Microsoft.Maui.Controls.Setter __section36 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section37 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section38 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section39 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Setter __section40 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section41 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Label));
        global::Microsoft.Maui.Controls.Setter __section42 = new global::Microsoft.Maui.Controls.Setter();
        global::Microsoft.Maui.Controls.Style __section43 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Label));
        global::Microsoft.Maui.Controls.ResourceDictionary __section44 = new global::Microsoft.Maui.Controls.ResourceDictionary();
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section45 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section46 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        global::Microsoft.Maui.Controls.RowDefinition __section47 = new global::Microsoft.Maui.Controls.RowDefinition();
        global::Microsoft.Maui.Controls.RowDefinition __section48 = new global::Microsoft.Maui.Controls.RowDefinition();
        global::Microsoft.Maui.Controls.ColumnDefinition __section49 = new global::Microsoft.Maui.Controls.ColumnDefinition();
        global::Microsoft.Maui.Controls.ColumnDefinition __section50 = new global::Microsoft.Maui.Controls.ColumnDefinition();
        global::Microsoft.Maui.Controls.ColumnDefinition __section51 = new global::Microsoft.Maui.Controls.ColumnDefinition();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section52 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section53 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.ImageButton __section54 = new global::Microsoft.Maui.Controls.ImageButton();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section55 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Image __section56 = new global::Microsoft.Maui.Controls.Image();
        global::Microsoft.Maui.Controls.Frame __section57 = new global::Microsoft.Maui.Controls.Frame();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section58 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section59 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.ImageButton __section60 = new global::Microsoft.Maui.Controls.ImageButton();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section61 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section62 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Image __section63 = new global::Microsoft.Maui.Controls.Image();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section64 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section65 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section66 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Label __section67 = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Frame __section68 = new global::Microsoft.Maui.Controls.Frame();
        global::Microsoft.Maui.Controls.Grid __section69 = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.Image __section70 = new global::Microsoft.Maui.Controls.Image();
        string __section71 = VorbestellAPP.Resources.VorbestellAPPRes.Bestellschluss;
        global::Microsoft.Maui.Controls.Label __section72 = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Image __section73 = new global::Microsoft.Maui.Controls.Image();
        string __section74 = VorbestellAPP.Resources.VorbestellAPPRes.Stornoschluss;
        global::Microsoft.Maui.Controls.Label __section75 = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.HorizontalStackLayout __section76 = new global::Microsoft.Maui.Controls.HorizontalStackLayout();
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section77 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section78 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section79 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section80 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section81 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section82 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section83 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section84 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.BindingExtension __section85 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
        global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __section86 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section87 = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
        global::Microsoft.Maui.Controls.DataTemplate __section90 = CreateDayTemplate();
        global::VorbestellAPP.DaylyCalendarView __section91 = new global::VorbestellAPP.DaylyCalendarView();
        global::Microsoft.Maui.Controls.Frame __section92 = new global::Microsoft.Maui.Controls.Frame();
        global::Microsoft.Maui.Controls.HorizontalStackLayout __section93 = new global::Microsoft.Maui.Controls.HorizontalStackLayout();
        global::Microsoft.Maui.Controls.ScrollView __section94 = new global::Microsoft.Maui.Controls.ScrollView();
        global::Microsoft.Maui.Controls.VerticalStackLayout __section95 = new global::Microsoft.Maui.Controls.VerticalStackLayout();
        global::Microsoft.Maui.Controls.Frame __section96 = new global::Microsoft.Maui.Controls.Frame();
        global::Microsoft.Maui.Controls.StackLayout __section97 = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.StackLayout __section98 = new global::Microsoft.Maui.Controls.StackLayout();
        global::VorbestellAPP.Views.CreateCalendarPage __section99;
        global::Microsoft.Maui.Controls.Internals.INameScope __section100 = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(__section99 = this);
        if (__section100 == null)
        {
            __section100 = new global::Microsoft.Maui.Controls.Internals.NameScope();

        }
        global::Microsoft.Maui.Controls.Internals.NameScope __section101 = (global::Microsoft.Maui.Controls.Internals.NameScope)__section100;
        global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(__section99, __section101);
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"This", __section99);
        if (__section99.StyleId == null)
            __section99.StyleId = @"This";
        __section98.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"SLMOP", __section98);
        if (__section98.StyleId == null)
            __section98.StyleId = @"SLMOP";
        __section69.transientNamescope = __section101;
        __section54.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"BackButton", __section54);
        if (__section54.StyleId == null)
            __section54.StyleId = @"BackButton";
        __section57.transientNamescope = __section101;
        __section56.transientNamescope = __section101;
        __section60.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"CloseButton", __section60);
        if (__section60.StyleId == null)
            __section60.StyleId = @"CloseButton";
        __section63.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"xAvatar", __section63);
        if (__section63.StyleId == null)
            __section63.StyleId = @"xAvatar";
        __section68.transientNamescope = __section101;
        __section67.transientNamescope = __section101;
        __section97.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"wrapLayout", __section97);
        if (__section97.StyleId == null)
            __section97.StyleId = @"wrapLayout";
        __section96.transientNamescope = __section101;
        __section95.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"xStackL", __section95);
        if (__section95.StyleId == null)
            __section95.StyleId = @"xStackL";
        __section76.transientNamescope = __section101;
        __section70.transientNamescope = __section101;
        __section72.transientNamescope = __section101;
        __section73.transientNamescope = __section101;
        __section75.transientNamescope = __section101;
        __section94.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"xCalScrollview", __section94);
        if (__section94.StyleId == null)
            __section94.StyleId = @"xCalScrollview";
        __section93.transientNamescope = __section101;
        __section92.transientNamescope = __section101;
        __section91.transientNamescope = __section101;
        ((global::Microsoft.Maui.Controls.Internals.INameScope)__section101).RegisterName(@"MainCalendarView1", __section91);
        if (__section91.StyleId == null)
            __section91.StyleId = @"MainCalendarView1";
        this.This = __section99;
        this.SLMOP = __section98;
        this.BackButton = __section54;
        this.CloseButton = __section60;
        this.xAvatar = __section63;
        this.wrapLayout = __section97;
        this.xStackL = __section95;
        this.xCalScrollview = __section94;
        this.MainCalendarView1 = __section91;
        __section99.Resources = __section44;
        __section44.MergedDictionaries.Add(__section4);
        __section44.MergedDictionaries.Add((global::Microsoft.Maui.Controls.ResourceDictionary)__section5);
        __section13.Class = "Ausweis";
        __section7.Property = global::Microsoft.Maui.Controls.ImageButton.BorderColorProperty;
        __section7.Value = (object)__section6;
        __section13.Setters.Add(__section7);
        __section9.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
        __section9.Value = (object)__section8;
        __section13.Setters.Add(__section9);
        __section10.Property = global::Microsoft.Maui.Controls.ImageButton.BorderWidthProperty;
        __section10.Value = (object)"0.5";
        __section10.Value = (object)0.5;
        __section13.Setters.Add(__section10);
        __section11.Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty;
        __section11.Value = (object)"Start";
        __section11.Value = (object)global::Microsoft.Maui.Controls.LayoutOptions.Start;
        __section13.Setters.Add(__section11);
        __section12.Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty;
        __section12.Value = (object)"FillAndExpand";
        __section12.Value = (object)global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
        __section13.Setters.Add(__section12);
        __section44.Add(__section13);
        __section21.Class = "Timespan";
        __section14.Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty;
        __section14.Value = (object)"Black";
        __section14.Value = (object)global::Microsoft.Maui.Graphics.Colors.Black;
        __section21.Setters.Add(__section14);
        __section16.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
        __section16.Value = (object)__section15;
        __section21.Setters.Add(__section16);
        __section17.Property = global::Microsoft.Maui.Controls.Button.TextColorProperty;
        __section17.Value = (object)"White";
        __section17.Value = (object)global::Microsoft.Maui.Graphics.Colors.White;
        __section21.Setters.Add(__section17);
        __section18.Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty;
        __section18.Value = (object)"0.5";
        __section18.Value = (object)0.5;
        __section21.Setters.Add(__section18);
        __section19.Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty;
        __section19.Value = (object)"End";
        __section19.Value = (object)global::Microsoft.Maui.Controls.LayoutOptions.End;
        __section21.Setters.Add(__section19);
        __section20.Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty;
        __section20.Value = (object)"FillAndExpand";
        __section20.Value = (object)global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
        __section21.Setters.Add(__section20);
        __section44.Add(__section21);
        __section28.Class = "Papierkorb";
        __section22.Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty;
        __section22.Value = (object)"Red";
        __section22.Value = (object)global::Microsoft.Maui.Graphics.Colors.Red;
        __section28.Setters.Add(__section22);
        __section23.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
        __section23.Value = (object)"Red";
        __section23.Value = (object)global::Microsoft.Maui.Graphics.Colors.Red;
        __section28.Setters.Add(__section23);
        __section24.Property = global::Microsoft.Maui.Controls.Button.TextColorProperty;
        __section24.Value = (object)"White";
        __section24.Value = (object)global::Microsoft.Maui.Graphics.Colors.White;
        __section28.Setters.Add(__section24);
        __section25.Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty;
        __section25.Value = (object)"0.5";
        __section25.Value = (object)0.5;
        __section28.Setters.Add(__section25);
        __section26.Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty;
        __section26.Value = (object)"70";
        __section26.Value = (object)70d;
        __section28.Setters.Add(__section26);
        __section27.Property = global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty;
        __section27.Value = (object)"70";
        __section27.Value = (object)70d;
        __section28.Setters.Add(__section27);
        __section44.Add(__section28);
        __section35.Class = "FrImgButtonStyle";
        __section29.Property = global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty;
        __section29.Value = (object)"10";
        __section29.Value = (object)10f;
        __section35.Setters.Add(__section29);
        __section30.Property = global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty;
        __section30.Value = (object)"0";
        __section30.Value = new global::Microsoft.Maui.Thickness(0);
        __section35.Setters.Add(__section30);
        __section31.Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty;
        __section31.Value = (object)"85";
        __section31.Value = (object)85d;
        __section35.Setters.Add(__section31);
        __section32.Property = global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty;
        __section32.Value = (object)"65";
        __section32.Value = (object)65d;
        __section35.Setters.Add(__section32);
        __section33.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
        __section33.Value = (object)"WhiteSmoke";
        __section33.Value = (object)global::Microsoft.Maui.Graphics.Colors.WhiteSmoke;
        __section35.Setters.Add(__section33);
        __section34.Property = global::Microsoft.Maui.Controls.Frame.BorderColorProperty;
        __section34.Value = (object)"Transparent";
        __section34.Value = (object)global::Microsoft.Maui.Graphics.Colors.Transparent;
        __section35.Setters.Add(__section34);
        __section44.Add(__section35);
        __section43.Class = "LaImgStyle";
        __section36.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
        __section36.Value = (object)"Black";
        __section36.Value = (object)global::Microsoft.Maui.Graphics.Colors.Black;
        __section43.Setters.Add(__section36);
        __section37.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
        __section37.Value = (object)"12";
        __section37.Value = (object)12d;
        __section43.Setters.Add(__section37);
        __section38.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
        __section38.Value = (object)"Transparent";
        __section38.Value = (object)global::Microsoft.Maui.Graphics.Colors.Transparent;
        __section43.Setters.Add(__section38);
        __section39.Property = global::Microsoft.Maui.Controls.VisualElement.OpacityProperty;
        __section39.Value = (object)"0.90";
        __section39.Value = (object)0.90;
        __section43.Setters.Add(__section39);
        __section40.Property = global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty;
        __section40.Value = (object)"-1";
        __section40.Value = (object)-1d;
        __section43.Setters.Add(__section40);
        __section44.Add(__section43);
        __section42.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
        __section42.Value = (object)"8";
        __section42.Value = (object)8d;
        __section41.Setters.Add(__section42);
        __section44.Add(__section41);
        __section99.SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        __section0.Key = "Page";
        global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __section122 = __section0;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section123 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section124 = __section123;
        global::System.Type __section125 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section126;
        object[] __section127 = new object[__section126 = 0 + 1];
        object[] __section128 = __section127;
        __section127[0] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section129 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section127, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101}, false);
        object __section130 = __section129;
        __section124.Add(__section125, __section129);
        __section123.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section130);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section131 = __section123;
        global::System.Type __section132 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section133 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section133.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section133.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section133.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section133.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section133.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section133.Add("models", "clr-namespace:VorbestellAPP");
        __section133.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section133.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section133.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section133.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section131.Add(__section132, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section133, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section123.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(15, 14)));
        object __section134 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section122).ProvideValue((global::System.IServiceProvider)__section123);
        __section99.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, __section134 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section134.GetType()) ? __section134 : __section134);
        __section99.SetValue(global::Microsoft.Maui.Controls.VisualElement.VisualProperty, __section1);
        __section2.Path = "BackgroundImage";
        __section2.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.BackgroundImage, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, string value) => bindingSource.BackgroundImage = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "BackgroundImage")});
        global::Microsoft.Maui.Controls.BindingBase __section135 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section2).ProvideValue((global::System.IServiceProvider)null);
        __section99.SetBinding(global::Microsoft.Maui.Controls.Page.BackgroundImageSourceProperty, __section135);
        __section99.SetValue(global::Microsoft.Maui.Controls.VisualElement.FlowDirectionProperty, new global::Microsoft.Maui.Controls.FlowDirectionConverter().ConvertFromInvariantString("MatchParent"));
        __section99.SetValue(global::Microsoft.Maui.Controls.Shell.NavBarIsVisibleProperty, false);
        __section3.SetValue(global::Microsoft.Maui.Controls.BackButtonBehavior.IsEnabledProperty, false);
        __section3.SetValue(global::Microsoft.Maui.Controls.BackButtonBehavior.IsVisibleProperty, false);
        __section99.SetValue(global::Microsoft.Maui.Controls.Shell.BackButtonBehaviorProperty, __section3);
        __section99.Resources = __section44;
        __section98.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5));
        __section98.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
        __section45.Phone = (object)"FillAndExpand";
        __section45.Tablet = (object)"Center";
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section136 = __section45;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section137 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section138 = __section137;
        global::System.Type __section139 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section140;
        object[] __section141 = new object[__section140 = 0 + 2];
        object[] __section142 = __section141;
        __section141[0] = __section98;
        __section141[1] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section143 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section141, global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101}, false);
        object __section144 = __section143;
        __section138.Add(__section139, __section143);
        __section137.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section144);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section145 = __section137;
        global::System.Type __section146 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section147 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section147.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section147.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section147.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section147.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section147.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section147.Add("models", "clr-namespace:VorbestellAPP");
        __section147.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section147.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section147.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section147.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section145.Add(__section146, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section147, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section137.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(83, 13)));
        object __section148 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section136).ProvideValue((global::System.IServiceProvider)__section137);
        __section98.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, __section148 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section148.GetType()) ? (object)(global::Microsoft.Maui.Controls.LayoutOptions)__section148 : __section148);
        __section46.Phone = (object)"StartAndExpand";
        __section46.Tablet = (object)"Start";
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section149 = __section46;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section150 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section151 = __section150;
        global::System.Type __section152 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section153;
        object[] __section154 = new object[__section153 = 0 + 2];
        object[] __section155 = __section154;
        __section154[0] = __section98;
        __section154[1] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section156 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section154, global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101}, false);
        object __section157 = __section156;
        __section151.Add(__section152, __section156);
        __section150.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section157);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section158 = __section150;
        global::System.Type __section159 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section160 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section160.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section160.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section160.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section160.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section160.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section160.Add("models", "clr-namespace:VorbestellAPP");
        __section160.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section160.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section160.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section160.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section158.Add(__section159, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section160, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section150.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(84, 13)));
        object __section161 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section149).ProvideValue((global::System.IServiceProvider)__section150);
        __section98.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, __section161 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section161.GetType()) ? (object)(global::Microsoft.Maui.Controls.LayoutOptions)__section161 : __section161);
        __section98.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 0d);
        __section69.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section69.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 0d);
        __section69.SetValue(global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, 10d);
        __section69.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 15, 0, 0));
        __section47.SetValue(global::Microsoft.Maui.Controls.RowDefinition.HeightProperty, new global::Microsoft.Maui.GridLength(45));
        ((global::Microsoft.Maui.Controls.DefinitionCollection<global::Microsoft.Maui.Controls.RowDefinition>)(object)__section69.GetValue(global::Microsoft.Maui.Controls.Grid.RowDefinitionsProperty)).Add(__section47);
        __section48.SetValue(global::Microsoft.Maui.Controls.RowDefinition.HeightProperty, new global::Microsoft.Maui.GridLength(45));
        ((global::Microsoft.Maui.Controls.DefinitionCollection<global::Microsoft.Maui.Controls.RowDefinition>)(object)__section69.GetValue(global::Microsoft.Maui.Controls.Grid.RowDefinitionsProperty)).Add(__section48);
        __section49.SetValue(global::Microsoft.Maui.Controls.ColumnDefinition.WidthProperty, new global::Microsoft.Maui.GridLength(1, global::Microsoft.Maui.GridUnitType.Star));
        ((global::Microsoft.Maui.Controls.DefinitionCollection<global::Microsoft.Maui.Controls.ColumnDefinition>)(object)__section69.GetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty)).Add(__section49);
        __section50.SetValue(global::Microsoft.Maui.Controls.ColumnDefinition.WidthProperty, new global::Microsoft.Maui.GridLength(4, global::Microsoft.Maui.GridUnitType.Star));
        ((global::Microsoft.Maui.Controls.DefinitionCollection<global::Microsoft.Maui.Controls.ColumnDefinition>)(object)__section69.GetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty)).Add(__section50);
        __section51.SetValue(global::Microsoft.Maui.Controls.ColumnDefinition.WidthProperty, new global::Microsoft.Maui.GridLength(1, global::Microsoft.Maui.GridUnitType.Star));
        ((global::Microsoft.Maui.Controls.DefinitionCollection<global::Microsoft.Maui.Controls.ColumnDefinition>)(object)__section69.GetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty)).Add(__section51);
        __section54.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        __section54.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        __section54.SetValue(global::Microsoft.Maui.Controls.ImageButton.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("dotts_bl.png"));
        __section54.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsEnabledProperty, true);
        __section54.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("true"));
        global::Microsoft.Maui.Controls.ImageButton __section162 = __section54;
        global::System.Collections.Generic.List<global::System.String> __section163 = new global::System.Collections.Generic.List<global::System.String>(2);
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section163).Add("ImageButtonStyle");
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section163).Add("Dotts");
        ((global::Microsoft.Maui.Controls.NavigableElement)__section162).StyleClass = (global::System.Collections.Generic.IList<global::System.String>)__section163;
        __section54.SetValue(global::Microsoft.Maui.Controls.VisualElement.ScaleProperty, 0.9);
        __section52.Path = "GoToMainCommand";
        __section52.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.Windows.Input.ICommand>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.GoToMainCommand, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.Windows.Input.ICommand value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "GoToMainCommand")});
        global::Microsoft.Maui.Controls.BindingBase __section164 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section52).ProvideValue((global::System.IServiceProvider)null);
        __section54.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandProperty, __section164);
        __section53.Path = ".";
        __section53.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::VorbestellAPP.ViewModels.CreateCalendarViewModel>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource, true), null, null);
        global::Microsoft.Maui.Controls.BindingBase __section165 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section53).ProvideValue((global::System.IServiceProvider)null);
        __section54.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandParameterProperty, __section165);
        __section69.Children.Add(__section54);
        __section57.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        __section57.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        __section57.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.White);
        __section57.SetValue(global::Microsoft.Maui.Controls.VisualElement.OpacityProperty, 0.7);
        __section57.SetValue(global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty, 20f);
        __section57.SetValue(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 250d);
        __section57.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        __section57.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        __section56.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("lunchtime.png"));
        __section56.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        __section55.Path = "ImgScale";
        __section55.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.ImgScale, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, string value) => bindingSource.ImgScale = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "ImgScale")});
        global::Microsoft.Maui.Controls.BindingBase __section166 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section55).ProvideValue((global::System.IServiceProvider)null);
        __section56.SetBinding(global::Microsoft.Maui.Controls.VisualElement.ScaleProperty, __section166);
        __section57.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, __section56);
        __section69.Children.Add(__section57);
        __section60.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        __section60.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
        __section60.SetValue(global::Microsoft.Maui.Controls.ImageButton.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("close_bl.png"));
        __section60.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsEnabledProperty, true);
        __section60.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"));
        global::Microsoft.Maui.Controls.ImageButton __section167 = __section60;
        global::System.Collections.Generic.List<global::System.String> __section168 = new global::System.Collections.Generic.List<global::System.String>(2);
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section168).Add("ImageButtonStyle");
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section168).Add("Close");
        ((global::Microsoft.Maui.Controls.NavigableElement)__section167).StyleClass = (global::System.Collections.Generic.IList<global::System.String>)__section168;
        __section60.SetValue(global::Microsoft.Maui.Controls.VisualElement.ScaleProperty, 0.9);
        __section58.Path = "GoBackCommand";
        __section58.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.Windows.Input.ICommand>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.GoBackCommand, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.Windows.Input.ICommand value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "GoBackCommand")});
        global::Microsoft.Maui.Controls.BindingBase __section169 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section58).ProvideValue((global::System.IServiceProvider)null);
        __section60.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandProperty, __section169);
        __section59.Path = ".";
        __section59.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::VorbestellAPP.ViewModels.CreateCalendarViewModel>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource, true), null, null);
        global::Microsoft.Maui.Controls.BindingBase __section170 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section59).ProvideValue((global::System.IServiceProvider)null);
        __section60.SetBinding(global::Microsoft.Maui.Controls.ImageButton.CommandParameterProperty, __section170);
        __section69.Children.Add(__section60);
        __section63.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        __section63.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        __section61.Path = "Avatarsource";
        __section61.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::Microsoft.Maui.Controls.ImageSource>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.Avatarsource, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::Microsoft.Maui.Controls.ImageSource value) => bindingSource.Avatarsource = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Avatarsource")});
        global::Microsoft.Maui.Controls.BindingBase __section171 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section61).ProvideValue((global::System.IServiceProvider)null);
        __section63.SetBinding(global::Microsoft.Maui.Controls.Image.SourceProperty, __section171);
        global::Microsoft.Maui.Controls.Image __section172 = __section63;
        global::System.Collections.Generic.List<global::System.String> __section173 = new global::System.Collections.Generic.List<global::System.String>(1);
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section173).Add("AvatarButtonStyle");
        ((global::Microsoft.Maui.Controls.NavigableElement)__section172).StyleClass = (global::System.Collections.Generic.IList<global::System.String>)__section173;
        __section63.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsEnabledProperty, true);
        __section63.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"));
        __section63.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section62.Path = "WidthRequestDefaultButton";
        __section62.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.WidthRequestDefaultButton, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, string value) => bindingSource.WidthRequestDefaultButton = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "WidthRequestDefaultButton")});
        global::Microsoft.Maui.Controls.BindingBase __section174 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section62).ProvideValue((global::System.IServiceProvider)null);
        __section63.SetBinding(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, __section174);
        __section69.Children.Add(__section63);
        __section68.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        __section68.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        global::Microsoft.Maui.Controls.Frame __section175 = __section68;
        global::System.Collections.Generic.List<global::System.String> __section176 = new global::System.Collections.Generic.List<global::System.String>(1);
        ((global::System.Collections.Generic.ICollection<global::System.String>)__section176).Add("Ueb1");
        ((global::Microsoft.Maui.Controls.NavigableElement)__section175).StyleClass = (global::System.Collections.Generic.IList<global::System.String>)__section176;
        __section64.Path = "UebWR";
        __section64.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, double>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.UebWR, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, double value) => bindingSource.UebWR = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "UebWR")});
        global::Microsoft.Maui.Controls.BindingBase __section177 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section64).ProvideValue((global::System.IServiceProvider)null);
        __section68.SetBinding(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, __section177);
        __section65.Path = "Ueberschrift";
        __section65.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.Ueberschrift, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, string value) => bindingSource.Ueberschrift = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Ueberschrift")});
        global::Microsoft.Maui.Controls.BindingBase __section178 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section65).ProvideValue((global::System.IServiceProvider)null);
        __section67.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __section178);
        __section67.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Black);
        __section67.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.White);
        __section66.Path = "UeberschriftFS";
        __section66.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.UeberschriftFS, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, string value) => bindingSource.UeberschriftFS = value, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "UeberschriftFS")});
        global::Microsoft.Maui.Controls.BindingBase __section179 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section66).ProvideValue((global::System.IServiceProvider)null);
        __section67.SetBinding(global::Microsoft.Maui.Controls.Label.FontSizeProperty, __section179);
        __section67.SetValue(global::Microsoft.Maui.Controls.Label.FontFamilyProperty, "Nexa_Bold");
        __section67.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        __section67.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
        __section67.SetValue(global::Microsoft.Maui.Controls.VisualElement.OpacityProperty, 0.8);
        __section67.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        __section68.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, __section67);
        __section69.Children.Add(__section68);
        __section98.Children.Add(__section69);
        __section97.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 0d);
        __section97.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
        __section97.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0));
        __section97.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        __section97.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        __section96.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section96.SetValue(global::Microsoft.Maui.Controls.Frame.BorderColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section96.SetValue(global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty, 15f);
        __section96.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 10));
        __section96.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
        __section96.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        __section96.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(8, 2));
        __section96.SetValue(global::Microsoft.Maui.Controls.Frame.HasShadowProperty, false);
        __section95.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 0d);
        __section95.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0, 3, 0, 3));
        __section95.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section95.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        __section76.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(20, 5, 5, 5));
        __section76.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 30d);
        __section70.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("bestellschluss.png"));
        __section70.SetValue(global::Microsoft.Maui.Controls.VisualElement.ScaleProperty, 0.5);
        __section76.Children.Add(__section70);
        __section72.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, __section71);
        __section72.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 12d);
        __section72.SetValue(global::Microsoft.Maui.Controls.Label.FontFamilyProperty, "Nexa_Bold");
        __section72.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Black);
        __section76.Children.Add(__section72);
        __section73.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("stornoschluss.png"));
        __section73.SetValue(global::Microsoft.Maui.Controls.VisualElement.ScaleProperty, 0.5);
        __section76.Children.Add(__section73);
        __section75.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, __section74);
        __section75.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 12d);
        __section75.SetValue(global::Microsoft.Maui.Controls.Label.FontFamilyProperty, "Nexa_Bold");
        __section75.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Black);
        __section76.Children.Add(__section75);
        __section95.Children.Add(__section76);
        __section94.SetValue(global::Microsoft.Maui.Controls.ScrollView.OrientationProperty, global::Microsoft.Maui.ScrollOrientation.Both);
        __section94.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section94.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.IsClippedToBoundsProperty, false);
        __section94.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(5));
        __section94.SetValue(global::Microsoft.Maui.Controls.ScrollView.VerticalScrollBarVisibilityProperty, global::Microsoft.Maui.ScrollBarVisibility.Always);
        __section93.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section93.SetValue(global::Microsoft.Maui.Controls.Layout.IsClippedToBoundsProperty, false);
        __section93.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(5, 5, 5, 5));
        __section92.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section92.SetValue(global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty, 10f);
        __section92.SetValue(global::Microsoft.Maui.Controls.Frame.BorderColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        __section77.Phone = (object)"350";
        __section77.Tablet = (object)"660";
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section180 = __section77;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section181 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section182 = __section181;
        global::System.Type __section183 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section184;
        object[] __section185 = new object[__section184 = 0 + 8];
        object[] __section186 = __section185;
        __section185[0] = __section92;
        __section185[1] = __section93;
        __section185[2] = __section94;
        __section185[3] = __section95;
        __section185[4] = __section96;
        __section185[5] = __section97;
        __section185[6] = __section98;
        __section185[7] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section187 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section185, global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101}, false);
        object __section188 = __section187;
        __section182.Add(__section183, __section187);
        __section181.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section188);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section189 = __section181;
        global::System.Type __section190 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section191 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section191.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section191.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section191.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section191.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section191.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section191.Add("models", "clr-namespace:VorbestellAPP");
        __section191.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section191.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section191.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section191.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section189.Add(__section190, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section191, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section181.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(175, 75)));
        object __section192 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section180).ProvideValue((global::System.IServiceProvider)__section181);
        __section92.SetValue(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, __section192 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section192.GetType()) ? (double)__section192 : __section192);
        __section92.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
        __section92.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(5, 0));
        __section92.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        __section92.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.IsClippedToBoundsProperty, false);
        __section78.Phone = (object)"1100";
        __section78.Tablet = (object)"1400";
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section193 = __section78;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section194 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section195 = __section194;
        global::System.Type __section196 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section197;
        object[] __section198 = new object[__section197 = 0 + 8];
        object[] __section199 = __section198;
        __section198[0] = __section92;
        __section198[1] = __section93;
        __section198[2] = __section94;
        __section198[3] = __section95;
        __section198[4] = __section96;
        __section198[5] = __section97;
        __section198[6] = __section98;
        __section198[7] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section200 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section198, global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101}, false);
        object __section201 = __section200;
        __section195.Add(__section196, __section200);
        __section194.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section201);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section202 = __section194;
        global::System.Type __section203 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section204 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section204.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section204.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section204.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section204.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section204.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section204.Add("models", "clr-namespace:VorbestellAPP");
        __section204.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section204.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section204.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section204.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section202.Add(__section203, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section204, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section194.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(178, 29)));
        object __section205 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section193).ProvideValue((global::System.IServiceProvider)__section194);
        __section92.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, __section205 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section205.GetType()) ? (double)__section205 : __section205);
        __section79.Path = "NavigateCalendarCommand";
        __section79.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.Windows.Input.ICommand>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.NavigateCalendarCommand, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.Windows.Input.ICommand value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "NavigateCalendarCommand")});
        global::Microsoft.Maui.Controls.BindingBase __section206 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section79).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.BackwardsArrowCommandProperty, __section206);
        __section80.Path = "Calendar.BackwardsNavigationAmount";
        __section80.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, int>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar != null ? (bindingSource.Calendar.BackwardsNavigationAmount, true) : (default, false), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, int value) => { if (bindingSource.Calendar != null) bindingSource.Calendar.BackwardsNavigationAmount = value; }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Calendar"), new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar, "BackwardsNavigationAmount")});
        global::Microsoft.Maui.Controls.BindingBase __section207 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section80).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.BackwardsArrowCommandParameterProperty, __section207);
        __section81.Path = "Calendar.Days";
        __section81.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.Collections.ObjectModel.ObservableCollection<global::XCalendar.Core.Models.CalendarDay>>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar != null ? (bindingSource.Calendar.Days, true) : (default, false), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.Collections.ObjectModel.ObservableCollection<global::XCalendar.Core.Models.CalendarDay> value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Calendar"), new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar, "Days")});
        global::Microsoft.Maui.Controls.BindingBase __section208 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section81).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.DaysProperty, __section208);
        __section82.Path = "Calendar.DayNamesOrder";
        __section82.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::XCalendar.Core.Models.ObservableRangeCollection<global::System.DayOfWeek>>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar != null ? (bindingSource.Calendar.DayNamesOrder, true) : (default, false), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::XCalendar.Core.Models.ObservableRangeCollection<global::System.DayOfWeek> value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Calendar"), new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar, "DayNamesOrder")});
        global::Microsoft.Maui.Controls.BindingBase __section209 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section82).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.DaysOfWeekProperty, __section209);
        __section83.Path = "NavigateCalendarCommand";
        __section83.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.Windows.Input.ICommand>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => (bindingSource.NavigateCalendarCommand, true), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.Windows.Input.ICommand value) => { }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "NavigateCalendarCommand")});
        global::Microsoft.Maui.Controls.BindingBase __section210 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section83).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.ForwardsArrowCommandProperty, __section210);
        __section84.Path = "Calendar.ForwardsNavigationAmount";
        __section84.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, int>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar != null ? (bindingSource.Calendar.ForwardsNavigationAmount, true) : (default, false), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, int value) => { if (bindingSource.Calendar != null) bindingSource.Calendar.ForwardsNavigationAmount = value; }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Calendar"), new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar, "ForwardsNavigationAmount")});
        global::Microsoft.Maui.Controls.BindingBase __section211 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section84).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.ForwardsArrowCommandParameterProperty, __section211);
        __section85.Path = "Calendar.NavigatedDate";
        __section85.TypedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, global::System.DateTime>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar != null ? (bindingSource.Calendar.NavigatedDate, true) : (default, false), (global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource, global::System.DateTime value) => { if (bindingSource.Calendar != null) bindingSource.Calendar.NavigatedDate = value; }, new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>[] {new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource, "Calendar"), new global::System.Tuple<global::System.Func<global::VorbestellAPP.ViewModels.CreateCalendarViewModel, object>, string>((global::VorbestellAPP.ViewModels.CreateCalendarViewModel bindingSource) => bindingSource.Calendar, "NavigatedDate")});
        global::Microsoft.Maui.Controls.BindingBase __section212 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__section85).ProvideValue((global::System.IServiceProvider)null);
        __section91.SetBinding(global::VorbestellAPP.DaylyCalendarView.NavigatedDateProperty, __section212);
        __section86.Key = "DefaultCreateCalendarViewStyle";
        global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __section213 = __section86;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section214 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section215 = __section214;
        global::System.Type __section216 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section217;
        object[] __section218 = new object[__section217 = 0 + 9];
        object[] __section219 = __section218;
        __section218[0] = __section91;
        __section218[1] = __section92;
        __section218[2] = __section93;
        __section218[3] = __section94;
        __section218[4] = __section95;
        __section218[5] = __section96;
        __section218[6] = __section97;
        __section218[7] = __section98;
        __section218[8] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section220 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section218, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101}, false);
        object __section221 = __section220;
        __section215.Add(__section216, __section220);
        __section214.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section221);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section222 = __section214;
        global::System.Type __section223 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section224 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section224.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section224.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section224.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section224.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section224.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section224.Add("models", "clr-namespace:VorbestellAPP");
        __section224.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section224.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section224.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section224.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section222.Add(__section223, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section224, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section214.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(193, 29)));
        object __section225 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section213).ProvideValue((global::System.IServiceProvider)__section214);
        __section91.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, __section225 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section225.GetType()) ? __section225 : __section225);
        __section87.Phone = (object)"1420";
        __section87.Tablet = (object)"1720";
        global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension __section226 = __section87;
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section227 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section228 = __section227;
        global::System.Type __section229 = typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
        int __section230;
        object[] __section231 = new object[__section230 = 0 + 9];
        object[] __section232 = __section231;
        __section231[0] = __section91;
        __section231[1] = __section92;
        __section231[2] = __section93;
        __section231[3] = __section94;
        __section231[4] = __section95;
        __section231[5] = __section96;
        __section231[6] = __section97;
        __section231[7] = __section98;
        __section231[8] = __section99;
        global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __section233 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__section231, global::VorbestellAPP.DaylyCalendarView.DaysViewHeightRequestProperty, (global::Microsoft.Maui.Controls.Internals.INameScope[])new global::Microsoft.Maui.Controls.Internals.NameScope[] {__section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101, __section101}, false);
        object __section234 = __section233;
        __section228.Add(__section229, __section233);
        __section227.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __section234);
        global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __section235 = __section227;
        global::System.Type __section236 = typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
        global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __section237 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
        __section237.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
        __section237.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
        __section237.Add("themes", "clr-namespace:VorbestellAPP.Themes");
        __section237.Add("iOS", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
        __section237.Add("fonts", "clr-namespace:VorbestellAPP.Fonts");
        __section237.Add("models", "clr-namespace:VorbestellAPP");
        __section237.Add("xc", "clr-namespace:VorbestellAPP.Views");
        __section237.Add("viewModels", "clr-namespace:VorbestellAPP.ViewModels");
        __section237.Add("textres", "clr-namespace:VorbestellAPP.Resources");
        __section237.Add("xcModels", "clr-namespace:XCalendar.Core.Models;assembly=XCalendar.Core");
        __section235.Add(__section236, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__section237, typeof (global::VorbestellAPP.Views.CreateCalendarPage).Assembly));
        __section227.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(194, 29)));
        object __section238 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__section226).ProvideValue((global::System.IServiceProvider)__section227);
        __section91.SetValue(global::VorbestellAPP.DaylyCalendarView.DaysViewHeightRequestProperty, __section238 == null || !typeof (global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__section238.GetType()) ? (double)__section238 : __section238);
        __section91.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"));
        __section91.SetValue(global::VorbestellAPP.DaylyCalendarView.DayTemplateProperty, __section90);
        __section92.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, __section91);
        __section93.Children.Add(__section92);
        __section94.Content = __section93;
        __section95.Children.Add(__section94);
        __section96.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, __section95);
        __section97.Children.Add(__section96);
        __section98.Children.Add(__section97);
        __section99.SetValue(global::Microsoft.Maui.Controls.ContentPage.ContentProperty, __section98);
    }

    /// <summary>
    /// Builds the per-day cell template: a ContentView wrapping a DaylyDayView, with each
    /// property bound to the day item that the calendar sets as the cell's BindingContext.
    /// </summary>
    private DataTemplate CreateDayTemplate()
    {
        // The factory runs once for each cell the calendar creates, so every cell gets its own
        // DaylyDayView inside its own ContentView.
        return new DataTemplate(() =>
        {
            var dayView = new DaylyDayView();
            var container = new ContentView();

            // Path strings resolve against the cell's BindingContext, the day item; a path the
            // item lacks leaves the property at its default value instead of throwing.
            dayView.SetBinding(DaylyDayView.CurrentMonthCommandParameterProperty, "DateTime");
            dayView.SetBinding(DaylyDayView.DateTimeProperty, "DateTime");
            dayView.SetBinding(VisualElement.HeightRequestProperty, "DayHeightrequest");
            dayView.SetBinding(DaylyDayView.IsCurrentMonthProperty, "IsCurrentMonth");
            dayView.SetBinding(DaylyDayView.IsInvalidProperty, "IsInvalid");
            dayView.SetBinding(DaylyDayView.IsSelectedProperty, "IsSelected");
            dayView.SetBinding(DaylyDayView.IsTodayProperty, "IsToday");
            dayView.SetBinding(DaylyDayView.IsBookedProperty, "IsBooked");
            dayView.SetBinding(DaylyDayView.NoOfferProperty, "NoOffer");
            dayView.SetBinding(DaylyDayView.DisplayinweekviewProperty, "Displayinweekview");
            dayView.SetBinding(DaylyDayView.ClosinggroupProperty, "Closinggroup");
            dayView.SetBinding(DaylyDayView.ClosingdetailProperty, "Closingdetail");
            dayView.SetBinding(DaylyDayView.SelectedCommandParameterProperty, "DateTime");
            // The style is assigned before the local values and bindings that follow; local
            // values take precedence over style setters, so the style only fills properties
            // not set here. If the key is missing, the cast yields null and no style is
            // applied.
            dayView.Style = FindStaticResource("DefaultDaylyDayViewStyle") as Style;
            dayView.SetBinding(DaylyDayView.TodayCommandParameterProperty, "DateTime");
            // These three commands bind to the page's BindingContext rather than the day item,
            // so every cell shares one ChangeDateSelectionCommand and receives its own
            // DateTime as parameter.
            dayView.SetBinding(DaylyDayView.CurrentMonthCommandProperty,
                new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(DaylyDayView.SelectedCommandProperty,
                new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(DaylyDayView.TodayCommandProperty,
                new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(VisualElement.BackgroundColorProperty, "Bgcolor");
            dayView.SetBinding(DaylyDayView.FontSizeProperty, "Fontsize");
            // Fixed values rather than bindings: every cell uses Nexa_Bold with centred text.
            dayView.SetValue(DaylyDayView.FontFamilyProperty, "Nexa_Bold");
            dayView.SetBinding(DaylyDayView.TextColorProperty, "DayFontcolor");
            dayView.SetValue(DaylyDayView.HorizontalTextAlignmentProperty, TextAlignment.Center);
            dayView.SetValue(DaylyDayView.VerticalTextAlignmentProperty, TextAlignment.Center);
            dayView.SetBinding(DaylyDayView.ButtonImgSourceProperty, "ImgSource");
            dayView.SetBinding(DaylyDayView.WeekOfYearProperty, "WeekOfYear");
            dayView.SetBinding(DaylyDayView.Display_OrderProperty, "DisplayOrder");
            dayView.SetBinding(DaylyDayView.Display_CancelProperty, "DisplayCancel");
            dayView.SetBinding(DaylyDayView.DayBorderColorProperty, "Bordercolor");

            // The day view's taps run DayBestellPageCommand with the day's Xurl (its order page);
            // the button shows the day's detail text (booked meal, closing reason).
            dayView.SetBinding(DaylyDayView.XurlProperty, "Xurl");
            // Read when each cell is built, not when the template is created, so cells made after
            // RefreshDayStates replaced the account use that account's command; with no account
            // the command stays null.
            dayView.DayBestellPageCommand = account?.DayBestellPageCommand;
            dayView.SetBinding(DaylyDayView.ButtonTextProperty, "Closingdetail");

            container.Content = dayView;
            return container;
        });
    }

    /// <summary>
    /// Page resources take precedence over application resources with the same key; returns
    /// null when neither holds the key.
    /// </summary>
    private object FindStaticResource(string key)
    {
        // ResourceDictionary.TryGetValue also searches merged dictionaries, so keys from the theme
        // added in ChangeTheme are found here.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        // Reached only when the page's own dictionaries lack the key.
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue;
        return null;
    }
}
