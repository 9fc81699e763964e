using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Timers;
using VorbestellAPP.ViewModels;
using XCalendar.Core.Models;

namespace VorbestellAPP.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateCalendarPage : ContentPage
{
        /// <summary>
        /// Builds the per-day cell template: a ContentView wrapping a DaylyDayView, with each
        /// property bound to the day item that the calendar sets as the cell's BindingContext.
        /// </summary>
        private DataTemplate CreateDayTemplate()
        {
            return new DataTemplate(() =>
            {
                var dayView = new DaylyDayView();
                var container = new ContentView();

                // The container and the inner day view get the same tap binding, so a tap on
                // either border or cell runs DayBestellPageCommand with the
                // CreateCalendarViewModel as parameter.
                var containerTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                containerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding(".", source: AncestorSource(typeof(CreateCalendarViewModel))));
                containerTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("DayBestellPageCommand", source: AncestorSource(typeof(UserItem))));
                container.GestureRecognizers.Add(containerTap);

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
                dayView.SetValue(DaylyDayView.FontFamilyProperty, "Nexa_Bold");
                dayView.SetBinding(DaylyDayView.TextColorProperty, "DayFontcolor");
                dayView.SetValue(DaylyDayView.HorizontalTextAlignmentProperty, TextAlignment.Center);
                dayView.SetValue(DaylyDayView.VerticalTextAlignmentProperty, TextAlignment.Center);
                dayView.SetBinding(DaylyDayView.ButtonImgSourceProperty, "ImgSource");
                dayView.SetBinding(DaylyDayView.WeekOfYearProperty, "WeekOfYear");
                dayView.SetBinding(DaylyDayView.Display_OrderProperty, "DisplayOrder");
                dayView.SetBinding(DaylyDayView.Display_CancelProperty, "DisplayCancel");
                dayView.SetBinding(DaylyDayView.DayBorderColorProperty, "Bordercolor");

                var dayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                dayTap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding(".", source: AncestorSource(typeof(CreateCalendarViewModel))));
                dayTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("DayBestellPageCommand", source: AncestorSource(typeof(UserItem))));
                dayView.GestureRecognizers.Add(dayTap);

                container.Content = dayView;
                return container;
            });
        }

        /// <summary>
        /// Element types are located in the visual tree; any other type is matched against
        /// ancestors' BindingContext, so view-model types such as CreateCalendarViewModel resolve
        /// through FindAncestorBindingContext.
        /// </summary>
        private static RelativeBindingSource AncestorSource(Type ancestorType)
        {
            var mode = typeof(Element).IsAssignableFrom(ancestorType)
                ? RelativeBindingSourceMode.FindAncestor
                : RelativeBindingSourceMode.FindAncestorBindingContext;
            return new RelativeBindingSource(mode, ancestorType);
        }

        /// <summary>
        /// Page resources take precedence over application resources with the same key; returns
        /// null when neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
