/*
 * Static helpers turn server calendar days into the day-state text the calendar reads, store a
 * user's order profile as JSON in the preferences under its Guid, and move the stored last-update
 * timestamps; FileHelper keeps crash logs in the app data directory. The calendar path runs from a
 * response object through MakeCalendarData2 or MakeCalendarDataJson, and each builder passes
 * display text through ReplaceStringInString to drop double quotes before embedding it.
 * SetLastUpdate(UserItem) reads the stored profile, changes lastupdate and writes it back through
 * SaveEssOrder, so both rely on the Guid key of the preference store. Log file names built by
 * CreateDaylyLogfilename follow the underscore and dash layout that IsLogFile and
 * IsLogFileFromToday split apart again.
 */
using Microsoft.Maui;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Maui.Storage;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

using System.Runtime.Serialization.Json;

using XCalendar.Core.Models;
using XCalendar.Core.Extensions;

namespace VorbestellAPP.Helpers
{
    #region Diverse Helpers ...

    /// <summary>
    /// Has no fields; every member is static and works only on its arguments, the preference store,
    /// App state or device services.
    /// </summary>
    public static class DiverseHelpers
    {
        // Liefert ein Waehrungsymbol
        public static string GetCurrencySymbol(_Amount curreny)
        {
            // A null amount and an amount with a null symbol both fall back to the euro sign, so
            // callers always get a non-null symbol.
            return (curreny?.symbol) ?? "\u20ac";  // €
        }

        /// <summary>
        /// Returns random Base64 text whose length follows from the byte count below, not from
        /// length itself.
        /// </summary>
        public static string ZufallsString(int length)
        {
            // Allocates enough bytes for length six-bit characters, rounded up. For length 10 that
            // is (60 + 7) / 8 = 8 bytes, and Base64 pads 8 bytes to 12 characters, the last being
            // '='. The text can also contain '+' and '/'.
            byte[] data = new byte[(length * 6 + 7) / 8];
            // The bytes come from the cryptographic random generator, which is disposed when the
            // block ends, after the string has been built.
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
                return Convert.ToBase64String(data);
            }
        }

        /// <summary>
        /// Makes a fresh random GUID in the 36-character hyphenated form on each call; nothing is
        /// read from the device, so a caller needing a stable value has to keep the first result.
        /// </summary>
        public static string GetImei()
        {
            return (System.Guid.NewGuid().ToString());
        }


        public static void Vibrate(int secondsToVibrate)
        {
            // Whole seconds only, e.g. 2 gives a two-second vibration.
            var duration = TimeSpan.FromSeconds(secondsToVibrate);

            // Runs on the default MAUI vibration service of the device.
            Vibration.Default.Vibrate(duration); // Microsoft.Maui.Devices
        }


        /// <summary>
        /// Removes the quotes around each listed calendar key. For the date it also drops the quote
        /// that opens the value and the one that closes it before isBooked, so
        /// "date":"X","isBooked" becomes date:X,isBooked. Every Replace works on the whole string,
        /// one after another.
        /// </summary>
        public static String ParceProfileData(String p)
        {
            return p.Replace("\"days\"", "days").Replace("\"date\":\"", "date:").
                Replace("\",\"isBooked\"", ",isBooked").Replace("\"isInvalid\"", "isInvalid").
                Replace("\"noOffer\"", "noOffer").Replace("\"isHoliday\"", "isHoliday").
                Replace("\"isVacation\"", "isVacation").Replace("\"isClosed\"", "isClosed").
                Replace("\"isCancelable\"", "isCancelable").Replace("\"noCatering\"", "noCatering").
                Replace("\"isOrderable\"", "isOrderable").Replace("\"isOfferable\"", "isOfferable").
                Replace("\"displayinweekview\"", "displayinweekview").Replace("\"weekofyear\"", "weekofyear").
                Replace("\"closinggroup\"", "closinggroup").Replace("\"closingdetail\"", "closingdetail").Replace("\"display_order\"", "display_order").Replace("\"display_cancel\"", "display_cancel");
        }


        /// <summary>
        /// Turns the unquoted layout that MakeCalendarDataJson writes back into quoted JSON: keys
        /// get their quotes back, and the date and the four trailing text fields get an opening
        /// quote after their key. The date is closed by the quote put before ",isBooked", and
        /// display_cancel by the quote put before "}," or "}]".
        /// </summary>
        public static String ParceBackProfileData(String p)
        {
            return p.Replace("days", "\"days\"").Replace("date:", "\"date\":\"").
                Replace(",isBooked", "\",\"isBooked\"").Replace("isInvalid", "\"isInvalid\"").
                Replace("noOffer", "\"noOffer\"").Replace("isHoliday", "\"isHoliday\"").
                Replace("isVacation", "\"isVacation\"").Replace("isClosed", "\"isClosed\"").
                Replace("isCancelable", "\"isCancelable\"").Replace("noCatering", "\"noCatering\"").
                Replace("isOrderable", "\"isOrderable\"").Replace("isOfferable", "\"isOfferable\"").
                Replace("displayinweekview", "\"displayinweekview\"").Replace("weekofyear", "\"weekofyear\"").
                Replace("closinggroup:", "\"closinggroup\":\"").Replace(",closingdetail:", "\",\"closingdetail\":\"").Replace(",display_order:", "\",\"display_order\":\"").Replace(",display_cancel:", "\",\"display_cancel\":\"").Replace("},", "\"},").Replace("}]", "\"}]");
        }

