/*
 * Declares the bindable state of a calendar day cell and two hooks: a new DateTime writes Text
 * through DateText, and a change of IsBooked or BestelltBackColor calls StateChanged. DayView
 * builds a centred label whose text, font and colour bind to the view's own properties. It paints
 * the label's background when the day is booked and turns a tap into the command that matches the
 * day's state.
 */
using System.Windows.Input;

namespace VorbestellAPP.Views;

/// <summary>
/// The bindable properties shared by the calendar's day cells: DayView (the tile's 4-week strip,
/// MensaOrderPage) and DaylyDayView (the order calendar, CreateCalendarPage). The day
/// templates bind them from a CalendarDay; the colour properties are set by the styles
/// DefaultDayViewStyle / DefaultDaylyDayViewStyle (Resources/Styles/MyStyles.xaml).
/// </summary>
public class DayViewBase : ContentView
{
    /// <summary>
    /// Registers a property with TOwner as its declaring type. defaultValue falls back to
    /// default(T), which is null for references and false or 0 for value types. changed runs only
    /// when a set actually changes the stored value.
    /// </summary>
    protected static BindableProperty Create<TOwner, T>(string name, T defaultValue = default!, BindableProperty.BindingPropertyChangedDelegate? changed = null)
        => BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, propertyChanged: changed);

    /// <summary>
    /// Because the handler fires only on change, a cell left at default(DateTime) keeps Text null.
    /// Setting 10.12.2025 writes "10" through DateText, which a subclass can override to format the
    /// date differently.
    /// </summary>
    public static readonly BindableProperty DateTimeProperty = Create<DayViewBase, DateTime>(nameof(DateTime), default, (b, o, n) => ((DayViewBase)b).Text = ((DayViewBase)b).DateText((DateTime)n));
    /// <summary>
    /// Text is an ordinary bindable property too, so a binding or style can overwrite what DateText
    /// wrote until the next DateTime change.
    /// </summary>
    public static readonly BindableProperty TextProperty = Create<DayViewBase, string>(nameof(Text));
    public static readonly BindableProperty IsCurrentMonthProperty = Create<DayViewBase, bool>(nameof(IsCurrentMonth));
    public static readonly BindableProperty IsInvalidProperty = Create<DayViewBase, bool>(nameof(IsInvalid));
    public static readonly BindableProperty IsSelectedProperty = Create<DayViewBase, bool>(nameof(IsSelected));
    public static readonly BindableProperty IsTodayProperty = Create<DayViewBase, bool>(nameof(IsToday));
    /// <summary>
    /// IsBooked and BestelltBackColor both call StateChanged, so the order in which a binding and a
    /// style set them does not matter: whichever arrives second repaints with both values.
    /// </summary>
    public static readonly BindableProperty IsBookedProperty = Create<DayViewBase, bool>(nameof(IsBooked), false, (b, o, n) => ((DayViewBase)b).StateChanged());
    public static readonly BindableProperty NoOfferProperty = Create<DayViewBase, bool>(nameof(NoOffer));
    public static readonly BindableProperty DisplayinweekviewProperty = Create<DayViewBase, bool>(nameof(Displayinweekview));
    public static readonly BindableProperty CurrentMonthCommandProperty = Create<DayViewBase, ICommand>(nameof(CurrentMonthCommand));
    public static readonly BindableProperty CurrentMonthCommandParameterProperty = Create<DayViewBase, object>(nameof(CurrentMonthCommandParameter));
    public static readonly BindableProperty SelectedCommandProperty = Create<DayViewBase, ICommand>(nameof(SelectedCommand));
    public static readonly BindableProperty SelectedCommandParameterProperty = Create<DayViewBase, object>(nameof(SelectedCommandParameter));
    public static readonly BindableProperty TodayCommandProperty = Create<DayViewBase, ICommand>(nameof(TodayCommand));
    public static readonly BindableProperty TodayCommandParameterProperty = Create<DayViewBase, object>(nameof(TodayCommandParameter));
    /// <summary>
    /// 14 is the size the label uses until a style or binding supplies another.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = Create<DayViewBase, double>(nameof(FontSize), 14d);
    public static readonly BindableProperty FontFamilyProperty = Create<DayViewBase, string>(nameof(FontFamily));
    /// <summary>
    /// Colour properties default to null. In DayView a null BestelltBackColor leaves a booked day
    /// with no background, the same as an unbooked one.
    /// </summary>
    public static readonly BindableProperty TextColorProperty = Create<DayViewBase, Color>(nameof(TextColor));
    public static readonly BindableProperty YBestellCommandParProperty = Create<DayViewBase, XCalendar.Core.Models.BestellCommandData>(nameof(YBestellCommandPar));
    public static readonly BindableProperty CurrentMonthTextColorProperty = Create<DayViewBase, Color>(nameof(CurrentMonthTextColor));
    public static readonly BindableProperty TodayTextColorProperty = Create<DayViewBase, Color>(nameof(TodayTextColor));
    public static readonly BindableProperty InvalidTextColorProperty = Create<DayViewBase, Color>(nameof(InvalidTextColor));
    public static readonly BindableProperty NoOfferTextColorProperty = Create<DayViewBase, Color>(nameof(NoOfferTextColor));
    public static readonly BindableProperty SelectedBackgroundColorProperty = Create<DayViewBase, Color>(nameof(SelectedBackgroundColor));
    public static readonly BindableProperty SelectedTextColorProperty = Create<DayViewBase, Color>(nameof(SelectedTextColor));
    public static readonly BindableProperty BestelltBackColorProperty = Create<DayViewBase, Color>(nameof(BestelltBackColor), null!, (b, o, n) => ((DayViewBase)b).StateChanged());
    public static readonly BindableProperty DayBorderColorProperty = Create<DayViewBase, Color>(nameof(DayBorderColor));

    /// <summary>
    /// Setting through the wrapper goes via DateTimeProperty, so the same change handler updates
    /// Text whether the value comes from code or from a binding.
    /// </summary>
    public DateTime DateTime { get => (DateTime)GetValue(DateTimeProperty); set => SetValue(DateTimeProperty, value); }
    /// <summary>The day as shown, written from DateTime.</summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public bool IsCurrentMonth { get => (bool)GetValue(IsCurrentMonthProperty); set => SetValue(IsCurrentMonthProperty, value); }
    public bool IsInvalid { get => (bool)GetValue(IsInvalidProperty); set => SetValue(IsInvalidProperty, value); }
    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
    public bool IsToday { get => (bool)GetValue(IsTodayProperty); set => SetValue(IsTodayProperty, value); }
    public bool IsBooked { get => (bool)GetValue(IsBookedProperty); set => SetValue(IsBookedProperty, value); }
    public bool NoOffer { get => (bool)GetValue(NoOfferProperty); set => SetValue(NoOfferProperty, value); }
    public bool Displayinweekview { get => (bool)GetValue(DisplayinweekviewProperty); set => SetValue(DisplayinweekviewProperty, value); }
    /// <summary>
    /// DayView reads the three command pairs in OnTapped. Each parameter is passed unchanged to its
    /// command's CanExecute and Execute.
    /// </summary>
    public ICommand CurrentMonthCommand { get => (ICommand)GetValue(CurrentMonthCommandProperty); set => SetValue(CurrentMonthCommandProperty, value); }
    public object CurrentMonthCommandParameter { get => GetValue(CurrentMonthCommandParameterProperty); set => SetValue(CurrentMonthCommandParameterProperty, value); }
    public ICommand SelectedCommand { get => (ICommand)GetValue(SelectedCommandProperty); set => SetValue(SelectedCommandProperty, value); }
    public object SelectedCommandParameter { get => GetValue(SelectedCommandParameterProperty); set => SetValue(SelectedCommandParameterProperty, value); }
    public ICommand TodayCommand { get => (ICommand)GetValue(TodayCommandProperty); set => SetValue(TodayCommandProperty, value); }
    public object TodayCommandParameter { get => GetValue(TodayCommandParameterProperty); set => SetValue(TodayCommandParameterProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    /// <summary>The account's order parameter (CalendarDay.ZBestellCommandPar).</summary>
    public XCalendar.Core.Models.BestellCommandData YBestellCommandPar { get => (XCalendar.Core.Models.BestellCommandData)GetValue(YBestellCommandParProperty); set => SetValue(YBestellCommandParProperty, value); }
    public Color CurrentMonthTextColor { get => (Color)GetValue(CurrentMonthTextColorProperty); set => SetValue(CurrentMonthTextColorProperty, value); }
    public Color TodayTextColor { get => (Color)GetValue(TodayTextColorProperty); set => SetValue(TodayTextColorProperty, value); }
    public Color InvalidTextColor { get => (Color)GetValue(InvalidTextColorProperty); set => SetValue(InvalidTextColorProperty, value); }
    public Color NoOfferTextColor { get => (Color)GetValue(NoOfferTextColorProperty); set => SetValue(NoOfferTextColorProperty, value); }
    public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => SetValue(SelectedBackgroundColorProperty, value); }
    public Color SelectedTextColor { get => (Color)GetValue(SelectedTextColorProperty); set => SetValue(SelectedTextColorProperty, value); }
    public Color BestelltBackColor { get => (Color)GetValue(BestelltBackColorProperty); set => SetValue(BestelltBackColorProperty, value); }
    public Color DayBorderColor { get => (Color)GetValue(DayBorderColorProperty); set => SetValue(DayBorderColorProperty, value); }

    /// <summary>How the cell writes its date into Text.</summary>
    protected virtual string DateText(DateTime date) => date.Day.ToString();

    /// <summary>Called when the booked state or its colour changes.</summary>
    protected virtual void StateChanged() { }
}

