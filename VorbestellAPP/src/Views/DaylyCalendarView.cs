/*
 * Lays out a calendar page as a header of arrow buttons around the month name, with a 7-column
 * grid below it. Each day cell is created from DayTemplate, with its day item as BindingContext.
 * Replacing Days or DaysOfWeek moves the collection-changed subscription to the new collection.
 * Every change, including each single add or removal in an observable collection, throws away and
 * recreates all cells.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Input;

namespace VorbestellAPP;

/// <summary>
/// The order calendar of CreateCalendarPage: the arrows with the navigated month, then the day
/// names (DaysOfWeek) and DayTemplate for each of Days in a 7-column grid. The grid is rebuilt
/// whenever Days, DaysOfWeek or DayTemplate change.
/// </summary>
public class DaylyCalendarView : ContentView
{
    static BindableProperty Create<T>(string name, T defaultValue = default!, BindableProperty.BindingPropertyChangedDelegate? changed = null)
        => BindableProperty.Create(name, typeof(T), typeof(DaylyCalendarView), defaultValue, propertyChanged: changed);

    /// <summary>
    /// Rebuild casts DaysOfWeek items to DayOfWeek, so a collection holding anything else throws
    /// InvalidCastException.
    /// </summary>
    public static readonly BindableProperty DaysProperty = Create<IEnumerable>(nameof(Days), null!, OnItemsChanged);
    public static readonly BindableProperty DaysOfWeekProperty = Create<IEnumerable>(nameof(DaysOfWeek), null!, OnItemsChanged);
    /// <summary>
    /// A new template rebuilds at once. No resubscription is needed because only the template
    /// changed.
    /// </summary>
    public static readonly BindableProperty DayTemplateProperty = Create<DataTemplate>(nameof(DayTemplate), null!, (b, o, n) => ((DaylyCalendarView)b).Rebuild());
    /// <summary>
    /// The default is evaluated once, when the type is first loaded, so it is the date of that
    /// moment, not of each view's creation.
    /// </summary>
    public static readonly BindableProperty NavigatedDateProperty = Create<DateTime>(nameof(NavigatedDate), DateTime.Today);
    /// <summary>
    /// -1 leaves the grid's HeightRequest unset, so the rows size themselves.
    /// </summary>
    public static readonly BindableProperty DaysViewHeightRequestProperty = Create<double>(nameof(DaysViewHeightRequest), -1d);
    public static readonly BindableProperty ForwardsArrowCommandProperty = Create<ICommand>(nameof(ForwardsArrowCommand));
    public static readonly BindableProperty ForwardsArrowCommandParameterProperty = Create<object>(nameof(ForwardsArrowCommandParameter));
    public static readonly BindableProperty BackwardsArrowCommandProperty = Create<ICommand>(nameof(BackwardsArrowCommand));
    public static readonly BindableProperty BackwardsArrowCommandParameterProperty = Create<object>(nameof(BackwardsArrowCommandParameter));

    public IEnumerable Days { get => (IEnumerable)GetValue(DaysProperty); set => SetValue(DaysProperty, value); }
    public IEnumerable DaysOfWeek { get => (IEnumerable)GetValue(DaysOfWeekProperty); set => SetValue(DaysOfWeekProperty, value); }
    public DataTemplate DayTemplate { get => (DataTemplate)GetValue(DayTemplateProperty); set => SetValue(DayTemplateProperty, value); }
    public DateTime NavigatedDate { get => (DateTime)GetValue(NavigatedDateProperty); set => SetValue(NavigatedDateProperty, value); }
    public double DaysViewHeightRequest { get => (double)GetValue(DaysViewHeightRequestProperty); set => SetValue(DaysViewHeightRequestProperty, value); }
    public ICommand ForwardsArrowCommand { get => (ICommand)GetValue(ForwardsArrowCommandProperty); set => SetValue(ForwardsArrowCommandProperty, value); }
    public object ForwardsArrowCommandParameter { get => GetValue(ForwardsArrowCommandParameterProperty); set => SetValue(ForwardsArrowCommandParameterProperty, value); }
    public ICommand BackwardsArrowCommand { get => (ICommand)GetValue(BackwardsArrowCommandProperty); set => SetValue(BackwardsArrowCommandProperty, value); }
    public object BackwardsArrowCommandParameter { get => GetValue(BackwardsArrowCommandParameterProperty); set => SetValue(BackwardsArrowCommandParameterProperty, value); }

    /// <summary>
    /// Columns are added once in the constructor; Rebuild replaces only the children and the rows.
    /// </summary>
    readonly Grid grid = new();

    public DaylyCalendarView()
    {
        var month = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        // Shows the month and year of NavigatedDate, e.g. "December 2025"; the day part is
        // ignored.
        month.SetBinding(Label.TextProperty, new Binding(nameof(NavigatedDate), stringFormat: "{0:MMMM yyyy}", source: this));
        // The arrows take their own width, and the month label fills the space between them.
        var header = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto) } };
        header.Add(Arrow("<", nameof(BackwardsArrowCommand), nameof(BackwardsArrowCommandParameter)), 0);
        header.Add(month, 1);
        header.Add(Arrow(">", nameof(ForwardsArrowCommand), nameof(ForwardsArrowCommandParameter)), 2);
        for (int i = 0; i < 7; i++) grid.ColumnDefinitions.Add(new(GridLength.Star));
        grid.SetBinding(HeightRequestProperty, new Binding(nameof(DaysViewHeightRequest), source: this));
        Content = new VerticalStackLayout { header, grid };
    }

    /// <summary>
    /// Binds by property name with this view as source, so a command assigned or bound later still
    /// reaches the button.
    /// </summary>
    Button Arrow(string text, string command, string parameter)
    {
        var button = new Button { Text = text };
        button.SetBinding(Button.CommandProperty, new Binding(command, source: this));
        button.SetBinding(Button.CommandParameterProperty, new Binding(parameter, source: this));
        return button;
    }

    /// <summary>
    /// Unsubscribing from the old collection keeps a replaced collection from rebuilding this view.
    /// A plain IEnumerable is only re-read when the property itself is replaced.
    /// </summary>
    static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (DaylyCalendarView)bindable;
        if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= view.OnCollectionChanged;
        if (newValue is INotifyCollectionChanged n) n.CollectionChanged += view.OnCollectionChanged;
        view.Rebuild();
    }

    void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => Rebuild();

    /// <summary>Row 0: the day names; then one cell per day, 7 to a row.</summary>
    void Rebuild()
    {
        grid.Clear();
        grid.RowDefinitions.Clear();
        var cells = new List<View>();
        // A null DaysOfWeek adds no name cells. Names follow the current culture, e.g. Monday is
        // "Mon" in en-US and "Mo" in de-DE.
        foreach (DayOfWeek day in DaysOfWeek ?? Array.Empty<DayOfWeek>())
            cells.Add(new Label { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day), HorizontalTextAlignment = TextAlignment.Center });
        if (DayTemplate != null && Days != null)
            foreach (var day in Days)
            {
                // The template's root must be a View, or the cast throws.
                var cell = (View)DayTemplate.CreateContent();
                cell.BindingContext = day;
                cells.Add(cell);
            }
        // Cells fill rows left to right. 7 names and 28 days give 35 cells in 5 rows, with cell 10
        // landing in column 3 of row 1. With fewer than seven names, the days start in the name
        // row.
        for (int i = 0; i < cells.Count; i++)
        {
            if (i % 7 == 0) grid.RowDefinitions.Add(new(GridLength.Auto));
            grid.Add(cells[i], i % 7, i / 7);
        }
    }
}
