/*
 * Holds the plain data shapes for System.Runtime.Serialization: a calendar payload whose items are
 * DayItem entries with optional Deadline and Order_Link/Thumbnail parts, a flattened
 * CalDayItem/Caldays form of calendar days, and small parameter, settings and user classes. Apart
 * from constructors and CheckData the classes carry no logic; two constructors fill command
 * parameter objects by copying fields from an Ess_order. Every member of the calendar classes uses
 * EmitDefaultValue = false, so zero, false and null values are left out when serializing, while
 * strings initialised to "" are still written because "" is not the default of string.
 */
using System;
using System.Runtime.Serialization;

namespace VorbestellAPP
{
    /// <summary>
    /// Calendar payload for one mealtime and customer between start_date and end_date, with one
    /// DayItem per entry in items; it also inherits whatever Ess_base declares. Dates stay plain
    /// strings and are not parsed by this class.
    /// </summary>
    public class Ess_ResponserCalendarData: Ess_base
    {
        /// <summary>
        /// A mealtime_id of 0 is dropped on serialization, so to a reader 0 and a missing key look
        /// the same.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "mealtime_id", EmitDefaultValue = false)]
        public int mealtime_id;
        /// <summary>
        /// Null unless set or deserialized, and a null link is left out of serialized output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "order_link", EmitDefaultValue = false)]
        public Order_Link order_link;

        [System.Runtime.Serialization.DataMember(Name = "customer_id", EmitDefaultValue = false)]
        public string customer_id = "";
        [System.Runtime.Serialization.DataMember(Name = "customer_guid", EmitDefaultValue = false)]
        public string customer_guid = "";
        [System.Runtime.Serialization.DataMember(Name = "start_date", EmitDefaultValue = false)]
        public string start_date = "";
        [System.Runtime.Serialization.DataMember(Name = "end_date", EmitDefaultValue = false)]
        public string end_date = "";
        /// <summary>
        /// Stays null when no items are supplied, so readers must handle null as well as an empty
        /// array.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "items", EmitDefaultValue = false)]
        public DayItem[] items;
    }

    /// <summary>
    /// A link with an optional thumbnail and optional Error_detail2, plus href, type, description
    /// and orientation text; a null thumbnail or error is omitted on serialization.
    /// </summary>
    public class Order_Link
    {
        [System.Runtime.Serialization.DataMember(Name = "thumbnail", EmitDefaultValue = false)]
        public Thumbnail thumbnail;
        [System.Runtime.Serialization.DataMember(Name = "error", EmitDefaultValue = false)]
        public Error_detail2 error;
        [System.Runtime.Serialization.DataMember(Name = "href", EmitDefaultValue = false)]
        public string href = "";
        [System.Runtime.Serialization.DataMember(Name = "type", EmitDefaultValue = false)]
        public string type = "";
        [System.Runtime.Serialization.DataMember(Name = "description", EmitDefaultValue = false)]
        public string description = "";
        [System.Runtime.Serialization.DataMember(Name = "orientation", EmitDefaultValue = false)]
        public string orientation = "";
    }

    public class Thumbnail
    {
        /// <summary>
        /// The serialized key is exactly mine_type; changing the Name would change the wire format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "mine_type", EmitDefaultValue = false)]
        public string mine_type = "";
        [System.Runtime.Serialization.DataMember(Name = "stream_base64", EmitDefaultValue = false)]
        public string stream_base64 = "";
    }


    public class DayItem
    {
        [System.Runtime.Serialization.DataMember(Name = "date", EmitDefaultValue = false)]
        public string date = "";
        [System.Runtime.Serialization.DataMember(Name = "weekday", EmitDefaultValue = false)]
        public string weekday = "";
        /// <summary>
        /// Starts as true; because false is the default bool, a false value is dropped on
        /// serialization while true is written.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "displayinweekview", EmitDefaultValue = false)]
        public bool displayinweekview = true;
        /// <summary>
        /// Starts at 1; a value of 0 would be omitted when serializing.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "weekofyear", EmitDefaultValue = false)]
        public int weekofyear = 1;

