using System.Text;


using VorbestellAPP.Resources;
using VorbestellAPP.Themes;
using System.Windows.Input;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Models;
using VorbestellAPP.Helpers;
using static VorbestellAPP.Models.CalendarGridModel;
using static VorbestellAPP.Helpers.DiverseHelpers;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace VorbestellAPP.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateCalendarPage : ContentPage
{
    private int last_orientation = 1;
    private bool orientation_changed = true;
    private double RefHeight = 2796;
    private double scalef = 1;
    public double _width;
    public double _height;
    private int orientation;

    public ViewModels.CreateCalendarViewModel viewmodel = new ViewModels.CreateCalendarViewModel();
    public Label AnmeldebuttonBezMensa;

    public ICommand goBackCommand
    {
        get => aah;
        private set
        {
            // Skips the change notification when the same command instance is assigned again.
            if (Equals(aah, value)) return;
            aah = value;
            OnPropertyChanged(nameof(goBackCommand));
        }
    }
    ICommand aah;


    public CreateCalendarPage()
	{
        try
        {
            InitializeComponent();

			goBackCommand = new Command(viewmodel.NavigateBack);

			viewmodel.Initialize();
            // Day states must be set before InitCalendar, which builds the calendar from them.
            viewmodel.DayStates = ParceBackProfileData(App.DayStates);
            viewmodel.InitCalendar();

			viewmodel.GoBackCommand = goBackCommand;
			viewmodel.Ueberschrift = VorbestellAPPRes.bestell_uebersicht;
            viewmodel.BackgroundImage = App.BackGImage;
            viewmodel.Avatarsource = App.CalendarAvatarSource;
            viewmodel.WidthRequestDefaultButton = DeviceHelper.DeviceIsTablet() ? "70" : "50";

            BindingContext = viewmodel;

            InitCreateCalendarPage();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "CreateCalendarPage", "Konstruktor");
        }
    }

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
            ChangeTheme();

            // Width and Height are usually not laid out yet during construction; OnSizeAllocated
            // overwrites these with the real values.
            _width = Width;
            _height = Height;

            Title = App.DefaultTitel;
            
            wrapLayout.BackgroundColor = DictionaryHelper.GetColor(this, "PageBackgroundColor", App.DefaultPageBackgroundColor);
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

    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "OnAppearing", "CreateCalendarPage");
        }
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
            orientation = (width > height) ? 1 : 0;
            // Once a change is pending it stays set until handled below, so a later size event
            // with the same orientation cannot clear it. It starts as true so the first layout
            // always runs the sizing block.
            if (!orientation_changed) orientation_changed = (orientation != last_orientation);

            // On iOS the allocated size is scaled by App.ScreenScale. Elsewhere the app's stored
            // screen width and height are swapped in landscape so that _width is always the
            // horizontal extent.
            var wtmp = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * width) : ((orientation == 1) ? App.ScreenHeight : App.ScreenWidth);
            var htmp = (DeviceHelper.BSIsIOS()) ? (App.ScreenScale * height) : ((orientation == 1) ? App.ScreenWidth : App.ScreenHeight);

            _width = wtmp;
            _height = htmp;
            // Scale factor against a 2796 reference height; for example a height of 1398 gives
            // scalef 0.5.
            scalef = (_height / RefHeight);

            SLMOP.BackgroundColor = Colors.Transparent;
            wrapLayout.BackgroundColor = Colors.Transparent;

            if (orientation_changed)
            {
                last_orientation = orientation;
                orientation_changed = false;
                if(_height >= 900)viewmodel.ImgScale = "9";

                // UeberschriftFS
                viewmodel.UeberschriftFS = (htmp < 1000) ? "16" : (htmp < 4000) ? "18" : "20";

                if (orientation == 1)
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

    private string MakeCalendarData(Ess_ResponserCalendarData _data)
    {
        // An empty item list yields an empty string rather than a JSON object with an empty "days"
        // array.
        if (_data.items.Length == 0)
            return ""; // no items, error check

        var cnttestj = _data.items.Length;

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
            sJSONDates.Append("\"noCatering\":" + (!item.hascatering).ToString().ToLower() + ",");
            sJSONDates.Append("\"isOrderable\":" + item.isorderable.ToString().ToLower() + ",");
            // cnt is 1-based, so every item but the last gets a trailing comma; with 3 items,
            // items 1 and 2 end in "}," and item 3 ends in "}", which keeps the array valid JSON.
            if (cnt < cnttestj)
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

   

    private async void MakeCalendarPage(bool orientation_changed)
    {

        var uiSched = TaskScheduler.FromCurrentSynchronizationContext();
        // The ContinueWith lambda runs on the UI scheduler captured above.
        var token = Task.Factory.CancellationToken;

        await Task.Factory.StartNew(() =>
        {

            var sb = DictionaryHelper.MakeOrderPageFormParams(orientation, _width, _height);
            DictionaryHelper.WriteToPreference("MakeOrderPageFormParams", sb.ToString());
            return;
        })
        .ContinueWith((t) =>
        {
            Task.Factory.StartNew(() =>
            {
                return;
            }, token, TaskCreationOptions.RunContinuationsAsynchronously, uiSched);
        }, uiSched);
    }
}