        //******************************************************************
        // daten fuer den micallender zurueck liefern
        //******************************************************************
        // camendar data in json umwanden
        public static String MakeCalendarData(Caldays _data)
        {
            // Builds the quoted form {"days" : [ ... ]} from already prepared day items and copies
            // their flags as lowercase true/false. An empty days array gives the empty string.
            // _data and its days are used without a null check, so both must be set.
            if (_data.days.Length > 0)
            {
                StringBuilder json = new StringBuilder();

                string datestr = "";
                // count starts at 1 and is compared with the array length, so the comma separator
                // follows every item except the last; with 3 days the items get ',', ',' and
                // nothing.
                int count = 1;

                // write beginning of JSON object
                json.Append("{\"days\"" + " : [");

                DateTime value;
                // Items are written in array order, so the calendar sees the days in the order the
                // caller stored them.
                foreach (CalDayItem item in _data.days)
                {
                    value = item.date;

                    // ToShortDateString uses the current culture's short date pattern, so the date
                    // text depends on the device's culture settings.
                    datestr = value.ToShortDateString();

                    bool booked = item.isBooked;
                    bool isInvalid = item.isInvalid;


                    bool noOffer = item.noOffer;

                    // For a holiday that has a closing detail, the closing group is cleared on the
                    // item itself, so the caller's object changes too.
                    if (item.isHoliday && !string.IsNullOrEmpty(item.closingdetail))
                        item.closinggroup = "";

                    // Removes every double quote from the detail so the value cannot end its JSON
                    // string early. The detail must not be null, because ReplaceStringInString
                    // calls Split on it.
                    string closingdetail = DiverseHelpers.ReplaceStringInString(item.closingdetail, "", "\"");

                    //Write data into JSON object
                    json.Append("{\"date\"" + ":\"" + datestr + "\",");
                    // bool.ToString gives True or False, and ToLower turns that into the JSON
                    // literals true and false.
                    json.Append("\"isBooked\"" + ":" + item.isBooked.ToString().ToLower() + ",");
                    json.Append("\"isInvalid\"" + ":" + item.isInvalid.ToString().ToLower() + ",");
                    json.Append("\"noOffer\"" + ":" + item.noOffer.ToString().ToLower() + ",");
                    json.Append("\"isHoliday\"" + ":" + item.isHoliday.ToString().ToLower() + ",");
                    json.Append("\"isVacation\"" + ":" + item.isVacation.ToString().ToLower() + ",");
                    json.Append("\"isClosed\"" + ":" + item.isClosed.ToString().ToLower() + ",");
                    json.Append("\"isCancelable\"" + ":" + item.isCancelable.ToString().ToLower() + ",");
                    json.Append("\"noCatering\"" + ":" + (!item.noCatering).ToString().ToLower() + ",");
                    json.Append("\"isOrderable\"" + ":" + item.isOrderable.ToString().ToLower() + ",");
                    json.Append("\"isOfferable\"" + ":" + item.isOfferable.ToString().ToLower() + ",");
                    json.Append("\"displayinweekview\"" + ":" + item.displayinweekview.ToString().ToLower() + ",");
                    // weekofyear is written without quotes, as a JSON number.
                    json.Append("\"weekofyear\"" + ":" + item.weekofyear.ToString() + ",");
                    // closinggroup, display_order and display_cancel are put between quotes as
                    // they are; only closingdetail had its quotes removed above.
                    json.Append("\"closinggroup\"" + ":" + "\"" + item.closinggroup + "\",");
                    json.Append("\"closingdetail\"" + ":" + "\"" + closingdetail + "\",");
                    json.Append("\"display_order\"" + ":" + "\"" + item.display_order + "\",");
                    // The closing brace gets a trailing comma only while count is below the number
                    // of days.
                    json.Append("\"display_cancel\"" + ":" + "\"" + item.display_cancel + "\"}" + (count < _data.days.Length ? "," : ""));

                    count++;
                }

                // finish JSON structure
                json.Append("]}");
                // The result is a single JSON object whose days array holds one object per item.
                return json.ToString();
            }
            else
            {
                // Returned when there are no days, the same value as the other builders give for
                // no data.
                return ("");
            }

        }  // MakeCalendarData()
        //------------------------------------------