        /// <summary>
        /// Day-status flags; when set they are usually read together with closinggroup and
        /// closingdetail, which hold the text for the closure.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "isholiday", EmitDefaultValue = false)]
        public bool isholiday;
        [System.Runtime.Serialization.DataMember(Name = "isvacation", EmitDefaultValue = false)]
        public bool isvacation;
        [System.Runtime.Serialization.DataMember(Name = "isclosed", EmitDefaultValue = false)]
        public bool isclosed;
        [System.Runtime.Serialization.DataMember(Name = "closinggroup", EmitDefaultValue = false)]
        public string closinggroup = "";
        [System.Runtime.Serialization.DataMember(Name = "closingdetail", EmitDefaultValue = false)]
        public string closingdetail = "";
        [System.Runtime.Serialization.DataMember(Name = "hascatering", EmitDefaultValue = false)]
        public bool hascatering;
        [System.Runtime.Serialization.DataMember(Name = "hasmenuoffer", EmitDefaultValue = false)]
        public bool hasmenuoffer;
        [System.Runtime.Serialization.DataMember(Name = "isorderable", EmitDefaultValue = false)]
        public bool isorderable;
        [System.Runtime.Serialization.DataMember(Name = "iscancelable", EmitDefaultValue = false)]
        public bool iscancelable;

        [System.Runtime.Serialization.DataMember(Name = "order_desc", EmitDefaultValue = false)]
        public string order_desc = "";
        [System.Runtime.Serialization.DataMember(Name = "display_text", EmitDefaultValue = false)]
        public string display_text = "";
        /// <summary>
        /// Null when the day has no deadline data, so check it before reading order_date or
        /// cancel_date.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "deadline", EmitDefaultValue = false)]
        public Deadline deadline;
        /// <summary>
        /// Both quantities are ints; a quantity of 0 is not written, so absence means 0 after
        /// reading.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "order_qty", EmitDefaultValue = false)]
        public int order_qty;
        [System.Runtime.Serialization.DataMember(Name = "sales_qty", EmitDefaultValue = false)]
        public int sales_qty;

    }
    /// <summary>
    /// Order and cancel deadlines as raw strings, next to separate display_ strings meant for
    /// showing the same deadlines as text.
    /// </summary>
    public class Deadline
    {
        [System.Runtime.Serialization.DataMember(Name = "order_date", EmitDefaultValue = false)]
        public string order_date = "";
        [System.Runtime.Serialization.DataMember(Name = "cancel_date", EmitDefaultValue = false)]
        public string cancel_date = "";
        [System.Runtime.Serialization.DataMember(Name = "display_order", EmitDefaultValue = false)]
        public string display_order = "";
        [System.Runtime.Serialization.DataMember(Name = "display_cancel", EmitDefaultValue = false)]
        public string display_cancel = "";
    }



    /// <summary>
    /// A second form of a calendar day: the date is a typed DateTime, offer and catering are stored
    /// as negated flags (noOffer, noCatering) instead of DayItem's hascatering and hasmenuoffer,
    /// and the deadline texts sit directly on the item rather than in a nested Deadline.
    /// </summary>
    public class CalDayItem
    {
        /// <summary>
        /// Each new instance starts with its creation time in local time; only default(DateTime)
        /// would be omitted on serialization, so this value is written unless cleared.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "date", EmitDefaultValue = false)]
        public DateTime date = DateTime.Now;
        [System.Runtime.Serialization.DataMember(Name = "weekofyear", EmitDefaultValue = false)]
        public int weekofyear = 1;
        [System.Runtime.Serialization.DataMember(Name = "displayinweekview", EmitDefaultValue = false)]
        public bool displayinweekview;
        /// <summary>
        /// Keys here use camel case such as isHoliday, unlike DayItem's all-lower-case isholiday,
        /// so the two classes do not share key names.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "isHoliday", EmitDefaultValue = false)]
        public bool isHoliday;
        [System.Runtime.Serialization.DataMember(Name = "isVacation", EmitDefaultValue = false)]
        public bool isVacation;
        [System.Runtime.Serialization.DataMember(Name = "isClosed", EmitDefaultValue = false)]
        public bool isClosed;
        [System.Runtime.Serialization.DataMember(Name = "isInvalid", EmitDefaultValue = false)]
        public bool isInvalid;
        /// <summary>
        /// isInvalid, isBooked and isOfferable have no field of the same meaning in DayItem.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "isBooked", EmitDefaultValue = false)]
        public bool isBooked;
        [System.Runtime.Serialization.DataMember(Name = "noOffer", EmitDefaultValue = false)]
        public bool noOffer;
        [System.Runtime.Serialization.DataMember(Name = "isCancelable", EmitDefaultValue = false)]
        public bool isCancelable;
        [System.Runtime.Serialization.DataMember(Name = "noCatering", EmitDefaultValue = false)]
        public bool noCatering;
        [System.Runtime.Serialization.DataMember(Name = "isOrderable", EmitDefaultValue = false)]
        public bool isOrderable;
        [System.Runtime.Serialization.DataMember(Name = "isOfferable", EmitDefaultValue = false)]
        public bool isOfferable;