/// <summary>
/// A day of the tile's 4-week strip: the day number, on BestelltBackColor when booked; a tap runs the command of the day's state
/// (selected, today, current month), as the calendar's day views do.
/// </summary>
public class DayView : DayViewBase
{
    /// <summary>
    /// Every label binding names this view as source, so the label shows the view's own properties
    /// rather than the day object it would otherwise inherit as BindingContext.
    /// </summary>
    public DayView()
    {
        // Centred both ways, so the day number sits in the middle of the cell however the grid
        // sizes it.
        var label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
        label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
        label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        // The recognizer sits on the view itself, so a tap anywhere in the cell reaches OnTapped.
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        // StateChanged paints Content's background, so it relies on Content staying this label.
        Content = label;
    }

    /// <summary>A booked day is drawn on BestelltBackColor (DefaultDayViewStyle).</summary>
    protected override void StateChanged() => Content.BackgroundColor = IsBooked ? BestelltBackColor : null;

    void OnTapped()
    {
        // Invalid days ignore taps entirely. Calendar marks every date missing from DayStates as
        // invalid.
        if (IsInvalid) return;
        // The priority is selected, then today, then current month. A selected day that is also
        // today runs SelectedCommand, and a valid day of another month that is neither selected
        // nor today gets no command.
        var (command, parameter) = IsSelected ? (SelectedCommand, SelectedCommandParameter)
            : IsToday ? (TodayCommand, TodayCommandParameter)
            : IsCurrentMonth ? (CurrentMonthCommand, CurrentMonthCommandParameter) : (null, null);
        // A missing command, or one whose CanExecute returns false, makes the tap do nothing.
        if (command?.CanExecute(parameter) == true) command.Execute(parameter);
    }
}
