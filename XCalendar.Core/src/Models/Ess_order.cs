// The app's modified XCalendar.Core: the calendar's copy of VorbestellAPP.Ess_order (filled field by field by DiverseHelpers.ConvertTo).
namespace XCalendar.Core.Models
{
    /// <summary>
    /// A stored account profile: login, project, card, menu plan, avatar and calendar data.
    /// </summary>
    public class Ess_order
    {
        public string user;
        public string pnr;
        public string typ;
        public string security;
        public bool staysigned;
        public string Guid;
        public string Token;
        public string Url;
        public string customername;
        public string projectname;
        public string locationname;
        public string locationshort;
        public string groupname;
        public string cardnr;
        public string leasetimesec;
        public string leasedate;
        public string leasedateutc;
        public string classname;
        public string menuplanhref;
        public string menuplanorientation;
        public string menuplandescription;
        public string menuplanbuttonimage;
        public bool qrcardEnabled;
        public bool eBonEnabled;
        public bool menuplanbuttonvisible;
        public string version;
        public string daystates;
        public string lastupdate;
        public bool projectwithpermissions;
        public bool profilimageAllowed;
        public string profilimage;
        public string profilimagehash;
        public string avatar_write_securecode;
        public bool projectisinmeintenance;
    }
}