        [System.Runtime.Serialization.DataMember(Name = "closinggroup", EmitDefaultValue = false)]
        public string closinggroup = "";
        [System.Runtime.Serialization.DataMember(Name = "closingdetail", EmitDefaultValue = false)]
        public string closingdetail = "";
        [System.Runtime.Serialization.DataMember(Name = "display_order", EmitDefaultValue = false)]
        public string display_order = "";
        [System.Runtime.Serialization.DataMember(Name = "display_cancel", EmitDefaultValue = false)]
        public string display_cancel = "";
    }


    /// <summary>
    /// Wrapper holding the list of days; days stays null until assigned and is then left out of
    /// serialized output.
    /// </summary>
    public class Caldays
    {
        [System.Runtime.Serialization.DataMember(Name = "days", EmitDefaultValue = false)]
        public CalDayItem[] days;
    }


    /// <summary>
    /// Marked [DataContract], so only the DataMember properties take part; without
    /// EmitDefaultValue, null values are written out rather than skipped.
    /// </summary>
    [DataContract]
    public class ess_ResponseOrder
    {
        [DataMember(Name = "Guid")]
        public string Guid { get; set; }
        [DataMember(Name = "Token")]
        public string Token { get; set; }
        [DataMember(Name = "Url")]
        public string Url { get; set; }
    }
    /// <summary>
    /// Parameter object with public fields and no serialization attributes, filled either field by
    /// field or from an Ess_order.
    /// </summary>
    public class GetKartenNrCommandPar
    {
        public string Guid;
        public string pnr;
        public string typ;
        public string security;
        public string token;
        public string cardnr;
        public string leasetimesec;
        public string leasedate;
        public string customername;
        public string zahlbetrag;
        public string textColorZB;
        public string loginmode;
        public GetKartenNrCommandPar()
        {

        }
        /// <summary>
        /// Copies identity and lease fields from x; loginmode is not touched and stays null unless
        /// set afterwards.
        /// </summary>
        public GetKartenNrCommandPar(Ess_order x)
        {
            Guid = x.Guid;
            pnr = x.pnr;
            typ = x.typ;
            security = x.security;
            // Reads Token with a capital T from the source but stores it in the lower-case token
            // field.
            token = x.Token;
            cardnr = x.cardnr;
            leasetimesec = x.leasetimesec;
            leasedate = x.leasedate;
            customername = x.customername;
            // Formats zero with two decimals in the current culture, for example "0.00" under
            // en-US or "0,00" under de-DE.
            zahlbetrag = string.Format("{0:F2}", 0d);
            textColorZB = "Black";
        }
    }
    /// <summary>
    /// UI settings in which sizes, widths, margins and paddings are all strings, so any numeric use
    /// needs a conversion by the reader.
    /// </summary>
    [DataContract]
    public class MensaOrderPageFormParams
    {
        [DataMember(Name = "UserFrameThickness")]
        public string UserFrameThickness { get; set; }
        [DataMember(Name = "FZGetKartenNrBT")]
        public string FZGetKartenNrBT { get; set; }
        [DataMember(Name = "FZDeleteBT")]
        public string FZDeleteBT { get; set; }
        [DataMember(Name = "Fontfamily")]
        public string Fontfamily { get; set; }
        [DataMember(Name = "WidthRequestDeleteButton")]
        public string WidthRequestDeleteButton { get; set; }
        [DataMember(Name = "FZTimespanBT")]
        public string FZTimespanBT { get; set; }
        [DataMember(Name = "FZErklaerung")]
        public string FZErklaerung { get; set; }
        [DataMember(Name = "FZUebFQRCode")]
        public string FZUebFQRCode { get; set; }
        [DataMember(Name = "FZUserLB")]
        public string FZUserLB { get; set; }
        [DataMember(Name = "WidthRequestAusweisButton")]
        public string WidthRequestAusweisButton { get; set; }
        [DataMember(Name = "AppVersion")]
        public string AppVersion { get; set; }
        [DataMember(Name = "FZUserLB2")]
        public string FZUserLB2 { get; set; }
        [DataMember(Name = "WidthRequestDefaultButton")]
        public string WidthRequestDefaultButton { get; set; }
        [DataMember(Name = "FZAblaufzeit")]
        public string FZAblaufzeit { get; set; }
        [DataMember(Name = "FZCustomername")]
        public string FZCustomername { get; set; }
        [DataMember(Name = "QRCode_Size")]
        public string QRCode_Size { get; set; }
        [DataMember(Name = "ImgButtonMargin")]
        public string ImgButtonMargin { get; set; }
        [DataMember(Name = "CalViewPadding")]
        public string CalViewPadding { get; set; }
        /// <summary>
        /// Normalises only AppVersion, turning null into ""; every other property keeps whatever
        /// value it was given, null included.
        /// </summary>
        public void CheckData()
        {
            AppVersion = (AppVersion == null) ? "" : AppVersion;
        }
    }

