/*
 * Holds the display and booking state of one calendar day as a bindable object: a date, a set of
 * boolean status flags, closing and link texts, and colours and sizes for rendering. Every
 * property follows the same pattern: a private backing field, a getter that returns it, and a
 * setter that stores the new value and then calls OnPropertyChanged only when the value differs.
 * No property is derived from another. Whoever fills the object must set each flag, such as
 * IsToday, IsCurrentMonth or WeekOfYear, alongside DateTime.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XCalendar.Core.Interfaces;

using Microsoft.Maui.Graphics;

#nullable enable

namespace XCalendar.Core.Models
{

    /// <summary>
    /// Represents a Class for Calendar Day state
    /// </summary>
    /// <seealso cref="ICalendarDay" />
    public class CalendarDay : ICalendarDay
    {
        /// <summary>
        /// DateTime.Today is read once, when the instance is created. A new day therefore defaults
        /// to the local date at midnight of creation, and that date does not move forward if the
        /// object lives past midnight.
        /// </summary>
        private DateTime _DateTime = DateTime.Today;
        /// <summary>
        /// Gets a DateTime object for Calendar Day.
        /// </summary>
        /// <value>A System.DateTime object object.</value>
        public DateTime DateTime
        {
            get => _DateTime;
            set
            {
                // The inequality check keeps repeated assignments silent. Setting the same date
                // twice raises one notification, not two, which avoids redundant binding
                // refreshes.
                if (_DateTime != value)
                {
                    _DateTime = value;
                    // The field is written before notifying, so handlers that read DateTime see
                    // the new value. The compiler supplies "DateTime" as the property name.
                    // Changing DateTime leaves IsToday, IsCurrentMonth and WeekOfYear untouched.
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts false, like every flag in this class. Selection is exactly what the caller
        /// assigns; nothing here clears it when another day is selected.
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// Gets a value that represents a Calendar Day is in Selected Date.
        /// </summary>
        /// <value>
        /// True if a day is selected in the calendar, otherwise False.
        /// </value>
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _IsCurrentMonth;
        /// <summary>
        /// Gets a value that represents a Calendar Day is in Current Month.
        /// </summary>
        /// <value>
        /// True if a day belongs to the month displayed in the calendar; Otherwise False.
        /// </value>
        public bool IsCurrentMonth
        {
            get => _IsCurrentMonth;
            set
            {
                if (_IsCurrentMonth != value)
                {
                    _IsCurrentMonth = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// IsToday is stored, not computed from DateTime. A day kept across midnight keeps its old
        /// value until someone resets it.
        /// </summary>
        private bool _IsToday;


        /// <summary>
        /// Gets a value that represents a Calendar Day in Today date.
        /// </summary>
        /// <value>
        /// True if a day is today; Otherwise False.
        /// </value>
        public bool IsToday
        {
            get => _IsToday;
            set
            {
                if (_IsToday != value)
                {
                    _IsToday = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// IsInvalid and the status flags below are independent. Nothing in this class keeps them
        /// mutually exclusive, so a day can be, for example, IsBooked and IsClosed at the same
        /// time.
        /// </summary>
        private bool _IsInvalid;

        public bool IsInvalid
        {
            get => _IsInvalid;
            set
            {
                if (_IsInvalid != value)
                {
                    _IsInvalid = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _IsBooked;


        public bool IsBooked
        {
            get => _IsBooked;
            set
            {
                if (_IsBooked != value)
                {
                    _IsBooked = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Backing field for NoOffer. Its property is declared further down, after IsCancelable.
        /// </summary>
        private bool _NoOffer;

        private bool _IsHoliday;


        public bool IsHoliday
        {
            get => _IsHoliday;
            set
            {
                if (_IsHoliday != value)
                {
                    _IsHoliday = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _IsVacation;


        public bool IsVacation
        {
            get => _IsVacation;
            set
            {
                if (_IsVacation != value)
                {
                    _IsVacation = value;
                    OnPropertyChanged();
                }
            }
        }


        private bool _IsClosed;


        public bool IsClosed
        {
            get => _IsClosed;
            set
            {
                if (_IsClosed != value)
                {
                    _IsClosed = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _NoCatering;


        public bool NoCatering
        {
            get => _NoCatering;
            set
            {
                if (_NoCatering != value)
                {
                    _NoCatering = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _IsOfferable;


        public bool IsOfferable
        {
            get => _IsOfferable;
            set
            {
                if (_IsOfferable != value)
                {
                    _IsOfferable = value;
                    OnPropertyChanged();
                }
            }
        }



        private bool _IsOrderable;


        public bool IsOrderable
        {
            get => _IsOrderable;
            set
            {
                if (_IsOrderable != value)
                {
                    _IsOrderable = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _IsCancelable;


        public bool IsCancelable
        {
            get => _IsCancelable;
            set
            {
                if (_IsCancelable != value)
                {
                    _IsCancelable = value;
                    OnPropertyChanged();
                }
            }
        }




        public bool NoOffer
        {
            get => _NoOffer;
            set
            {
                if (_NoOffer != value)
                {
                    _NoOffer = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _Displayinweekview;


        public bool Displayinweekview
        {
            get => _Displayinweekview;
            set
            {
                if (_Displayinweekview != value)
                {
                    _Displayinweekview = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts at 0 and is not derived from DateTime. The caller supplies the week number.
        /// </summary>
        private int _WeekOfYear;

        public int WeekOfYear
        {
            get => _WeekOfYear;
            set
            {
                if (_WeekOfYear != value)
                {
                    _WeekOfYear = value;
                    OnPropertyChanged();
                }
            }
        }



        /// <summary>
        /// The text fields start null because the constructor assigns none of them.
        /// </summary>
        private string? _Closinggroup;


        public string Closinggroup
        {
            get => _Closinggroup;
            set
            {
                // For strings, != compares contents. Assigning a different string instance with
                // the same characters therefore raises no notification.
                if (_Closinggroup != value)
                {
                    _Closinggroup = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _Closingdetail;


        public string Closingdetail
        {
            get => _Closingdetail;
            set
            {
                if (_Closingdetail != value)
                {
                    _Closingdetail = value;
                    OnPropertyChanged();
                }
            }
        }

        private string? _ImgSource;


        public string ImgSource
        {
            get => _ImgSource;
            set
            {
                if (_ImgSource != value)
                {
                    _ImgSource = value;
                    OnPropertyChanged();
                }
            }
        }



        /// <summary>
        /// Bgcolor, Bordercolor and DayFontcolor start null until assigned, since the constructor
        /// sets none of them.
        /// </summary>
        private Color _Bgcolor;


        public Color Bgcolor
        {
            get => _Bgcolor;
            set
            {
                if (_Bgcolor != value)
                {
                    _Bgcolor = value;
                    OnPropertyChanged();
                }
            }
        }

        private Color? _Bordercolor;


        public Color Bordercolor
        {
            get => _Bordercolor;
            set
            {
                if (_Bordercolor != value)
                {
                    _Bordercolor = value;
                    OnPropertyChanged();
                }
            }
        }

        private Color? _DayFontcolor;


        public Color DayFontcolor
        {
            get => _DayFontcolor;
            set
            {
                if (_DayFontcolor != value)
                {
                    _DayFontcolor = value;
                    OnPropertyChanged();
                }
            }
        }

        private float _DayCornerRadius;


        public float DayCornerRadius
        {
            get => _DayCornerRadius;
            set
            {
                // The float comparison is exact. Assigning 4.0f over 4.0f raises nothing, while
                // 4.0f to 4.5f raises one notification. Assigning NaN raises a notification every
                // time, because NaN never compares equal to itself.
                if (_DayCornerRadius != value)
                {
                    _DayCornerRadius = value;
                    OnPropertyChanged();
                }
            }
        }

        private string? _Xurl;


        public string Xurl
        {
            get => _Xurl;
            set
            {
                if (_Xurl != value)
                {
                    _Xurl = value;
                    OnPropertyChanged();
                }
            }
        }

        private string? _DisplayOrder;


        public string DisplayOrder
        {
            get => _DisplayOrder;
            set
            {
                if (_DisplayOrder != value)
                {
                    _DisplayOrder = value;
                    OnPropertyChanged();
                }
            }
        }

        private string? _DisplayCancel;


        public string DisplayCancel
        {
            get => _DisplayCancel;
            set
            {
                if (_DisplayCancel != value)
                {
                    _DisplayCancel = value;
                    OnPropertyChanged();
                }
            }
        }

        private double _Fontsize;


        public double Fontsize
        {
            get => _Fontsize;
            set
            {
                // The same exact comparison, including the NaN case, applies to Fontsize and
                // DayHeightrequest.
                if (_Fontsize != value)
                {
                    _Fontsize = value;
                    OnPropertyChanged();
                }
            }
        }


        private double _DayHeightRequest;


        /// <summary>
        /// The property name differs in case from its field _DayHeightRequest. The event carries
        /// "DayHeightrequest", the property name, and that is the spelling bindings must use.
        /// </summary>
        public double DayHeightrequest
        {
            get => _DayHeightRequest;
            set
            {
                if (_DayHeightRequest != value)
                {
                    _DayHeightRequest = value;
                    OnPropertyChanged();
                }
            }
        }




        private BestellCommandData _ZBestellCommandPar;


        public BestellCommandData? ZBestellCommandPar
        {
            get => _ZBestellCommandPar;
            set
            {
                // Compared with BestellCommandData's != operator. Reassigning the same value
                // raises nothing, and any value the operator reports as different raises one
                // notification.
                if (_ZBestellCommandPar != value)
                {
                    _ZBestellCommandPar = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Raised synchronously inside each setter. Handlers therefore run before the setter
        /// returns, on the same thread that assigned the value.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Protected and virtual, so derived classes can raise or intercept notifications. When a
        /// setter calls it without an argument, CallerMemberName fills in that property's name,
        /// e.g. "IsSelected" from the IsSelected setter.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string PropertyName = null)
        {
            // The null-conditional call does nothing while there are no subscribers. The delegate
            // is read only once, so it cannot become null between the check and the invocation.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }



        // Konstruktor
        public CalendarDay()
        {
        }

    }
}
