/*
 * One cell of the event calendar as an observable object. It holds a date, selection and month
 * flags, a list of events, booking and closing states, display colors and sizes, link and label
 * strings, and a command payload. Every setter compares the new value with the stored one and
 * returns early when they are equal. PropertyChanged is raised only on a real change, so views
 * bound to a cell redraw only for properties that moved. EventCalendar.UpdateDay refills the
 * Events list each time it is called for the cell.
 */
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using XCalendar.Core.Interfaces;
using XCalendar.Core.Models;

namespace VorbestellAPP.Models;

public class EventDay : CommunityToolkit.Mvvm.ComponentModel.ObservableObject, ICalendarDay, INotifyPropertyChanged
{
    /// <summary>
    /// DateTime.Equals compares ticks and ignores Kind, so the same instant assigned as Local or
    /// Utc raises no notification.
    /// </summary>
    private DateTime _dateTime;
    public DateTime DateTime
    {
        get
        {
            return _dateTime;
        }
        set
        {
            if (DateTime.Equals(_dateTime, value))
            {
                return;
            }

            _dateTime = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This flag and every bool below notify only when they flip; setting true twice raises one
    /// PropertyChanged.
    /// </summary>
    private bool _isSelected;
    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            if (_isSelected == value)
            {
                return;
            }

            _isSelected = value;
            OnPropertyChanged();
        }
    }

    private bool _isCurrentMonth;
    public bool IsCurrentMonth
    {
        get
        {
            return _isCurrentMonth;
        }
        set
        {
            if (_isCurrentMonth == value)
            {
                return;
            }

            _isCurrentMonth = value;
            OnPropertyChanged();
        }
    }

    private bool _isToday;
    public bool IsToday
    {
        get
        {
            return _isToday;
        }
        set
        {
            if (value == _isToday)
            {
                return;
            }

            _isToday = value;
            OnPropertyChanged();
        }
    }