    /// <summary>
    /// Parameters for sending profile image data, mostly copied from an Ess_order, plus a key, an
    /// id and a push-notification switch from the caller.
    /// </summary>
    public class SendAvatarCommandPars
    {
        public string Guid;
        public string pnr;
        public string typ;
        public string security;
        public string update_code;
        public string profilimage;
        public string profilimagehash;
        public bool projectwithpermissions;
        public bool profilimageAllowed;
        public string Key;
        public string Id; 
        public bool WithPushNotifications;
        public SendAvatarCommandPars()
        {

        }
        public SendAvatarCommandPars(Ess_order x, string _Key, string _Id, bool _WithPushNotifications)
        {
            Guid = x.Guid;
            pnr = x.pnr;
            typ = x.typ;
            security = x.security;
            // update_code is taken from the order's avatar_write_securecode, not from a field of
            // the same name.
            update_code = x.avatar_write_securecode;
            profilimage = x.profilimage;
            projectwithpermissions = x.projectwithpermissions;
            profilimageAllowed = x.profilimageAllowed;
            profilimagehash = x.profilimagehash;
            // These three values come from the constructor arguments, not from the order.
            Key = _Key;
            Id = _Id;
            WithPushNotifications = _WithPushNotifications;
        }
    }

    /// <summary>
    /// Registration and profile data with auto-properties; the constructor sets defaults for part
    /// of them.
    /// </summary>
    public class UserInfo
    {
       
        public string CardID { get; set; }
        public int oid { get; set; }
        public int OidLocation { get; set; }
        public string NameZimmer { get; set; }
        public string MailAdress { get; set; }
        public string VorName { get; set; }
        public string NachName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PasswordWdh { get; set; }
        public bool AGBchecked { get; set; }
        public bool Datenschutzchecked { get; set; }
        public bool Aleterchecked { get; set; }
        public string GebDatum { get; set; }
        public string Strasse { get; set; }
        public string Hausnr { get; set; }
        public string Land { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        /// <summary>
        /// Sets empty strings, zeros and false for most fields; NameZimmer, Strasse, Hausnr, PLZ
        /// and Ort are not assigned and stay null.
        /// </summary>
        public UserInfo()
        {
            CardID = "";
            oid = 0;
            OidLocation = 0;
            GebDatum = "";
            // Land defaults to the string "de-DE", which has the form of a culture name.
            Land = "de-DE";
            MailAdress = "";
            VorName = "";
            NachName = "";
            UserName = "";
            Password = "";
            PasswordWdh = "";
            AGBchecked = false;
            Datenschutzchecked = false;
            Aleterchecked = false;
        }
    }
}