        // calendar data in json
        public static String MakeCalendarData2(Ess_ResponserCalendarData _data)
        {
            // Turns raw server day items into the quoted layout of MakeCalendarData and derives
            // booked, invalid and no-offer from the order quantity and orderability. Null data, a
            // null items array or an empty one give the empty string. Any exception, such as a
            // date DateTime.Parse cannot read, is logged, and the empty string is returned for the
            // whole calendar.
            try
            {
                if (_data != null)
                {
                    // items?.Length is null when items is null, and null > 0 is false, so a
                    // missing array takes the empty-string path.
                    if (_data.items?.Length > 0)
                    {
                        string datestr;
                        bool booked;
                        bool isInvalid;
                        bool noOffer;
                        DateTime value;

                        // size is the item total, used below to leave the comma off the last item.
                        int size = _data.items.Length;

                        int count = 1;

                        StringBuilder json = new StringBuilder();
                        // write beginning of JSON object
                        json.Append("{\"days\"" + " : [");

                        // Set on every item before it is read, so no value carries over from the
                        // previous day.
                        bool orderable = false;
                        // Items are written in the order the server sent them.
                        foreach (var item in _data.items)
                        {
                            datestr = item.date;

                            // The server date is parsed with the current culture and written again
                            // in its short date form; an unreadable date throws and ends the
                            // conversion in the catch below.
                            value = DateTime.Parse(datestr);
                            datestr = value.ToShortDateString();

                            // Without catering a day cannot be ordered. This changes isorderable
                            // on the item itself and has to come before orderable is derived
                            // below.
                            if (!item.hascatering)
                            {
                                item.isorderable = false;
                            }
                            string closingdetail = "";
                            // The text shown for the day is chosen in this order: display_text if
                            // set; otherwise, for an ordered day, order_desc, then closingdetail,
                            // then the fixed German text saying a meal was ordered; for a day with
                            // no order, closingdetail as it is. E.g. order_qty 2 with no
                            // display_text, order_desc or closingdetail gives the fixed text.
                            if (string.IsNullOrEmpty(item.display_text))
                            {
                                if (item.order_qty > 0)
                                {
                                    if (string.IsNullOrEmpty(item.order_desc))
                                    {
                                        if (string.IsNullOrEmpty(item.closingdetail))
                                            closingdetail = "Ein Essen wurde bestellt";
                                        else
                                            closingdetail = item.closingdetail;
                                    }
                                    else
                                        closingdetail = item.order_desc;
                                }
                                else
                                    closingdetail = item.closingdetail;
                            }
                            else
                                closingdetail = item.display_text;


                            // Double quotes are removed from the chosen text. If that text is null
                            // (no display_text, order_qty 0 and no closingdetail), Split throws
                            // and the catch returns the empty string for the whole calendar.
                            closingdetail = DiverseHelpers.ReplaceStringInString(closingdetail, "", "\"");

                            // The holiday check reads the item's own closingdetail, not the text
                            // chosen above.
                            if (item.isholiday && !string.IsNullOrEmpty(item.closingdetail))
                                item.closinggroup = "";


                            // Any positive order quantity counts as booked, e.g. order_qty 1; 0 or
                            // less does not.
                            booked = (item.order_qty <= 0)?false:true;
                            if (booked)
                                orderable = false;
                            else
                                orderable = item.isorderable;

                            // isInvalid is true only when the day is neither booked nor orderable:
                            // booked gives false, not booked but orderable gives false, and not
                            // booked and not orderable (e.g. no catering) gives true. noOffer is
                            // just the negation of booked.
                            isInvalid = !((booked) ? true : (orderable));
                            noOffer = !booked;


                            //Write data into JSON object
                            json.Append("{\"date\"" + ":\"" + datestr + "\",");
                            json.Append("\"isBooked\"" + ":" + booked.ToString().ToLower() + ",");
                            json.Append("\"isInvalid\"" + ":" + isInvalid.ToString().ToLower() + ",");
                            json.Append("\"noOffer\"" + ":" + noOffer.ToString().ToLower() + ",");
                            json.Append("\"isHoliday\"" + ":" + item.isholiday.ToString().ToLower() + ",");
                            json.Append("\"isVacation\"" + ":" + item.isvacation.ToString().ToLower() + ",");
                            json.Append("\"isClosed\"" + ":" + item.isclosed.ToString().ToLower() + ",");
                            json.Append("\"isCancelable\"" + ":" + item.iscancelable.ToString().ToLower() + ",");
                            // noCatering is written as the negation of hascatering, and
                            // isOfferable carries hasmenuoffer.
                            json.Append("\"noCatering\"" + ":" + (!item.hascatering).ToString().ToLower() + ",");
                            json.Append("\"isOrderable\"" + ":" + item.isorderable.ToString().ToLower() + ",");
                            json.Append("\"isOfferable\"" + ":" + item.hasmenuoffer.ToString().ToLower() + ",");
                            json.Append("\"displayinweekview\"" + ":" + item.displayinweekview.ToString().ToLower() + ",");
                            json.Append("\"weekofyear\"" + ":" + item.weekofyear.ToString() + ",");
                            json.Append("\"closinggroup\"" + ":" + "\"" + item.closinggroup + "\",");
                            json.Append("\"closingdetail\"" + ":" + "\"" + closingdetail + "\",");
                            // With a deadline, its order and cancel dates become display_order and
                            // display_cancel; without one both are empty strings.
                            if (item.deadline != null)
                            {
                                json.Append("\"display_order\"" + ":" + "\"" + item.deadline.order_date + "\",");
                                // Only the last item, where count equals size, is closed without a
                                // trailing comma.
                                if (count < size)
                                {
                                    json.Append("\"display_cancel\"" + ":" + "\"" + item.deadline.cancel_date + "\"},");
                                }
                                else
                                    json.Append("\"display_cancel\"" + ":" + "\"" + item.deadline.cancel_date + "\"}");
                            }
                            else
                            {
                                // Empty values keep the same keys as the deadline branch, so every
                                // day object has the same shape.
                                json.Append("\"display_order\"" + ":" + "\"" + "" + "\",");
                                if (count < size)
                                {
                                    json.Append("\"display_cancel\"" + ":" + "\"" + "" + "\"},");
                                }
                                else
                                    json.Append("\"display_cancel\"" + ":" + "\"" + "" + "\"}");
                            }
                            // count moves on after each item, whichever branch wrote its end.
                            count++;
                        }

                        // finish JSON structure
                        json.Append("]}");
                        // Returns the full quoted JSON text for all items.
                        return json.ToString();
                    } //_data.items?.Length>0
                } // _data != null)
                // Reached for null data, a null items array or an empty one.
                return ("");
            }
            catch (Exception ex)
            {
                // Only the exception message and the method name are logged; the method then
                // returns the empty string.
                ErrorLogger.ShowError(ex.Message, " MakeCalendarData2");
            }
            return ("");

        } // MakeCalendarData

        //------------------------------------------

