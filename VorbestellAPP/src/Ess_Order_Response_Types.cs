/*
 * Declares plain data classes that a serializer maps to and from named keys through DataContract
 * and DataMember attributes. Ess_order is a large record with a default for each field.
 * BestellCommandData pairs one Ess_order with a counter string. Most of the other classes are
 * reply shapes, and many of them derive from the empty Ess_base so that callers can hold any of
 * them through one type. The error shapes share ess_source to point at the field a message
 * concerns. No class has logic beyond field initializers and one constructor, so the classes need
 * no order of calls.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VorbestellAPP
{
    /// <summary>
    /// The class-level DataContract makes the DataMember names and EmitDefaultValue settings below
    /// take effect for DataContract-aware serializers. Each key name equals its field name, so
    /// renaming a field changes the key only if the Name is also changed.
    /// </summary>
    [DataContract]
    public class Ess_order
    {
        /// <summary>
        /// EmitDefaultValue = false drops a member only when it holds its type's default: null for
        /// strings, false for bools. The "" initializers are not null, so a fresh instance still
        /// writes "user": "" and the other empty strings.
        /// </summary>
        [DataMember(Name = "user", EmitDefaultValue = false)]
        public string user = "";
        [DataMember(Name = "pnr", EmitDefaultValue = false)]
        public string pnr = "";
        [DataMember(Name = "typ", EmitDefaultValue = false)]
        public string typ = "";
        [DataMember(Name = "security", EmitDefaultValue = false)]
        public string security = "";
        /// <summary>
        /// This is the only bool here that starts as true, so it is written by default. Setting it
        /// to false makes the key disappear from the output instead of appearing as false.
        /// </summary>
        [DataMember(Name = "staysigned", EmitDefaultValue = false)]
        public bool staysigned = true;
        /// <summary>
        /// The keys "Guid", "Token" and "Url" are capitalised here, while Ess_ResponseLoginOK reads
        /// the same data under "guid", "token" and "url". Values have to be copied field by field
        /// between the two classes.
        /// </summary>
        [DataMember(Name = "Guid", EmitDefaultValue = false)]
        public string Guid = "";
        [DataMember(Name = "Token", EmitDefaultValue = false)]
        public string Token = "";
        [DataMember(Name = "Url", EmitDefaultValue = false)]
        public string Url = "";
        [DataMember(Name = "customername", EmitDefaultValue = false)]
        public string customername = "";
        [DataMember(Name = "projectname", EmitDefaultValue = false)]
        public string projectname = "";
        [DataMember(Name = "locationname", EmitDefaultValue = false)]
        public string locationname = "";
        [DataMember(Name = "locationshort", EmitDefaultValue = false)]
        public string locationshort = "";
        [DataMember(Name = "groupname", EmitDefaultValue = false)]
        public string groupname = "";
        [DataMember(Name = "cardnr", EmitDefaultValue = false)]
        public string cardnr = "";
        /// <summary>
        /// This is kept as a string, not a number, just as it is in Ess_ResponseGetCardNrOK, so its
        /// value can be assigned across without conversion. It starts as "1".
        /// </summary>
        [DataMember(Name = "leasetimesec", EmitDefaultValue = false)]
        public string leasetimesec = "1";
        [DataMember(Name = "leasedate", EmitDefaultValue = false)]
        public string leasedate = "";
        [DataMember(Name = "leasedateutc", EmitDefaultValue = false)]
        public string leasedateutc = "";
        [DataMember(Name = "classname", EmitDefaultValue = false)]
        public string classname = "";
        [DataMember(Name = "menuplanhref", EmitDefaultValue = false)]
        public string menuplanhref = "";
        /// <summary>
        /// Starts as "LANDSCAPE". Because the value is a non-null string, it is always written even
        /// when nobody has set it.
        /// </summary>
        [DataMember(Name = "menuplanorientation", EmitDefaultValue = false)]
        public string menuplanorientation = "LANDSCAPE";
        [DataMember(Name = "menuplandescription", EmitDefaultValue = false)]
        public string menuplandescription = "";
        [DataMember(Name = "menuplanbuttonimage", EmitDefaultValue = false)]
        public string menuplanbuttonimage = "";
        /// <summary>
        /// These three bools default to false and are therefore left out of the output until
        /// something sets them to true.
        /// </summary>
        [DataMember(Name = "qrcardEnabled", EmitDefaultValue = false)]
        public bool qrcardEnabled = false;
        [DataMember(Name = "eBonEnabled", EmitDefaultValue = false)]
        public bool eBonEnabled = false;
        [DataMember(Name = "menuplanbuttonvisible", EmitDefaultValue = false)]
        public bool menuplanbuttonvisible = false;
        [DataMember(Name = "version", EmitDefaultValue = false)]
        public string version = "1.0";
        /// <summary>
        /// A JSON document held as one string rather than as nested objects, so a serializer writes
        /// it as a single escaped string value and readers must parse it a second time. The default
        /// lists one day with noOffer true and with isBooked and isInvalid false.
        /// </summary>
        [DataMember(Name = "daystates", EmitDefaultValue = false)]
        public string daystates = "{\"days\" : [{\"date\": \"31.12.2099\",\"isBooked\" : false,\"isInvalid\" : false,\"noOffer\" : true}]}";
        /// <summary>
        /// The initializer runs once for each new instance. It captures whatever App.xLastUpdate
        /// gives at that moment, and a later change there does not reach an Ess_order that already
        /// exists.
        /// </summary>
        [DataMember(Name = "lastupdate", EmitDefaultValue = false)]
        public string lastupdate = App.xLastUpdate;
        [DataMember(Name = "projectwithpermissions", EmitDefaultValue = false)]
        public bool projectwithpermissions = false;
        [DataMember(Name = "profilimageAllowed", EmitDefaultValue = false)]
        public bool profilimageAllowed = false;
        [DataMember(Name = "profilimage", EmitDefaultValue = false)]
        public string profilimage = "";
        [DataMember(Name = "profilimagehash", EmitDefaultValue = false)]
        public string profilimagehash = "";
        [DataMember(Name = "avatar_write_securecode", EmitDefaultValue = false)]
        public string avatar_write_securecode = "";
        /// <summary>
        /// This is the last member and defaults to false, so it is omitted from output unless it is
        /// set to true.
        /// </summary>
        [DataMember(Name = "projectisinmeintenance", EmitDefaultValue = false)]
        public bool projectisinmeintenance = false;

    }
    /// <summary>
    /// Has the same fields, keys and defaults as Ess_order, but the class itself carries no
    /// DataContract attribute. Since every DataMember Name equals its field name, the keys stay the
    /// same even where a serializer falls back to plain member names.
    /// </summary>
    public class Ess_ordertest
    {
        [DataMember(Name = "user", EmitDefaultValue = false)]
        public string user = "";
        [DataMember(Name = "pnr", EmitDefaultValue = false)]
        public string pnr = "";
        [DataMember(Name = "typ", EmitDefaultValue = false)]
        public string typ = "";
        [DataMember(Name = "security", EmitDefaultValue = false)]
        public string security = "";
        [DataMember(Name = "staysigned", EmitDefaultValue = false)]
        public bool staysigned = true;
        [DataMember(Name = "Guid", EmitDefaultValue = false)]
        public string Guid = "";
        [DataMember(Name = "Token", EmitDefaultValue = false)]
        public string Token = "";
        [DataMember(Name = "Url", EmitDefaultValue = false)]
        public string Url = "";
        [DataMember(Name = "customername", EmitDefaultValue = false)]
        public string customername = "";
        [DataMember(Name = "projectname", EmitDefaultValue = false)]
        public string projectname = "";
        [DataMember(Name = "locationname", EmitDefaultValue = false)]
        public string locationname = "";
        [DataMember(Name = "locationshort", EmitDefaultValue = false)]
        public string locationshort = "";
        [DataMember(Name = "groupname", EmitDefaultValue = false)]
        public string groupname = "";
        [DataMember(Name = "cardnr", EmitDefaultValue = false)]
        public string cardnr = "";
        [DataMember(Name = "leasetimesec", EmitDefaultValue = false)]
        public string leasetimesec = "1";
        [DataMember(Name = "leasedate", EmitDefaultValue = false)]
        public string leasedate = "";
        [DataMember(Name = "leasedateutc", EmitDefaultValue = false)]
        public string leasedateutc = "";
        [DataMember(Name = "classname", EmitDefaultValue = false)]
        public string classname = "";
        [DataMember(Name = "menuplanhref", EmitDefaultValue = false)]
        public string menuplanhref = "";
        [DataMember(Name = "menuplanorientation", EmitDefaultValue = false)]
        public string menuplanorientation = "LANDSCAPE";
        [DataMember(Name = "menuplandescription", EmitDefaultValue = false)]
        public string menuplandescription = "";
        [DataMember(Name = "menuplanbuttonimage", EmitDefaultValue = false)]
        public string menuplanbuttonimage = "";
        [DataMember(Name = "qrcardEnabled", EmitDefaultValue = false)]
        public bool qrcardEnabled = false;
        [DataMember(Name = "eBonEnabled", EmitDefaultValue = false)]
        public bool eBonEnabled = false;
        [DataMember(Name = "menuplanbuttonvisible", EmitDefaultValue = false)]
        public bool menuplanbuttonvisible = false;
        [DataMember(Name = "version", EmitDefaultValue = false)]
        public string version = "1.0";
        [DataMember(Name = "daystates", EmitDefaultValue = false)]
        public string daystates = "{\"days\" : [{\"date\": \"31.12.2099\",\"isBooked\" : false,\"isInvalid\" : false,\"noOffer\" : true}]}";
        [DataMember(Name = "lastupdate", EmitDefaultValue = false)]
        public string lastupdate = App.xLastUpdate;
        [DataMember(Name = "projectwithpermissions", EmitDefaultValue = false)]
        public bool projectwithpermissions = false;
        [DataMember(Name = "profilimageAllowed", EmitDefaultValue = false)]
        public bool profilimageAllowed = false;
        [DataMember(Name = "profilimage", EmitDefaultValue = false)]
        public string profilimage = "";
        [DataMember(Name = "profilimagehash", EmitDefaultValue = false)]
        public string profilimagehash = "";
        [DataMember(Name = "avatar_write_securecode", EmitDefaultValue = false)]
        public string avatar_write_securecode = "";
        [DataMember(Name = "projectisinmeintenance", EmitDefaultValue = false)]
        public bool projectisinmeintenance = false;

    }

    /// <summary>
    /// A four-key shape with auto-properties and no initializers, so each value is null until it is
    /// assigned or read in. Its key "guid" is lower case, unlike the "Guid" key of Ess_order.
    /// </summary>
    public class ess_orderNew
    {
        [DataMember(Name = "guid")]
        public string guid { get; set; }
        [DataMember(Name = "typ")]
        public string typ { get; set; }
        [DataMember(Name = "security")]
        public string security { get; set; }
        [DataMember(Name = "pnr")]
        public string pnr { get; set; }
    }

    /// <summary>
    /// Bundles an order with a counter string so the two can travel together as one object. The
    /// class carries no serialization attributes.
    /// </summary>
    public class BestellCommandData
    {
        /// <summary>
        /// This holds a reference to the caller's Ess_order rather than a copy, so later changes to
        /// that order object are visible here too.
        /// </summary>
        public Ess_order data_ess_order;
        /// <summary>
        /// An opaque string that is stored as given. Nothing in this class parses or checks it.
        /// </summary>
        public string WKCounter;

        /// <summary>
        /// The parameterless constructor leaves both fields null, so code that reads data_ess_order
        /// after using it must handle null.
        /// </summary>
        public BestellCommandData() { }

        /// <summary>
        /// Stores both arguments unchanged. A null order or counter is accepted and kept as null.
        /// </summary>
        public BestellCommandData(Ess_order order, string wkCounter)
        {
            this.data_ess_order = order;
            this.WKCounter = wkCounter;
        }
    }

    /// <summary>
    /// Names the offending input field and a message for it. Ess_ResponseError, Ess_ResponseError2
    /// and Ess_ResponseError3 each embed one of these under the key "source".
    /// </summary>
    [DataContract]
    public class ess_source
    {
        [DataMember(Name = "field")]
        public string field { get; set; }
        [DataMember(Name = "message")]
        public string message { get; set; }
    }
    /// <summary>
    /// Has no members. It serves only as a shared base type, so reply classes can be handled
    /// through one type. It carries DataContract so that a reply class with DataContract may
    /// derive from it.
    /// </summary>
    [DataContract]
    public class Ess_base
    {
        /// <summary>
        /// This constructor takes no arguments and does nothing. Derived reply classes call it
        /// implicitly when they are created.
        /// </summary>
        public Ess_base()
        {
        }
    }

    /// <summary>
    /// An error reply whose fields are public and start with set values, so a fresh instance reads
    /// as version "1.0" with empty strings and a null source. EmitDefaultValue = true is the
    /// attribute's normal setting, so null and empty members are still written.
    /// </summary>
    public class Ess_ResponseError : Ess_base
    {
        /// <summary>
        /// This field stays null unless the reply supplies a source object or code assigns one, so
        /// readers should test it before using field or message.
        /// </summary>
        [DataMember(Name = "source", EmitDefaultValue = true)]
        public ess_source source;
        [DataMember(Name = "version", EmitDefaultValue = true)]
        public string version = "1.0";
        [DataMember(Name = "status", EmitDefaultValue = true)]
        public string status = "";
        [DataMember(Name = "code", EmitDefaultValue = true)]
        public string code = "";
        [DataMember(Name = "title", EmitDefaultValue = true)]
        public string title = "";
        [DataMember(Name = "detail", EmitDefaultValue = true)]
        public string detail = "";
    }

    /// <summary>
    /// Has the same keys as Ess_ResponseError apart from version, but uses auto-properties with no
    /// initializers, so any key that is missing from the data leaves its property null rather than
    /// "".
    /// </summary>
    public class Ess_ResponseError2 : Ess_base
    {
        [DataMember(Name = "status")]
        public string status { get; set; }
        [DataMember(Name = "code")]
        public string code { get; set; }
        [DataMember(Name = "title")]
        public string title { get; set; }
        [DataMember(Name = "detail")]
        public string detail { get; set; }
        [DataMember(Name = "source")]
        public ess_source source { get; set; }
    }

    /// <summary>
    /// The same error keys with status and code typed as int. Reading a reply whose status or code
    /// holds text into this class would depend on the serializer converting that text.
    /// </summary>
    public class Ess_ResponseError3 : Ess_base
    {
        [DataMember(Name = "status", EmitDefaultValue = true)]
        public int status;
        [DataMember(Name = "code", EmitDefaultValue = true)]
        public int code;
        /// <summary>
        /// Here detail is typed as a byte array, while the other error shapes hold it as a string.
        /// The key name is the same, so the choice of class decides how that value is read.
        /// </summary>
        [DataMember(Name = "detail", EmitDefaultValue = true)]
        public byte[] detail;
        [DataMember(Name = "source", EmitDefaultValue = true)]
        public ess_source source;
        [DataMember(Name = "version", EmitDefaultValue = true)]
        public string version = "1.0";
        [DataMember(Name = "title", EmitDefaultValue = true)]
        public string title = "";

    }
    /// <summary>
    /// Uses int status and code together with a string detail. The class does not derive from
    /// Ess_base, so it cannot be held through the shared reply type.
    /// </summary>
    public class Error_detail
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "status")]
        public int status { get; set; }
        [DataMember(Name = "code")]
        public int code { get; set; }
        [DataMember(Name = "title")]
        public string title { get; set; }
        [DataMember(Name = "detail")]
        public string detail { get; set; }
    }
    /// <summary>
    /// Has the same fields as Error_detail plus noretry, with field initializers that give version
    /// "1.0" and empty strings. It also does not derive from Ess_base.
    /// </summary>
    public class Error_detail2
    {
        [DataMember(Name = "status", EmitDefaultValue = true)]
        public int status;
        [DataMember(Name = "code", EmitDefaultValue = true)]
        public int code;
        /// <summary>
        /// As a plain bool this field is false whenever the key is absent, so a missing noretry
        /// cannot be told apart from an explicit false.
        /// </summary>
        [DataMember(Name = "noretry", EmitDefaultValue = true)]
        public bool noretry;
        [DataMember(Name = "version", EmitDefaultValue = true)]
        public string version = "1.0";
        [DataMember(Name = "title", EmitDefaultValue = true)]
        public string title = "";
        [DataMember(Name = "detail", EmitDefaultValue = true)]
        public string detail = "";

    }
    /// <summary>
    /// The reply shape for a device deletion: a version string, an int code, and a title and detail
    /// for display.
    /// </summary>
    public class Ess_ResponseDeleteDevice : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "code")]
        public int code { get; set; }
        [DataMember(Name = "title")]
        public string title { get; set; }
        [DataMember(Name = "detail")]
        public string detail { get; set; }
    }

    /// <summary>
    /// Carries the card number together with its lease values. All of them are strings, which
    /// matches the string-typed cardnr, leasetimesec, leasedate and leasedateutc fields of
    /// Ess_order.
    /// </summary>
    public class Ess_ResponseGetCardNrOK : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "cardnr")]
        public string cardnr { get; set; }
        /// <summary>
        /// Declared as a string, not an int, so a numeric lease length arrives as text and any
        /// arithmetic on it needs a parse first.
        /// </summary>
        [DataMember(Name = "leasetimesec")]
        public string leasetimesec { get; set; }
        [DataMember(Name = "leasedate")]
        public string leasedate { get; set; }
        [DataMember(Name = "leasedateutc")]
        public string leasedateutc { get; set; }
    }
    /// <summary>
    /// The reply of a successful login (password, ticket or auto-login). Callers compare its full
    /// type name, so it stays in this namespace.
    /// </summary>
    public class Ess_ResponseLoginOK : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        /// <summary>
        /// This is read under the lower-case key "guid". Ess_order writes the same value under
        /// "Guid", so the copy between the two classes has to map each field explicitly.
        /// </summary>
        [DataMember(Name = "guid")]
        public string guid { get; set; }
        [DataMember(Name = "url")]
        public string url { get; set; }
        [DataMember(Name = "token")]
        public string token { get; set; }
        [DataMember(Name = "customername")]
        public string customername { get; set; }
        [DataMember(Name = "projectname")]
        public string projectname { get; set; }
        [DataMember(Name = "locationname")]
        public string locationname { get; set; }
        [DataMember(Name = "locationshort")]
        public string locationshort { get; set; }
        [DataMember(Name = "classname")]
        public string classname { get; set; }
        [DataMember(Name = "groupname")]
        public string groupname { get; set; }
        [DataMember(Name = "qrcardEnabled")]
        public bool qrcardEnabled { get; set; }
        [DataMember(Name = "eBonEnabled")]
        public bool eBonEnabled { get; set; }
    }
    /// <summary>
    /// This is the one reply class with its own DataContract attribute, which is allowed because
    /// its base type Ess_base carries one too.
    /// </summary>
    [DataContract]
    public class Ess_ResponseGetProjectData : Ess_base
    {
        [DataMember(Name = "oid")]
        public int oid { get; set; }
        [DataMember(Name = "nr")]
        public string nr { get; set; }
        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "url")]
        public string url { get; set; }
        /// <summary>
        /// short is a C# keyword and cannot be used as a member name, so the property is named
        /// _short and the DataMember Name maps it back to the key "short".
        /// </summary>
        [DataMember(Name = "short")]
        public string _short { get; set; }
        [DataMember(Name = "statuscode")]
        public int statuscode { get; set; }
        /// <summary>
        /// A list of nested project URL entries. Its elements use the Ess_projecturl shape, whose
        /// own key stays "_short" and is not mapped to "short".
        /// </summary>
        [DataMember(Name = "ess_projecturlList")]
        public List<Ess_projecturl> ess_projecturlList { get; set; }
        [DataMember(Name = "orderapp_isactive")]
        public bool orderapp_isactive { get; set; }
    }

    /// <summary>
    /// One URL entry of a project. Here the key name equals the property name "_short", unlike the
    /// "short" key used by Ess_ResponseGetProjectData.
    /// </summary>
    public class Ess_projecturl
    {
        [DataMember(Name = "oid_project")]
        public int oid_project { get; set; }
        [DataMember(Name = "_short")]
        public string _short { get; set; }
        [DataMember(Name = "url")]
        public string url { get; set; }

    }
    /// <summary>
    /// A money amount held as an integer count of the unit, scaled by factor. For example, value
    /// 1250 with factor 100 and unit "cent" reads as 12.50 in currency "EUR". Defaults are 0,
    /// "EUR", "€", "cent" and 100.
    /// </summary>
    public class _Amount
    {
        /// <summary>
        /// Keeping the amount in whole cents as an int avoids fractional values. Dividing by factor
        /// gives the major unit, so 99 becomes 0.99.
        /// </summary>
        [DataMember(Name = "value", EmitDefaultValue = true)]
        public int value = 0;
        [DataMember(Name = "currency", EmitDefaultValue = true)]
        public string currency = "EUR";
        [DataMember(Name = "symbol", EmitDefaultValue = true)]
        public string symbol = "€";
        [DataMember(Name = "unit", EmitDefaultValue = true)]
        public string unit = "cent";
        [DataMember(Name = "factor", EmitDefaultValue = true)]
        public int factor = 100;

    }
    /// <summary>
    /// One permission entry with a payload string, write flags, a secure code and a lease time. All
    /// members start with set values except options, which starts as null.
    /// </summary>
    public class Ess_PermissionItem
    {
        [DataMember(Name = "permission_data", EmitDefaultValue = true)]
        public string permission_data = "";
        [DataMember(Name = "has_write_permission", EmitDefaultValue = true)]
        public bool has_write_permission = false;
        [DataMember(Name = "write_securecode", EmitDefaultValue = true)]
        public string write_securecode = "";
        [DataMember(Name = "has_write_passcode", EmitDefaultValue = true)]
        public bool has_write_passcode = false;
        [DataMember(Name = "lease_datetime", EmitDefaultValue = true)]
        public string lease_datetime = "";
        /// <summary>
        /// Typed as object, so its shape is not fixed here. Whatever a serializer produces for this
        /// key has to be inspected at run time.
        /// </summary>
        [DataMember(Name = "options", EmitDefaultValue = true)]
        public object options = null;
    } //Ess_PermissionItem

    /// <summary>
    /// Groups permission entries under a customer guid. Items is a public field rather than a
    /// property, unlike customer_guid.
    /// </summary>
    public class Ess_ResponseCustomerPermissions : Ess_base
    {
        [DataMember(Name = "customer_guid")]
        public string customer_guid { get; set; }
        /// <summary>
        /// This array stays null if the key is absent, so callers should check for null before
        /// looping over it.
        /// </summary>
        [DataMember(Name = "Items")]
        public Ess_PermissionItem[] Items;
    } //Ess_ResponseCustomerPermissions

    /// <summary>
    /// Pairs a budget group id with a limit given as an _Amount. The remaining budget, by contrast,
    /// is a bare int with no currency or factor of its own.
    /// </summary>
    public class Ess_Budgelimit
    {
        [DataMember(Name = "id_budgetgroup", EmitDefaultValue = true)]
        public int id_budgetgroup = 0;
        [DataMember(Name = "budget_limit", EmitDefaultValue = true)]
        public _Amount budget_limit;
        /// <summary>
        /// This is a plain int rather than an _Amount, so whatever unit and factor it follows are
        /// not carried alongside it.
        /// </summary>
        [DataMember(Name = "budget_remaining", EmitDefaultValue = true)]
        public int budget_remaining = 0;
    }//Ess_Budgelimit

    /// <summary>
    /// The customer data reply, with fields that start with set values: strings as "", counts and
    /// ids as 0, and bools as false. Nested amounts and arrays start as null.
    /// </summary>
    public class Ess_ResponseCustomerData : Ess_base
    {
        [DataMember(Name = "version", EmitDefaultValue = true)]
        public string version = "1.0";
        [DataMember(Name = "id", EmitDefaultValue = true)]
        public int id = 0;
        [DataMember(Name = "nr", EmitDefaultValue = true)]
        public string nr = "";
        [DataMember(Name = "persnr", EmitDefaultValue = true)]
        public string persnr = "";
        [DataMember(Name = "name", EmitDefaultValue = true)]
        public string name = "";
        [DataMember(Name = "firstname", EmitDefaultValue = true)]
        public string firstname = "";
        [DataMember(Name = "surname", EmitDefaultValue = true)]
        public string surname = "";
        [DataMember(Name = "mailadr", EmitDefaultValue = true)]
        public string mailadr = "";
        [DataMember(Name = "isactive", EmitDefaultValue = true)]
        public bool isactive = false;
        [DataMember(Name = "islocked", EmitDefaultValue = true)]
        public bool islocked = false;
        [DataMember(Name = "locationid", EmitDefaultValue = true)]
        public int locationid = 0;
        [DataMember(Name = "locationname", EmitDefaultValue = true)]
        public string locationname = "";
        [DataMember(Name = "groupid", EmitDefaultValue = true)]
        public int groupid = 0;
        [DataMember(Name = "groupextern", EmitDefaultValue = true)]
        public string groupextern = "";
        [DataMember(Name = "groupname", EmitDefaultValue = true)]
        public string groupname = "";
        [DataMember(Name = "groupdisplayname", EmitDefaultValue = true)]
        public string groupdisplayname = "";
        [DataMember(Name = "pricegroupid", EmitDefaultValue = true)]
        public int pricegroupid = 0;
        [DataMember(Name = "classname", EmitDefaultValue = true)]
        public string classname = "";
        [DataMember(Name = "cards", EmitDefaultValue = true)]
        public string cards = "";
        /// <summary>
        /// Both bankbalance and credit are _Amount objects and stay null until they are filled, so
        /// reading .value from either needs a null check first.
        /// </summary>
        [DataMember(Name = "bankbalance", EmitDefaultValue = true)]
        public _Amount bankbalance;
        [DataMember(Name = "credit", EmitDefaultValue = true)]
        public _Amount credit;
        [DataMember(Name = "cntopenorder", EmitDefaultValue = true)]
        public int cntopenorder = 0;
        [DataMember(Name = "cntopenorder_today", EmitDefaultValue = true)]
        public int cntopenorder_today = 0;
        [DataMember(Name = "cntpendingorder", EmitDefaultValue = true)]
        public int cntpendingorder = 0;
        [DataMember(Name = "cnt_receipt_total", EmitDefaultValue = true)]
        public int cnt_receipt_total = 0;
        [DataMember(Name = "cnt_receipt_unread", EmitDefaultValue = true)]
        public int cnt_receipt_unread = 0;
        [DataMember(Name = "cntopennotification", EmitDefaultValue = true)]
        public int cntopennotification = 0;
        [DataMember(Name = "has_notifications", EmitDefaultValue = true)]
        public bool has_notifications = false;
        [DataMember(Name = "cnt_notification_unread", EmitDefaultValue = true)]
        public int cnt_notification_unread = 0;
        [DataMember(Name = "haspayabo", EmitDefaultValue = true)]
        public bool haspayabo = false;
        [DataMember(Name = "qrcardenabled", EmitDefaultValue = true)]
        public bool qrcardenabled = false;
        [DataMember(Name = "has_receipts", EmitDefaultValue = true)]
        public bool has_receipts = false;
        [DataMember(Name = "has_external_orderlink", EmitDefaultValue = true)]
        public bool has_external_orderlink = false;
        [DataMember(Name = "birthday", EmitDefaultValue = true)]
        public string birthday = "";
        [DataMember(Name = "cntreceipts_today", EmitDefaultValue = true)]
        public int cntreceipts_today = 0;
        [DataMember(Name = "menu_qty_limit", EmitDefaultValue = true)]
        public int menu_qty_limit = 0;
        [DataMember(Name = "menu_qty_remaining", EmitDefaultValue = true)]
        public int menu_qty_remaining = 0;
        /// <summary>
        /// This starts at -1 while every other count starts at 0, so a freshly built instance can
        /// be told apart from one whose limit is 0.
        /// </summary>
        [DataMember(Name = "turnover_limit", EmitDefaultValue = true)]
        public int turnover_limit = -1;
        [DataMember(Name = "turnover_remaining", EmitDefaultValue = true)]
        public int turnover_remaining = 0;
        /// <summary>
        /// Both arrays start as null rather than empty, so a reply without these keys leaves them
        /// null.
        /// </summary>
        [DataMember(Name = "budget_limits", EmitDefaultValue = true)]
        public Ess_Budgelimit[] budget_limits;
        [DataMember(Name = "permission_items", EmitDefaultValue = true)]
        public Ess_PermissionItem[] permission_items;
        [DataMember(Name = "profilimage", EmitDefaultValue = true)]
        public string profilimage = "";
        [DataMember(Name = "profilimagehash", EmitDefaultValue = true)]
        public string profilimagehash = "";
    }//Ess_ResponseCustomerData

    /// <summary>
    /// The rules that control which registration inputs are visible or required for a location.
    /// Every member is an auto-property with no initializer.
    /// </summary>
    public class MTRegistrationRules
    {
        [DataMember(Name = "oid_location")]
        public int oid_location { get; set; }
        [DataMember(Name = "loc_name")]
        public string loc_name { get; set; }

        /// <summary>
        /// These key names are spelled exactly as the member names, and those names are what a
        /// name-based serializer matches, so changing the spelling of a member changes the key it
        /// binds to.
        /// </summary>
        [DataMember(Name = "LoacationIsEnabled")]
        public bool LoacationIsEnabled { get; set; }
        [DataMember(Name = "LoacationIsVisible")]
        public bool LoacationIsVisible { get; set; }
        /// <summary>
        /// The elements are typed as object, so the entries for loc_klassen are not given a fixed
        /// class here.
        /// </summary>
        [DataMember(Name = "loc_klassen")]
        public IList<object> loc_klassen { get; set; }
        [DataMember(Name = "CardIsVisible")]
        public bool CardIsVisible { get; set; }
        [DataMember(Name = "CardNrIsDuty")]
        public bool CardNrIsDuty { get; set; }
        /// <summary>
        /// This is the only member in the class without a DataMember attribute. It is a string that
        /// holds a validation pattern.
        /// </summary>
        public string CardValidationRegex { get; set; }
        [DataMember(Name = "HelperImageIsEnabled")]
        public bool HelperImageIsEnabled { get; set; }
        [DataMember(Name = "LocationSectionIsEnabled")]
        public bool LocationSectionIsEnabled { get; set; }
        [DataMember(Name = "MailAdressIsDuty")]
        public bool MailAdressIsDuty { get; set; }
        /// <summary>
        /// The pattern is held as a string and is not compiled here, so any Regex object for it has
        /// to be built by the code that uses the rules.
        /// </summary>
        [DataMember(Name = "MailAdressValidationRegex")]
        public string MailAdressValidationRegex { get; set; }
        [DataMember(Name = "AddressIsVisible")]
        public bool AddressIsVisible { get; set; }
        [DataMember(Name = "AddressIsDuty")]
        public bool AddressIsDuty { get; set; }
        [DataMember(Name = "AgeVerification")]
        public bool AgeVerification { get; set; }
        [DataMember(Name = "ContractAgreement")]
        public bool ContractAgreement { get; set; }
        [DataMember(Name = "ContractAgreementAGB")]
        public bool ContractAgreementAGB { get; set; }
    }//MTRegistrationRules               
    /// <summary>
    /// A version plus a json_transfer string. The payload is text, so turning it into typed data
    /// takes a second parsing step.
    /// </summary>
    public class Ess_ResponseProjectData : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "json_transfer")]
        public string json_transfer { get; set; }
    }
    /// <summary>
    /// A one-key shape whose single value, d, is a string.
    /// </summary>
    public class Ess_JsonTransferData
    {
        [DataMember(Name = "d")]
        public string d { get; set; }
    }

    /// <summary>
    /// A lookup entry with a value, a label under the key "bez", and an int oid. This class does
    /// not derive from Ess_base.
    /// </summary>
    public class Laender
    {
        [DataMember(Name = "value")]
        public string value { get; set; }
        [DataMember(Name = "bez")]
        public string bez { get; set; }
        [DataMember(Name = "oid")]
        public int oid { get; set; }
    }

    /// <summary>
    /// Carries a single url string.
    /// </summary>
    public class Ess_RegistrationUrlOk : Ess_base
    {
        [DataMember(Name = "url")]
        public string url { get; set; }
    }
    /// <summary>
    /// Carries version and info as plain strings. Nothing in this class compares or parses the
    /// version.
    /// </summary>
    public class Ess_LatestVersionOk : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "info")]
        public string info { get; set; }
    }

    /// <summary>
    /// The same code, title and detail keys as Error_detail, without version or status. This class
    /// does not derive from Ess_base.
    /// </summary>
    public class JsonTransfer
    {
        [DataMember(Name = "code")]
        public int code { get; set; }
        [DataMember(Name = "title")]
        public string title { get; set; }
        [DataMember(Name = "detail")]
        public string detail { get; set; }
    }
    /// <summary>
    /// Has the same shape as Ess_ResponseProjectData, a version plus a json_transfer string, but is
    /// a separate type, so callers can tell the two replies apart by type.
    /// </summary>
    public class Ess_ResponseSendAvatarData : Ess_base
    {
        [DataMember(Name = "version")]
        public string version { get; set; }
        [DataMember(Name = "json_transfer")]
        public string json_transfer { get; set; }
    }
}
