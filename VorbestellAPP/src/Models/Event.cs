/*
 * One calendar event with title, description, date-time and color, as an observable object. Its
 * setters raise PropertyChanged only when the value really changes, so bound views skip redundant
 * refreshes.
 */
namespace VorbestellAPP.Models;

public class Event : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
    private string? _title;
    public string? Title
    {
        get
        {
            return _title;
        }
        set
        {
            // The comparison is ordinal, so a change of letter case alone still counts as a
            // change.
            if (string.Equals(_title, value, StringComparison.Ordinal))
            {
                return;
            }

            _title = value;
            OnPropertyChanged();
        }
    }

    private string? _description;
    public string? Description
    {
        get
        {
            return _description;
        }
        set
        {
            if (string.Equals(_description, value, StringComparison.Ordinal))
            {
                return;
            }

            _description = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to midnight today. EventCalendar places an event on the day whose date equals the
    /// Date part of this value.
    /// </summary>
    private DateTime _dateTime = DateTime.Today;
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

    private Color _color;
    public Color Color
    {
        get
        {
            return _color;
        }
        set
        {
            if (Equals(_color, value))
            {
                return;
            }

            _color = value;
            OnPropertyChanged();
        }
    }
}
