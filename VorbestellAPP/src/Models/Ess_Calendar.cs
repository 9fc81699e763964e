/*
 * Data contracts for a calendar reply. It holds an array of days, each with a date string and
 * flags for booked, invalid, no offer and display in the week view, all mapped to the given member
 * names.
 */
using System.Runtime.Serialization;

namespace VorbestellAPP.Models
{
    /// <summary>
    /// checker Class für GetMensaCalendar.cs Class Zeitschiene
    /// </summary>

    [DataContract]
    public class Ess_Calendar
    {
        /// <summary>
        /// With EmitDefaultValue false, a null array and flags that are false are left out when
        /// serializing.
        /// </summary>
        [DataMember(Name = "days", EmitDefaultValue = false)]
        public _Day[] days;
    }

    [DataContract]
    public class _Day
    {
        [DataMember(Name = "date", EmitDefaultValue = false)]
        public string date = string.Empty;
        [DataMember(Name = "isBooked", EmitDefaultValue = false)]
        public bool isBooked;
        [DataMember(Name = "isInvalid", EmitDefaultValue = false)]
        public bool isInvalid;
        [DataMember(Name = "noOffer", EmitDefaultValue = false)]
        public bool noOffer;
        [DataMember(Name = "displayinweekview", EmitDefaultValue = false)]
        public bool displayinweekview;
    }
}