    private bool _isInvalid;
    public bool IsInvalid
    {
        get
        {
            return _isInvalid;
        }
        set
        {
            if (_isInvalid == value)
            {
                return;
            }

            _isInvalid = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Get-only and created once per cell, so bindings always see the same instance.
    /// EventCalendar.UpdateDay changes its contents with ReplaceRange and never swaps the list.
    /// </summary>
    public ObservableRangeCollection<Event> Events { get; } = new ObservableRangeCollection<Event>();

    private bool _isbooked;
    public bool IsBooked
    {
        get
        {
            return _isbooked;
        }
        set
        {
            if (_isbooked == value)
            {
                return;
            }

            _isbooked = value;
            OnPropertyChanged();
        }
    }

    private bool _isholiday;
    public bool IsHoliday
    {
        get
        {
            return _isholiday;
        }
        set
        {
            if (_isholiday == value)
            {
                return;
            }

            _isholiday = value;
            OnPropertyChanged();
        }
    }

    private bool _isvacation;
    public bool IsVacation
    {
        get
        {
            return _isvacation;
        }
        set
        {
            if (_isvacation == value)
            {
                return;
            }

            _isvacation = value;
            OnPropertyChanged();
        }
    }
	
    private bool _isclosed;
    public bool IsClosed
    {
        get
        {
            return _isclosed;
        }
        set
        {
            if (_isclosed == value)
            {
                return;
            }

            _isclosed = value;
            OnPropertyChanged();
        }
    }

    private bool _nocatering;
    public bool NoCatering
    {
        get
        {
            return _nocatering;
        }
        set
        {
            if (_nocatering == value)
            {
                return;
            }

            _nocatering = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// IsOfferable, IsOrderable, IsCancelable and NoOffer are independent; this class keeps no
    /// relation among them, so consistency is up to whoever sets them.
    /// </summary>
    private bool _isofferable;
    public bool IsOfferable
    {
        get
        {
            return _isofferable;
        }
        set
        {
            if (_isofferable == value)
            {
                return;
            }

            _isofferable = value;
            OnPropertyChanged();
        }
    }

    private bool _isorderable;
    public bool IsOrderable
    {
        get
        {
            return _isorderable;
        }
        set
        {
            if (_isorderable == value)
            {
                return;
            }

            _isorderable = value;
            OnPropertyChanged();
        }
    }

    private bool _iscancelable;
    public bool IsCancelable
    {
        get
        {
            return _iscancelable;
        }
        set
        {
            if (_iscancelable == value)
            {
                return;
            }

            _iscancelable = value;
            OnPropertyChanged();
        }
    }

    private bool _nooffer;
    public bool NoOffer
    {
        get
        {
            return _nooffer;
        }
        set
        {
            if (_nooffer == value)
            {
                return;
            }

            _nooffer = value;
            OnPropertyChanged();
        }
    }

    private bool _displayinweekview;
    public bool Displayinweekview
    {
        get
        {
            return _displayinweekview;
        }
        set
        {
            if (_displayinweekview == value)
            {
                return;
            }

            _displayinweekview = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The string setters here and below compare ordinally, so a case change counts as a change,
    /// and so does null versus empty.
    /// </summary>
    private string? _closinggroup;
    public string? Closinggroup
    {
        get
        {
            return _closinggroup;
        }
        set
        {
            if (string.Equals(_closinggroup, value, StringComparison.Ordinal))
            {
                return;
            }

            _closinggroup = value;
            OnPropertyChanged();
        }
    }

    private string? _closingdetail;
    public string? Closingdetail
    {
        get
        {
            return _closingdetail;
        }
        set
        {
            if (string.Equals(_closingdetail, value, StringComparison.Ordinal))
            {
                return;
            }

            _closingdetail = value;
            OnPropertyChanged();
        }
    }

    private string? _imgsource;
    public string? ImgSource
    {
        get
        {
            return _imgsource;
        }
        set
        {
            if (string.Equals(_imgsource, value, StringComparison.Ordinal))
            {
                return;
            }

            _imgsource = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Starts null until assigned, like the other two colors. object.Equals treats null over null
    /// as no change and otherwise defers to Color's own Equals.
    /// </summary>
    private Color _bgcolor;
    public Color Bgcolor
    {
        get
        {
            return _bgcolor;
        }
        set
        {	
            if (Equals(_bgcolor, value))
            {
                return;
            }

            _bgcolor = value;
            OnPropertyChanged();
        }
    }

    private Color _bordercolor;
    public Color Bordercolor
    {
        get
        {
            return _bordercolor;
        }
        set
        {
            if (Equals(_bordercolor, value))
            {
                return;
            }

            _bordercolor = value;
            OnPropertyChanged();
        }
    }

    private Color _dayfontcolor;
    public Color DayFontcolor
    {
        get
        {
            return _dayfontcolor;
        }
        set
        {
            if (Equals(_dayfontcolor, value))
            {
                return;
            }

            _dayfontcolor = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Compared with ==, so NaN never equals itself and assigning NaN raises PropertyChanged on
    /// every set.
    /// </summary>
    private float _dayCornerRadius;
    public float DayCornerRadius
    {
        get
        {
            return _dayCornerRadius;
        }
        set
        {
            if (_dayCornerRadius == value)
            {
                return;
            }

            _dayCornerRadius = value;
            OnPropertyChanged();
        }
    }

    private string? _xurl;
    public string? Xurl
    {
        get
        {
            return _xurl;
        }
        set
        {
            if (string.Equals(_xurl, value, StringComparison.Ordinal))
            {
                return;
            }

            _xurl = value;
            OnPropertyChanged();
        }
    }

    private int _weekofyear;
    public int WeekOfYear
    {
        get
        {
            return _weekofyear;
        }
        set
        {
            if (_weekofyear == value)
            {
                return;
            }

            _weekofyear = value;
            OnPropertyChanged();
        }
    }

    private string? _displayorder;
    public string? DisplayOrder
    {
        get
        {
            return _displayorder;
        }
        set
        {
            if (string.Equals(_displayorder, value, StringComparison.Ordinal))
            {
                return;
            }

            _displayorder = value;
            OnPropertyChanged();
        }
    }

    private string? _displaycancel;
    public string? DisplayCancel
    {
        get
        {
            return _displaycancel;
        }
        set
        {
            if (string.Equals(_displaycancel, value, StringComparison.Ordinal))
            {
                return;
            }

            _displaycancel = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Doubles here and in DayHeightrequest start at 0 and use the same == comparison as
    /// DayCornerRadius, including its NaN behaviour.
    /// </summary>
    private double _fontsize;
    public double Fontsize
    {
        get
        {
            return _fontsize;
        }
        set
        {
            if (_fontsize == value)
            {
                return;
            }

            _fontsize = value;
            OnPropertyChanged();
        }
    }


	private double _heightrequest;	
	public double  DayHeightrequest
	{
		get
		{
			return _heightrequest;
		}
		set
		{
			if (_heightrequest == value)
			{
				return;
			}

			_heightrequest = value;
			OnPropertyChanged();
		}
	}

    /// <summary>
    /// object.Equals decides the change check, so whether an equal-looking payload notifies depends
    /// on BestellCommandData's own Equals.
    /// </summary>
    private BestellCommandData _zBestellCommandPar;
    public BestellCommandData ZBestellCommandPar
    {
        get
        {
            return _zBestellCommandPar;
        }
        set
        {
            if (Equals(_zBestellCommandPar, value))
            {
                return;
            }

            _zBestellCommandPar = value;
            OnPropertyChanged();
        }
    }

}
