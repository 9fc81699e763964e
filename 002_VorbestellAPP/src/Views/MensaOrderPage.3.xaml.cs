namespace VorbestellAPP.Views;
using VorbestellAPP.Fonts;
using VorbestellAPP.ViewModels;
using XCalendar.Core.Extensions;
using XCalendar.Core.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MensaOrderPage : ContentPage 
{
    /// <summary>
    /// Builds the cell template for the week view; each realized day gets its own DayView wrapped
    /// in a Frame, so bindings resolve against that day's item.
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

            // Page resources are checked first, so a page-level DefaultDayViewStyle overrides the
            // application-wide one; if neither exists the cell keeps no style.
            object style = null;
            if (!Resources.TryGetValue("DefaultDayViewStyle", out style))
                Application.Current?.Resources.TryGetValue("DefaultDayViewStyle", out style);
            dayView.Style = style as Style;

            // Every command parameter is the day's DateTime, so any tap passes the tapped date to
            // the same command.
            dayView.SetBinding(DayView.TodayCommandParameterProperty, nameof(CalendarDay.DateTime));
            // These commands bind through the page's BindingContext rather than the day item,
            // because the item is the cell's own context and holds no ChangeDateSelectionCommand.
            dayView.SetBinding(DayView.CurrentMonthCommandProperty, new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(DayView.SelectedCommandProperty, new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(DayView.TodayCommandProperty, new Binding("BindingContext.ChangeDateSelectionCommand", source: this));
            dayView.SetBinding(VisualElement.BackgroundColorProperty, "Bgcolor");
            // Set after the style is applied, so these fixed values win over style setters.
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
            frame.SetBinding(Frame.CornerRadiusProperty, "DayCornerRadius");
            frame.SetBinding(Frame.BorderColorProperty, "Bordercolor");
            frame.Content = dayView;

            return new ContentView { Content = frame };
        });
    }
}