        // calendar data in json
        public static String MakeCalendarDataJson(Ess_ResponserCalendarData _data)
        {
            // Derives day states the same way as MakeCalendarData2 but writes an unquoted layout,
            // days : [{date:...,isBooked:...}], with neither keys nor values in quotes;
            // ParceBackProfileData turns this layout into quoted JSON. Unlike MakeCalendarData2 it
            // does not clear closinggroup for holidays. Null or empty input gives the empty
            // string, and exceptions are logged and give it too.
            try {
                if (_data != null) {
                    if (_data.items?.Length > 0) {
                        string datestr;
                        bool booked;
                        bool isInvalid;
                        bool noOffer;
                        DateTime value;

                        // size is the item total, compared with count to leave the comma off the
                        // last item.
                        int size = _data.items.Length;
                        int count = 1;
                        bool orderable;

                        StringBuilder json = new StringBuilder();
                        // write beginning of JSON object
                        json.Append("{days : [");

                        foreach (var item in _data.items) {
                            datestr = item.date;

                            // Parsed with the current culture and written again as its short date;
                            // an unreadable date throws into the catch below.
                            value = DateTime.Parse(datestr);
                            datestr = value.ToShortDateString();

                            // Clears isorderable on the item itself when there is no catering,
                            // before orderable is derived from it.
                            if (!item.hascatering) {
                                item.isorderable = false;
                            }

                            // Any positive order quantity counts as booked.
                            booked = (item.order_qty <= 0) ? false : true;
                            if (booked)
                                orderable = false;
                            else
                                orderable = item.isorderable;

                            // Invalid only when the day is neither booked nor orderable; noOffer
                            // is the negation of booked, as in MakeCalendarData2.
                            isInvalid = !((booked) ? true : (orderable));
                            noOffer = !booked;


                            //Write data into JSON object
                            json.Append("{date:" + datestr + ",");
                            json.Append("isBooked:" + booked.ToString().ToLower() + ",");
                            json.Append("isInvalid:" + isInvalid.ToString().ToLower() + ",");
                            json.Append("noOffer:" + noOffer.ToString().ToLower() + ",");
                            json.Append("isHoliday:" + item.isholiday.ToString().ToLower() + ",");
                            json.Append("isVacation:" + item.isvacation.ToString().ToLower() + ",");
                            json.Append("isClosed:" + item.isclosed.ToString().ToLower() + ",");
                            json.Append("isCancelable:" + item.iscancelable.ToString().ToLower() + ",");
                            json.Append("noCatering:" + (!item.hascatering).ToString().ToLower() + ",");
                            json.Append("isOrderable:" + item.isorderable.ToString().ToLower() + ",");
                            json.Append("isOfferable:" + item.hasmenuoffer.ToString().ToLower() + ",");
                            json.Append("displayinweekview:" + item.displayinweekview.ToString().ToLower() + ",");
                            json.Append("weekofyear:" + item.weekofyear.ToString() + ",");
                            // closinggroup is written as it is; only closingdetail has its double
                            // quotes removed below.
                            json.Append("closinggroup:" + item.closinggroup + ",");
                            string closingdetail = "";
                            // Same text priority as in MakeCalendarData2: display_text, then for
                            // ordered days order_desc, closingdetail or the fixed text, and for
                            // other days closingdetail.
                            if (string.IsNullOrEmpty(item.display_text)) {
                                if (item.order_qty > 0) {
                                    if (string.IsNullOrEmpty(item.order_desc)) {
                                        if (string.IsNullOrEmpty(item.closingdetail))
                                            closingdetail = "Ein Essen wurde bestellt";
                                        else
                                            closingdetail = item.closingdetail;
                                    }
                                    else
                                        closingdetail = item.order_desc;
                                }
                                else
                                    closingdetail = item.closingdetail;
                            }
                            else
                                closingdetail = item.display_text;


                            // A null chosen text makes Split throw here, and the catch returns the
                            // empty string for the whole calendar.
                            closingdetail = DiverseHelpers.ReplaceStringInString(closingdetail, "", "\"");

                            json.Append("closingdetail:" + closingdetail + ",");
                            // With a deadline its order and cancel dates are written; otherwise
                            // the keys stay with nothing after the colon.
                            if (item.deadline != null) {
                                json.Append("display_order:" + item.deadline.order_date + ",");
                                // Only the last item, where count equals size, is closed without a
                                // trailing comma.
                                if (count < size) {
                                    json.Append("display_cancel:" + item.deadline.cancel_date + "},");
                                }
                                else
                                    json.Append("display_cancel:" + item.deadline.cancel_date + "}");
                            }
                            else {
                                // Without a deadline the key is followed directly by a comma or a
                                // closing brace.
                                json.Append("display_order:,");
                                if (count < size) {
                                    json.Append("display_cancel:},");
                                }
                                else
                                    json.Append("display_cancel:}");
                            }
                            // count moves on after each item, whichever branch wrote its end.
                            count++;
                        }

                        // finish JSON structure
                        json.Append("]}");
                        // Returns the unquoted layout for all items.
                        return json.ToString();
                    } //_data.items?.Length>0
                } // _data != null)
                return ("");
            }
            catch (Exception ex) {
                // Only the message and the method name are logged; the method then returns the
                // empty string.
                ErrorLogger.ShowError(ex.Message, " MakeCalendarDataJson");
            }
            return ("");

        } // MakeCalendarDataJson


