/*
 * Extends the XCalendar calendar so that a day cell, whenever it is updated, is filled with the
 * events from Events that share its date.
 */
using System.Linq;
using XCalendar.Core.Models;

namespace VorbestellAPP.Models;

public class EventCalendar : XCalendar.Core.Models.Calendar<EventDay>
{
	ObservableRangeCollection<Event> _events = new ObservableRangeCollection<Event>();
	public ObservableRangeCollection<Event> Events
	{
		get
		{
			return _events;
		}
		set
		{
			if (Equals(_events, value))
			{
				return;
			}

			_events = value;
			OnPropertyChanged();
		}
	}

	public override void UpdateDay(EventDay Day, DateTime NewDateTime)
	{
		base.UpdateDay(Day, NewDateTime);
		// The time of day is ignored, so an event at 14:00 lands in the cell for that date; the
		// base update must run first.
		Day.Events.ReplaceRange(Events.Where(x => x.DateTime.Date == NewDateTime.Date));
	}
}