        // Fehlerdetails aus dem Json lesen
        public static Error_detail GetDetailError(String Error)
        {
            // Parses the error text as JSON into an Error_detail through SerializeJsonData and
            // returns the result. An empty string returns null. A null string or a parse failure
            // lands in the catch, is logged with the raw text, and also returns null.
            try
            {
                if (Error.Length > 0)
                {
                    SerializeJsonData<Error_detail> jd = new SerializeJsonData<Error_detail>(Error);
                    if (jd != null)
                    {
                        return (jd.deserializedData);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The raw error text is logged along with the message, so the JSON that failed to
                // parse can be seen.
                ErrorLogger.ShowErrorLog(true, ex.Message + System.Environment.NewLine + "Error=" + Error,
                                          "GetDetailError", "DiverseHelpers");
            }
            // Shared result for empty input and for every failure.
            return(null);
        }  // GetDetailError()####################################

        //******************************************************************
        // daten fuer den micallender zurueck liefern ende
        //******************************************************************
        //#######################################
        public static String ReplaceStringInString(String s, String replace, String splitstring)
        {
            // Splits s at every occurrence of splitstring and joins the non-empty pieces with
            // replace, so with replace "" it removes splitstring: a"b"c gives abc. Empty pieces,
            // from a leading separator or two adjacent ones, are skipped together with the replace
            // that would follow them. s must not be null.
            String retString = "";
            String[] splits = s.Split(splitstring);
            // Anzahl der gefundenen Teile
            int length = splits.GetLength(0);
            // length is 1 when splitstring does not occur, and then s is returned as it is.
            if (length > 1)
            {
                // x counts the pieces from 1, including empty ones, so it always matches the
                // position in splits.
                int x = 1;
                foreach (String split in splits)
                {
                    if (!String.IsNullOrEmpty(split))
                    {
                        // replace follows every non-empty piece except the last one in the array;
                        // a trailing separator leaves an empty last piece, so replace then ends
                        // the result.
                        if (x < length)
                            retString = retString + split + replace;
                        else
                            retString = retString + split;
                    }
                    x++;
                } // foreach
            }
            else
                retString = s;
            // Returns s itself when nothing was split.
            return (retString);
        }   // ReplaceStringInString()
        //#######################################

        //##############################################################
        // Daten des Ess_Order Objektes in ein Preference ablegen
        // der Key ist Guid und wird im Konstruktor von UserItem erzeugt
        //##############################################################
        public static void SaveEssOrder(Ess_order deserializedGuidData)
        {
            // Writes the profile by hand as a JSON object into the preferences under its Guid and
            // replaces any earlier entry. It runs only when the preference store already holds at
            // least one key, so nothing is saved into an empty store. When the new data has no
            // profile image and the stored entry has one, the stored image and hash are kept.
            // Errors are logged and not passed on.
            try
            {
                if (DictionaryHelper.CountPreferenceKeys() > 0)
                {
                    String profilbase64 = null;
                    String profilbase64Hash = "";
                    // Reads the entry already stored under this Guid, only to recover its profile
                    // image and hash.
                    if (DictionaryHelper.CheckIfParamExist(deserializedGuidData.Guid))
                    {
                        SerializeJsonData<Ess_order> jd = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(deserializedGuidData.Guid));
                        if (jd != null)
                        {
                            // profilbase64 stays null when no entry exists or the stored entry has
                            // no image, which picks the first branch further down.
                            profilbase64 = jd.deserializedData.profilimage;
                            profilbase64Hash = jd.deserializedData.profilimagehash;
                        }
                    }

                    if (deserializedGuidData != null)
                    {
                        StringBuilder json = new StringBuilder();
                        json.Append("{");
                        // Free-text values go through DictionaryHelper.JsonText before being
                        // quoted; typ, security, the image and its hash are put between quotes
                        // without it.
                        json.Append("\"user\":\"" + DictionaryHelper.JsonText(deserializedGuidData.user) + "\",");
                        json.Append("\"pnr\":\"" + DictionaryHelper.JsonText(deserializedGuidData.pnr) + "\",");
                        json.Append("\"typ\":\"" + deserializedGuidData.typ + "\",");
                        json.Append("\"security\":\"" + deserializedGuidData.security + "\",");
                        // staysigned and menuplanbuttonvisible are written as bare JSON booleans.
                        json.Append("\"staysigned\":" + deserializedGuidData.staysigned.ToString().ToLower() + ",");
                        json.Append("\"Guid\":\"" + DictionaryHelper.JsonText(deserializedGuidData.Guid) + "\",");
                        json.Append("\"Token\":\"" + DictionaryHelper.JsonText(deserializedGuidData.Token) + "\",");
                        json.Append("\"Url\":\"" + DictionaryHelper.JsonText(deserializedGuidData.Url) + "\",");
                        json.Append("\"customername\":\"" + DictionaryHelper.JsonText(deserializedGuidData.customername) + "\",");
                        json.Append("\"projectname\":\"" + DictionaryHelper.JsonText(deserializedGuidData.projectname) + "\",");
                        json.Append("\"locationname\":\"" + DictionaryHelper.JsonText(deserializedGuidData.locationname) + "\",");
                        json.Append("\"locationshort\":\"" + DictionaryHelper.JsonText(deserializedGuidData.locationshort) + "\",");
                        json.Append("\"classname\":\"" + DictionaryHelper.JsonText(deserializedGuidData.classname) + "\",");
                        json.Append("\"groupname\":\"" + DictionaryHelper.JsonText(deserializedGuidData.groupname) + "\",");
                        // qrcardEnabled, eBonEnabled, profilimageAllowed, projectwithpermissions
                        // and projectisinmeintenance are written as quoted lowercase strings such
                        // as "true", unlike the bare booleans.
                        json.Append("\"qrcardEnabled\":\"" + deserializedGuidData.qrcardEnabled.ToString().ToLower() + "\",");
                        json.Append("\"eBonEnabled\":\"" + deserializedGuidData.eBonEnabled.ToString().ToLower() + "\",");
                        json.Append("\"cardnr\":\"" + DictionaryHelper.JsonText(deserializedGuidData.cardnr) + "\",");
                        json.Append("\"leasetimesec\":\"" + DictionaryHelper.JsonText(deserializedGuidData.leasetimesec) + "\",");
                        // The leasedateutc value is stored under the key leasedate.
                        json.Append("\"leasedate\":\"" + DictionaryHelper.JsonText(deserializedGuidData.leasedateutc) + "\",");
                        json.Append("\"version\":\"" + DictionaryHelper.JsonText(deserializedGuidData.version) + "\",");
                        json.Append("\"daystates\":\"" + DictionaryHelper.JsonText(deserializedGuidData.daystates) + "\",");
                        json.Append("\"profilimageAllowed\":\"" + deserializedGuidData.profilimageAllowed.ToString().ToLower() + "\",");
                        json.Append("\"projectwithpermissions\":\"" + deserializedGuidData.projectwithpermissions.ToString().ToLower() + "\",");
                        json.Append("\"projectisinmeintenance\":\"" + deserializedGuidData.projectisinmeintenance.ToString().ToLower() + "\",");
                        json.Append("\"avatar_write_securecode\":\"" + DictionaryHelper.JsonText(deserializedGuidData.avatar_write_securecode) + "\",");
                        // A missing lastupdate is filled with the current UTC time as yyyy-MM-dd
                        // HH:mm:ss, the format SetLastUpdate writes and parses.
                        json.Append("\"lastupdate\":\"" + (deserializedGuidData.lastupdate ?? DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")) + "\",");

                        json.Append("\"menuplanbuttonvisible\":" + deserializedGuidData.menuplanbuttonvisible.ToString().ToLower() + ",");
                        json.Append("\"menuplanhref\":\"" + DictionaryHelper.JsonText(deserializedGuidData.menuplanhref) + "\",");
                        json.Append("\"menuplanorientation\":\"" + DictionaryHelper.JsonText(deserializedGuidData.menuplanorientation) + "\",");
                        json.Append("\"menuplandescription\":\"" + DictionaryHelper.JsonText(deserializedGuidData.menuplandescription) + "\",");

                        json.Append("\"menuplanbuttonimage\":\"" + DictionaryHelper.JsonText(deserializedGuidData.menuplanbuttonimage) + "\",");

                        // With no stored image, the new image and hash are written even when null;
                        // a null string adds nothing between the quotes.
                        if (profilbase64 == null)
                        {
                            json.Append("\"profilimage\":\"" + deserializedGuidData.profilimage + "\",");
                            json.Append("\"profilimagehash\":\"" + deserializedGuidData.profilimagehash + "\"");
                        }
                        else
                        {
                            // A new image always wins over the stored one.
                            if (deserializedGuidData.profilimage != null)
                            {
                                json.Append("\"profilimage\":\"" + deserializedGuidData.profilimage + "\",");
                                json.Append("\"profilimagehash\":\"" + deserializedGuidData.profilimagehash + "\"");
                            }
                            else
                            {
                                // Reached only when the new profile has no image but the stored
                                // one does, so a save without an image keeps the saved picture.
                                json.Append("\"profilimage\":\"" + profilbase64 + "\",");
                                json.Append("\"profilimagehash\":\"" + profilbase64Hash + "\"");
                            }
                        }
                        // profilimagehash is the last member, so no comma comes before the closing
                        // brace.
                        json.Append("}");
                        String ret = json.ToString();
                        // in preference für den nächsten Start merken
                        // Guid ist der Key des Preference
                        DictionaryHelper.WriteToPreference(deserializedGuidData.Guid, ret);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "SaveEssOrder", "DiverseHelpers");
            }

        } // SaveEssOrder to Prefences

        //--------------
        public static void SetLastUpdate(UserItem item, Double addminuten)
        {
            // Loads the stored profile for item.Key, moves its lastupdate and saves it back
            // through SaveEssOrder, so the change survives a restart. A missing timestamp becomes
            // one hour before now in UTC; otherwise the stored value is shifted by addminuten,
            // e.g. 10:00:00 with -5 becomes 09:55:00. Any failure, including a timestamp that
            // cannot be parsed, is logged and nothing is saved.
            try
            {
                SerializeJsonData<Ess_order> jd = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(item.Key));
                if (jd != null)
                {
                    // immer den letzten Zeitpunkt des Updates angeben

                    if (jd.deserializedData.lastupdate == null)
                    {
                        jd.deserializedData.lastupdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        // Parsed without a fixed format and written back as yyyy-MM-dd HH:mm:ss;
                        // no UTC conversion is applied here, unlike the default above.
                        DateTime dt = DateTime.Parse(jd.deserializedData.lastupdate);
                        dt = dt.AddMinutes(addminuten);
                        jd.deserializedData.lastupdate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    // SaveEssOrder stores under the profile's own Guid and keeps the stored
                    // profile image when the loaded data lacks one.
                    DiverseHelpers.SaveEssOrder(jd.deserializedData);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "SetLastUpdate", "DiverseHelper");
            }

        } // SetLastUpdate()

        //---------------
        public static String SetLastUpdate(Ess_order _userData, Double addminuten)
        {
            // immer den letzten Zeitpunkt des Updates angeben
            if (_userData != null)
            {
                // Same rule as the overload above, but it only changes the passed object in memory
                // and returns the new value; nothing is written to the preferences.
                if (_userData.lastupdate == null)
                {
                    _userData.lastupdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    // A value that cannot be parsed throws out of this method, as nothing here
                    // catches it.
                    DateTime dt = DateTime.Parse(_userData.lastupdate);
                    dt = dt.AddMinutes(addminuten);
                    _userData.lastupdate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                }
                return (_userData.lastupdate);
            }
            // Without a profile the default of one hour before now in UTC is returned and nothing
            // is stored.
            return DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");

        } // SetLastUpdate()

        //---------------------------------------
        // useritem in führung werden die lastupdate gespeichert
        public static String SetLastUpdate(String lupdate, Double addminuten)
        {
            // Returns a timestamp 11 minutes before the given one, or before now in UTC when it is
            // empty; e.g. 10:00:00 becomes 09:49:00.
            DateTime dt;

            if (String.IsNullOrEmpty(lupdate))
            {
                dt = DateTime.Now.ToUniversalTime().AddMinutes(-11);  // geänder am 13.05.2024
            }
            else
            {
                // A value that cannot be parsed throws out of this method, as nothing here catches
                // it.
                dt = DateTime.Parse(lupdate);
                dt = dt.AddMinutes(-11); // geänder am 13.05.2024
            }

            // Same yyyy-MM-dd HH:mm:ss format the other overloads write.
            return dt.ToString("yyyy-MM-dd HH:mm:ss");

        } // SetLastUpdate()

        //--------------------------
        /// <summary>
        /// Puts page between the address of startUrl and its query (the session token), so the
        /// page opens inside the customer's session.
        /// </summary>
        public static string GenerateSecureLink(string startUrl, string page)
        {
            // Only the first '?' starts the query; e.g. startUrl base/app/?t=1 with page order
            // gives base/app/order?t=1.
            int q = startUrl.IndexOf('?');
            string basis = q < 0 ? startUrl : startUrl.Substring(0, q);
            // Trailing slashes of the address part are trimmed so exactly one slash comes before
            // page; without a '?', page is simply appended.
            return basis.TrimEnd('/') + "/" + page + (q < 0 ? "" : startUrl.Substring(q));
        }

        public static XCalendar.Core.Models.BestellCommandData ConvertTo(BestellCommandData x)
        {
            // Copies the profile of the app's own BestellCommandData field by field into a new
            // XCalendar.Core Ess_order and wraps it with the same WKCounter. x and its
            // data_ess_order must not be null. A field added to either profile type is lost in
            // this copy unless it is added here too.
            return new XCalendar.Core.Models.BestellCommandData(new XCalendar.Core.Models.Ess_order
            {
                user = x.data_ess_order.user,
                pnr = x.data_ess_order.pnr,
                typ = x.data_ess_order.typ,
                security = x.data_ess_order.security,
                staysigned = x.data_ess_order.staysigned,
                Guid = x.data_ess_order.Guid,
                Token = x.data_ess_order.Token,
                Url = x.data_ess_order.Url,
                customername = x.data_ess_order.customername,
                projectname = x.data_ess_order.projectname,
                locationname = x.data_ess_order.locationname,
                locationshort = x.data_ess_order.locationshort,
                groupname = x.data_ess_order.groupname,
                cardnr = x.data_ess_order.cardnr,
                leasetimesec = x.data_ess_order.leasetimesec,
                leasedate = x.data_ess_order.leasedate,
                leasedateutc = x.data_ess_order.leasedateutc,
                qrcardEnabled = x.data_ess_order.qrcardEnabled,
                classname = x.data_ess_order.classname,
                eBonEnabled = x.data_ess_order.eBonEnabled,
                menuplanbuttonvisible = x.data_ess_order.menuplanbuttonvisible,
                menuplanhref = x.data_ess_order.menuplanhref,
                menuplanorientation = x.data_ess_order.menuplanorientation,
                menuplandescription = x.data_ess_order.menuplandescription,

                profilimage = x.data_ess_order.profilimage,
                profilimagehash = x.data_ess_order.profilimagehash,
                projectwithpermissions = x.data_ess_order.projectwithpermissions,
                profilimageAllowed = x.data_ess_order.profilimageAllowed,
                projectisinmeintenance = x.data_ess_order.projectisinmeintenance,
                avatar_write_securecode = x.data_ess_order.avatar_write_securecode,
                version = x.data_ess_order.version,
                daystates = x.data_ess_order.daystates,
                lastupdate = x.data_ess_order.lastupdate,
                menuplanbuttonimage = x.data_ess_order.menuplanbuttonimage
            },
                 x.WKCounter);
        }
    }


    #endregion


    #region FileHelper

    /// <summary>
    /// Every name passed in is resolved under the MAUI app data directory through GetFilePath;
    /// several members catch all exceptions and return an empty or false result instead.
    /// </summary>
    public class FileHelper : IFileHelper  // https://docs.microsoft.com/en-us/xamarin/xamarin-forms/data-cloud/data/files
    {
        public bool Exists(string filename)
        {
            // Checks the resolved path, so a bare file name is looked up in the app data
            // directory.
            return File.Exists(GetFilePath(filename));
        }

        public void WriteText(string filename, string text)
        {
            // Overwrites the whole file and ends the text with a line break; AppendText adds the
            // same break, so each call leaves whole lines.
            File.WriteAllText(GetFilePath(filename), text + Environment.NewLine);
        }

        public string ReadText(string filename)
        {
            // Stays empty when reading fails, so a missing or unreadable file looks the same as an
            // empty one.
            string text = "";
            try
            {
                text = File.ReadAllText(GetFilePath(filename));
            }
            catch (Exception /*ex*/)
            {
            }
            return (text);
        }

        public void AppendText(string filename, string text)
        {
            // Creates the file if it does not exist yet.
            File.AppendAllText(GetFilePath(filename), text + Environment.NewLine);
        }

        public IEnumerable<string> GetFiles()
        {
            // Returns full paths, not bare names, of the files directly in the app data directory.
            return Directory.GetFiles(GetDocsPath());
        }

        public void Delete(string filename)
        {
            try

            {
                // Errors are ignored; File.Delete itself does nothing when the file does not
                // exist.
                File.Delete(GetFilePath(filename));
            }
            catch (Exception /*ex*/)
            {
            }
        }

        public string GetFilePath(string filename)
        {
            string filepath = "";
            try
            {
                GetDocsPath();
                // Path.Combine throws on a null name, which here gives the empty string instead.
                filepath = Path.Combine(GetDocsPath(), filename);
            }
            catch (Exception /*ex*/)
            {
            }
            return (filepath);
        }

        public string GetFileName(string filename)
        {
            string _filename = "";
            try
            {
                // Any exception gives the empty string.
                _filename = Path.GetFileName(filename);
            }
            catch (Exception /*ex*/)
            {
            }
            return (_filename);
        }

        public string GetExtension(string filename)
        {
            string _extension = "";
            try
            {
                // Includes the leading dot, e.g. .log; any exception gives the empty string.
                _extension = Path.GetExtension(filename);
            }
            catch (Exception /*ex*/)
            {
            }
            return (_extension);
        }

        public bool TestIfSDCard()
        {
            // Always reports that no SD card is in use.
            return false;
        }

        /// <summary>
        /// Builds Crash_&lt;OS&gt;_&lt;security&gt;_&lt;yyyy-MM-dd&gt;, then -&lt;version&gt; when
        /// App.LogFileVersion is not 0, then .log; e.g. OS code XYZ, security abc and version 2
        /// give Crash_XYZ_abc_&lt;day&gt;-2.log. The day is taken in UTC, so the name changes at
        /// UTC midnight.
        /// </summary>
        public string CreateDaylyLogfilename()
        {
            String delimeter = "_";
            // hole den heutigen Tag
            DateTime today = DateTime.Now;
            today = today.ToUniversalTime();
            String day = today.ToString("yyyy-MM-dd");

            // Version der Logfile anhängen
            String version = "";
            if (!App.LogFileVersion.Equals(0.0))
            {
                version = "-" + App.LogFileVersion.ToString();
            }

            String opsys = App.GetDeviceType(DeviceInfo.Platform.ToString());
            if (!String.IsNullOrEmpty(opsys))
            {
                if (opsys.Length >= 3)
                    opsys = opsys.Substring(0, 3).ToUpper();
            }
            // geaendert am 2.5.2022 for security_value se headerentry !! check for null
            if (string.IsNullOrEmpty(App.security_value))
            {
                // Runs only when security_value is missing, so a value is in place before it goes
                // into the name.
                DictionaryHelper.MakeSecurityIfNeeded(); // es muss ein security_value - 3 stellig - geben
            }

            // The OS part comes from GetOpSysShort, the same code IsLogFile compares against.
            return "Crash" + delimeter

                + GetOpSysShort() + delimeter

                + App.security_value + delimeter

                + day + version + ".log";

        } // CreateDaylyLogfilename()

        //----------------
        // 3 stellige OpSys ermitteln
        public string GetOpSysShort()
        {
            // APP is kept when the device type is null, empty or shorter than three characters;
            // otherwise its first three letters in upper case are used.
            String opsys = "APP";
            String opsys_full = App.GetDeviceType(DeviceInfo.Platform.ToString());
            // nur falsl es nicht null ist
            if (!String.IsNullOrEmpty(opsys_full))
            {
                if (opsys_full.Length >= 3)
                    opsys = opsys_full.Substring(0, 3).ToUpper();
            }
            return (opsys);
        }

        //-----------------
        public bool IsLogFileFromToday(string filename)
        {
            // Drops the last four characters as the extension, takes the text after the last '_'
            // and compares its first three '-' parts with today's UTC date, so a version suffix is
            // ignored: Crash_XYZ_abc_<day>-2 splits into the day's three parts plus 2. Names
            // shorter than four characters, or with fewer than three '_' or '-' parts, give false.
            try
            {
                // hole den heutigen Tag
                DateTime today = DateTime.Now;
                today = today.ToUniversalTime();
                String day = today.ToString("yyyy-MM-dd");

                String _filename = filename;
                Int32 len = _filename.Length - 4;
                String withoutExtension = _filename.Substring(0, len);
                String[] splits = withoutExtension.Split('_');

                if (splits.Length >= 3)
                {
                    // The last '_' part holds the date and any version suffix.
                    String[] datum = splits[splits.Length - 1].Split('-');
                    if (datum.Length >= 3)
                    {
                        string datum_from_filename = datum[0] + "-" + datum[1] + "-" + datum[2];
                        return datum_from_filename.Equals(day);
                    }
                }
            }
            catch (Exception /*ex*/)
            {
            }
            return (false);
        }  // IsLogFileFromToday()

        //-------------------
        public bool IsLogFile(string filename)
        {
            try
            {
                // Accepts a path or a bare name, because only the file name part is checked.
                String _filename = GetFileName(filename);
                String extension = GetExtension(_filename);
                if (!String.IsNullOrEmpty(extension))
                {
                    // The extension comparison is case-sensitive, so .LOG does not count.
                    if (extension.Equals(".log"))
                    {
                        Int32 len = _filename.Length - 4;
                        String withoutExtension = _filename.Substring(0, len);
                        String[] splits = withoutExtension.Split('_');

                        if (splits.Length >= 3)
                        {
                            // Only the Crash prefix and this device's OS code are checked; the
                            // date is left to IsLogFileFromToday, so logs of other days from the
                            // same OS also pass.
                            if (splits[0].Equals("Crash"))
                            {
                                // den zweiten Code prüfen
                                if (splits[1].Equals(GetOpSysShort()))
                                {
                                    // die Timestamp hat immer '-' -Trennung der Wert, Prüfung auf das Datum, wurde bereits vorher gemacht
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }  // IsLogFile()
        //---------------------

        //-------------------
        // Daten der Logdatei aufbereiten
        public string CreateLogString(String func, String pos, String message)
        {
            // Builds a header line with time, function, position and app version, a line with
            // device make, model, idiom, platform and OS version, then the message. The timestamp
            // is local time, while the log file name uses the UTC day.
            String manufacturer = DeviceInfo.Manufacturer;
            String model = DeviceInfo.Model;
            String device = manufacturer + " " + model;
            // new Version throws if the tracked version text is not in dotted numeric form, and
            // nothing here catches it.
            Version vers = new Version(VersionTracking.CurrentVersion);
            String vt = "";
            if (vers != null)
            {
                vt = vers.ToString();
            }

            // hole die Zeit für die Meldung
            String _message = "Datum:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ";
            _message += "Function:" + func + " Position:" + pos + " Version:" + vt + Environment.NewLine;
            _message += "Geraet:" + device +
                        " Art:" + DeviceInfo.Idiom.ToString() +
                        " Betriebssystem:" + DeviceInfo.Platform.ToString() +
                        " " + DeviceInfo.Version.ToString() +
                        Environment.NewLine;
            _message += message;

            return _message;
        }  // CreateLogString()


        /// <summary>
        /// Same header as the overload above, with an extra line for the project number and
        /// customer name before the message.
        /// </summary>
        public string CreateLogString(String func, String pos, String message, String ProjectNr, String Customername)
        {
            String manufacturer = DeviceInfo.Manufacturer;
            String model = DeviceInfo.Model;
            String device = manufacturer + " " + model;
            Version vers = new Version(VersionTracking.CurrentVersion);
            String vt = "";
            if (vers != null)
            {
                vt = vers.ToString();
            }

            // hole die Zeit für die Meldung
            String _message = "Datum:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ";
            _message += "Function:" + func + " Position:" + pos + " Version:" + vt + Environment.NewLine;
            _message += "Geraet:" + device +
                        " Art:" + DeviceInfo.Idiom.ToString() +
                        " Betriebssystem:" + DeviceInfo.Platform.ToString() +
                        " " + DeviceInfo.Version.ToString() +
                        Environment.NewLine;

            // This extra line comes right before the message, after the device line.
            _message += "ProjektNr:" + ProjectNr + " Customername:" + Customername + Environment.NewLine;
            _message += message;

            return _message;
        }  // CreateLogString()


        //-----------------------------
        // lade die logfile vom aktuellen Tag
        public void ReadActualLogFile()
        {
            // Building today's name may set App.security_value through CreateDaylyLogfilename; the
            // file is opened only when it exists.
            String filename = CreateDaylyLogfilename();
            if (Exists(filename))
            {
                // Opens the file in the app data directory; the stream is not read and is closed again.
                using System.IO.Stream fs = File.OpenRead(GetFilePath(filename));
            }
        }

        private string GetDocsPath()
        {
            // The one directory that every FileHelper path is built on.
            return FileSystem.Current.AppDataDirectory; //<-MAUI
        }

    }

    #endregion
}
