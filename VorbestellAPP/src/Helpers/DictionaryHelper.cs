/*
 * Keeps app settings in the platform Preferences store and builds JSON text for the order data and
 * the order page layout. Beside each stored value, a comma-separated list under "Keys" records
 * which keys were written. Several readers return nothing while that list is empty, so writes go
 * through WriteToPreference, AddToPreferenceKeys or DeleteFromPreference to keep it in step. The
 * security value is mirrored into "MyGuid" and App.security_value. ReadOldDictionary copies legacy
 * application properties into Preferences once, then sets the "fromoldtonew" marker that stops
 * later runs.
 */
using System.Text;
using System.Text.Json;
using VorbestellAPP.Models;

namespace VorbestellAPP.Helpers;

public static class DictionaryHelper
{
    /// <summary>
    /// Builds the JSON text by concatenation; every text value but cardnr, which comes with its
    /// back slashes doubled, is JSON-escaped, so a quote or backslash in it is read back as typed.
    /// "staysigned" is written as a JSON boolean, while the later flags are written as the strings
    /// "true" or "false".
    /// </summary>
    public static StringBuilder Make_EssOrderData(SerializeJsonData<Ess_order> _ud, string cardnr, string leasetimesec, string _date)
    {
        StringBuilder s = new StringBuilder();
        // The QR card flag is written as true only when both staysigned and qrcardEnabled are set,
        // so a user who is not staying signed in gets "false" even when the QR card is enabled.
        bool qrenabled = _ud.deserializedData.staysigned && _ud.deserializedData.qrcardEnabled ? true : false;
        s.Append('{');
        s.Append("\"user\":\"" + JsonText(_ud.deserializedData.user) + "\",");
        s.Append("\"pnr\":\"" + JsonText(_ud.deserializedData.pnr) + "\",");
        s.Append("\"typ\":\"" + JsonText(_ud.deserializedData.typ) + "\",");
        s.Append("\"security\":\"" + JsonText(_ud.deserializedData.security) + "\",");
        s.Append("\"staysigned\":" + _ud.deserializedData.staysigned.ToString().ToLower() + ",");
        s.Append("\"Guid\":\"" + JsonText(_ud.deserializedData.Guid) + "\",");
        s.Append("\"Token\":\"" + JsonText(_ud.deserializedData.Token) + "\",");
        s.Append("\"Url\":\"" + JsonText(_ud.deserializedData.Url) + "\",");
        s.Append("\"customername\":\"" + JsonText(_ud.deserializedData.customername) + "\",");
        s.Append("\"projectname\":\"" + JsonText(_ud.deserializedData.projectname) + "\",");
        s.Append("\"locationname\":\"" + JsonText(_ud.deserializedData.locationname) + "\",");
        s.Append("\"locationshort\":\"" + JsonText(_ud.deserializedData.locationshort) + "\",");
        s.Append("\"classname\":\"" + JsonText(_ud.deserializedData.classname) + "\",");
        s.Append("\"groupname\":\"" + JsonText(_ud.deserializedData.groupname) + "\",");
        s.Append("\"qrcardEnabled\":\"" + qrenabled.ToString().ToLower() + "\",");
        s.Append("\"eBonEnabled\":\"" + _ud.deserializedData.eBonEnabled.ToString().ToLower() + "\",");
        s.Append("\"projectisinmeintenance\":\"" + _ud.deserializedData.projectisinmeintenance.ToString().ToLower() + "\",");
        // The card number is inserted exactly as passed, with no encoding here, so the caller has
        // to supply text that is already valid inside a JSON string.
        s.Append("\"cardnr\":\"" + cardnr + "\",");
        s.Append("\"leasetimesec\":\"" + JsonText(leasetimesec) + "\",");
        s.Append("\"leasedate\":\"" + JsonText(_date) + "\",");
        s.Append("\"version\":\"" + JsonText(_ud.deserializedData.version) + "\",");
        s.Append("\"daystates\":\"" + JsonText(_ud.deserializedData.daystates) + "\",");
        s.Append("\"profilimage\":\"" + JsonText(_ud.deserializedData.profilimage) + "\"");
        s.Append('}');
        return s;
    }

    internal static string JsonText(string? value)
    {
        // Every text value is JSON-escaped so quotes or backslashes in it cannot break the record.
        return JsonEncodedText.Encode(value ?? "").ToString();
    }
    /// <summary>
    /// Every size is written as a JSON string rather than a number. Tablets get fixed sizes. Phones
    /// in portrait are sized by width (threshold 1284) and phones in landscape by height (threshold
    /// 1250). For a phone in portrait at width 1080, the values are FZGetKartenNrBT 34, FZDeleteBT
    /// 24, WidthRequestDeleteButton 40, WidthRequestAusweisButton 40 and WidthRequestDefaultButton
    /// 40.
    /// </summary>
    public static StringBuilder MakeOrderPageFormParams(int orientation, double _width, double _height)
    {
        // The second user label is 12 only on a phone of width 640 or less, and 16 otherwise. The
        // first label size is derived from it.
        int fzuserlbl2 = DeviceHelper.DeviceIsTablet() ? 16 : (_width <= 640) ? 12 : 16;
        
        int fzuserlbl1 = PageUtils.CountNameFontSize(fzuserlbl2);
        StringBuilder s = new StringBuilder();
        s.Append('{');
        // Both orientation branches give "3.0", so the value is always "0.0,3.0,0.0,3.0".
        s.Append("\"UserFrameThickness\":\"" + "0.0," + ((orientation == (int)App.DeviceOrientations.Portrait) ? "3.0" : "3.0") + ",0.0,3.0" + "\"" + ",");
        s.Append("\"FZGetKartenNrBT\":\"" + (DeviceHelper.DeviceIsTablet() ? 96 : (orientation == (int)App.DeviceOrientations.Portrait ? ((_width <= 1284) ? 34 : 48) : (_height <= 1250) ? 42 : 48)).ToString() + "\"" + ",");
        s.Append("\"FZDeleteBT\":\"" + (DeviceHelper.DeviceIsTablet() ? 64 : (orientation == (int)App.DeviceOrientations.Portrait ? ((_width <= 1284) ? 24 : 32) : (_height <= 1250) ? 32 : 32)).ToString() + "\"" + ",");
        s.Append("\"Fontfamily\":\"" + App.IconFontFamily + "\",");
        s.Append("\"WidthRequestDeleteButton\":\"" + (DeviceHelper.DeviceIsTablet() ? 96 : (orientation == (int)App.DeviceOrientations.Portrait ? ((_width <= 1284) ? 40 : 60) : (_height <= 1250) ? 40 : 60)).ToString() + "\"" + ",");
        s.Append("\"FZUserLB\":\"" + fzuserlbl1.ToString() + "\"" + ",");
        s.Append("\"WidthRequestAusweisButton\":\"" + (DeviceHelper.DeviceIsTablet() ? 90 : (orientation == (int)App.DeviceOrientations.Portrait ? ((_width <= 1284) ? 40 : 60) : (_height <= 1250) ? 40 : 60)).ToString() + "\"" + ",");
        // This is the only size where portrait and landscape differ above the threshold: 80 for a
        // wide portrait screen, 60 for a tall landscape screen.
        s.Append("\"WidthRequestDefaultButton\":\"" + (DeviceHelper.DeviceIsTablet() ? 90 : (orientation == (int)App.DeviceOrientations.Portrait ? ((_width <= 1284) ? 40 : 80) : (_height <= 1250) ? 40 : 60)).ToString() + "\"" + ",");
        s.Append("\"AppVersion\":\"" + VersionTracking.CurrentVersion + "\",");
        s.Append("\"FZUserLB2\":\"" + fzuserlbl2.ToString() + "\"" + ",");
        // Both branches give "5", so the margin is always "5,30,5,5".
        s.Append("\"ImgButtonMargin\":\"" + (DeviceHelper.DeviceIsTablet() ? "5" : "5") + ",30,5,5" + "\"" + ",");
        // The calendar view gets a top padding of 5 on Android and 15 elsewhere.
        s.Append("\"CalViewPadding\":\"" + "0," + (DeviceHelper.BSIsAndroid() ? "5" : "15") + ",0,0" + "\"" );
        s.Append('}');
        return s;
    }

    /// <summary>
    /// Looks the name up only in the "Keys" list, not in Preferences itself, using an exact,
    /// case-sensitive match. A value stored directly with Preferences.Set but never added to the
    /// list reports false. Any exception is logged and also gives false.
    /// </summary>
    public static bool CheckIfParamExist(string param)
    {
        try
        {
            if (CountPreferenceKeys() > 0)
            {
                string[] keys = DictionaryHelper.GetPreferenceKeys();
                for (int i = 0; i < keys.Length; i++)
                {
                    var k = keys.ElementAt(i);
                    if (k.Equals(param))
                    {

                        return true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "CheckIfParamExist", "DictionaryHelper");
        }
        return false;
    }

    /// <summary>
    /// Counts how many of five fixed keys are present in Preferences itself, ignoring the "Keys"
    /// list, so the result is between 0 and 5.
    /// </summary>
    public static int CountMinAnz()
    {
        int anz = 0;
        anz = Preferences.Default.ContainsKey("MyGuid", null) ? anz + 1 : anz;
        anz = Preferences.Default.ContainsKey("security", null) ? anz + 1 : anz;
        anz = Preferences.Default.ContainsKey("firebasetoken", null) ? anz + 1 : anz;
        anz = Preferences.Default.ContainsKey("MakeOrderPageFormParams", null) ? anz + 1 : anz;
        anz = Preferences.Default.ContainsKey("fromoldtonew", null) ? anz + 1 : anz;
        return anz;
    }

    /// <summary>
    /// Searches only the last merged dictionary of the page. The key's index is used to pick the
    /// value at the same position, so this relies on Keys and Values enumerating in the same order.
    /// A matching entry that is not a Color makes the cast throw. With no merged dictionaries or no
    /// match, defaultColor is returned, which may be null.
    /// </summary>
    public static Color GetColor(Page page,string whichColor,Color defaultColor = null)
    {
        ICollection<ResourceDictionary> rd = page.Resources.MergedDictionaries;
        if (rd.Count() > 0)
        {
            int anz = rd.Count();
            ICollection<string> s = rd.ElementAt(anz - 1).Keys;
            if (s.Count > 0)
            {
                for (int i = 0; i < s.Count; i++)
                {
                    var k = s.ElementAt(i);
                    if (k.Equals(whichColor))
                    {
                        var color = (Color)( rd.ElementAt(anz - 1).Values ).ElementAt(i);
                        return color;
                    }
                }
            }
        }
        return defaultColor;
    }

    /// <summary>
    /// Returns the first item whose permission_data equals the argument. It returns null for a null
    /// array or when nothing matches.
    /// </summary>
    public static Ess_PermissionItem GetPermission(Ess_PermissionItem[] permission_items, string permission_data)
    {
        if (permission_items != null)
        {
            foreach (var perm in permission_items)
            {
                if (perm.permission_data.Equals(permission_data))
                    return perm;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the trimmed stored value. It returns "" when the "Keys" list is empty, when the key
    /// is absent, when the value is blank or whitespace only, or when an exception is logged. A
    /// value stored without registration in the list is still found, as long as the list holds some
    /// other key.
    /// </summary>
    public static string GetValueOfKey(String key)
    {
        try
        {
            if (CountPreferenceKeys() > 0)
            {
                if (Preferences.Default.ContainsKey(key, null))
                {
                    string value = Preferences.Default.Get(key, string.Empty, null);
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Trim();
                        if (value.Length > 0)
                        {
                            return value;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "GetValueOfKey", "DictionaryHelper");
        }
        return "";
    }

    /// <summary>
    /// A stored, non-blank security value is trimmed, copied into "MyGuid" and App.security_value,
    /// and returned. Otherwise the device IMEI is placed in App.security_value and returned without
    /// being saved, so the next call reads it again.
    /// </summary>
    public static string Getsecurity()
    {
        try
        {
            if (CountPreferenceKeys() > 0)
            {
                string key = "security";
                if (Preferences.Default.ContainsKey(key, null))
                {
                    string value = Preferences.Default.Get(key, string.Empty, null);
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Trim();
                        if (value.Length > 0)
                        {
                            WriteToPreference("MyGuid", value);
                            App.security_value =value;
                            return value;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "Getsecurity", "DictionaryHelper");
        }
        App.security_value = DiverseHelpers.GetImei();
        return App.security_value;
    }

    /// <summary>
    /// When no security value is stored, the IMEI becomes both "security" and "MyGuid". Both go
    /// through WriteToPreference, so the "Keys" list then holds at least these two names.
    /// </summary>
    public static async void MakeSecurityIfNeeded()
    {
        if (!DictionaryHelper.CheckIfSecurityExist())
        {
            string imei = DiverseHelpers.GetImei();
            App.security_value=imei;
           
            WriteToPreference("security", imei);
            WriteToPreference("MyGuid", imei);
        }
    }
    /// <summary>
    /// Besides answering the question, a found value is trimmed and placed in App.security_value.
    /// Calling this therefore also updates that shared field.
    /// </summary>
    public static bool CheckIfSecurityExist()
    {
        try
        {
            if (CountPreferenceKeys() > 0)
            {
                string key = "security";
                if (Preferences.Default.ContainsKey(key, null))
                {
                    string value = Preferences.Default.Get(key, string.Empty, null);
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Trim();
                        if (value.Length > 0)
                        {
                            App.security_value =value;
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "CheckIfSecurityExist", "DictionaryHelper");
        }
        return false;
    }



    /// <summary>
    /// Registers the name in the "Keys" list first and then stores the token, so readers that
    /// require a non-empty list see it.
    /// </summary>
    public static void SaveFirebaseToken(string _token)
    {
        DictionaryHelper.AddToPreferenceKeys("firebasetoken");
        Preferences.Default.Set("firebasetoken", _token);
    }

    /// <summary>
    /// Reads Preferences directly without consulting the "Keys" list and does not trim the value. A
    /// missing or empty token gives "".
    /// </summary>
    public static string GetFirebaseToken()
    {
        try
        {
            if (Preferences.Default.ContainsKey("firebasetoken", null))
            {
                string token = Preferences.Default.Get("firebasetoken", string.Empty);
                if(token.Length > 0)
                {
                    return token;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("", "In GetFirebaseToken\n" + ex.Message);
        }
        return "";
    }
    /// <summary>
    /// Only the presence of the "fromoldtonew" key counts as the marker. The stored "1" is never
    /// read back.
    /// </summary>
    public static void FromOldToNewIsDone()
    {
        DictionaryHelper.AddToPreferenceKeys("fromoldtonew");
        Preferences.Default.Set("fromoldtonew","1");
    }

    public static bool Is_ParamterConversionDone()
    {
        try
        {
            if (Preferences.Default.ContainsKey("fromoldtonew", null))
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("", "In Is_ParamterConversionDone\n" + ex.Message);
        }
        return false;
    }

    /// <summary>
    /// The list is one comma-joined string under "Keys", so a key containing a comma would be split
    /// in two. Empty entries are kept, so "a,,b" yields three items. An absent or empty list gives
    /// null rather than an empty array.
    /// </summary>
    public static string[] GetPreferenceKeys()
    {
        string key2 = "firebasetoken";

        bool b=Preferences.Default.ContainsKey(key2, null);
        string value = Preferences.Default.Get("Keys", string.Empty);
        if (value.Length > 0)
        {
            return value.Split(',', StringSplitOptions.None);
        }
        return null;
    }

    /// <summary>
    /// Null or empty names and names already in the list are ignored, so each name appears once.
    /// For example, adding "MyGuid" to "security" stores "security,MyGuid".
    /// </summary>
    public static void AddToPreferenceKeys(String newkey)
    {
        try
        {
            if (string.IsNullOrEmpty(newkey))
            {
                return;
            }
            string newkeys;
            string[] keys = GetPreferenceKeys();
            if (keys != null)
            {
                foreach (var k in keys)
                {
                    if (k.Equals(newkey))
                    {
                        return;
                    }
                }
                newkeys = String.Join(',', keys) + "," + newkey;
            }
            else
            {
                // Joining a single name yields just that name, which starts a new list.
                newkeys = String.Join(',', newkey);
            }
            Preferences.Default.Set("Keys", newkeys);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("", "In AddToPreferenceKeys\n" + ex.Message);
        }
    }

    /// <summary>
    /// Rebuilds the list without every entry equal to the name. Deleting "MyGuid" from
    /// "security,MyGuid,firebasetoken" stores "security,firebasetoken". Removing the last name
    /// stores "", which GetPreferenceKeys reads as no list at all.
    /// </summary>
    public static void DeletePreferenceKeys(String deletekey)
    {
        try
        {
            if (string.IsNullOrEmpty(deletekey))
            {
                return;
            }
            string[] keys = GetPreferenceKeys();
            if (keys == null)
            {
                return;
            }
            string newKeys = String.Empty;
            foreach (var k in keys)
            {
                if (!k.Equals(deletekey))
                {
                    if (string.IsNullOrEmpty(newKeys))
                    {
                        newKeys =k;
                    }
                    else
                    { 
                        newKeys = newKeys + "," + k; 
                    }
                }
            }
           
            Preferences.Default.Set("Keys", newKeys);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("", "In DeletePreferenceKeys\n" + ex.Message);
        }
    }
    public static int  CountPreferenceKeys()
    {
        string[] keys = GetPreferenceKeys();
        if(keys == null)
        {
            return 0;
        }
        return keys.Length;
    }

    /// <summary>
    /// The value is removed before the list entry. If Remove throws, the name stays in the list.
    /// </summary>
    public static void DeleteFromPreference(string key)
    {
        try
        {
            Preferences.Default.Remove(key);
            DeletePreferenceKeys(key);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("", "In DeleteFromPreference\n" + ex.Message);
        }
    }

    /// <summary>
    /// The value is stored before the name is registered. If Set throws, the list is left
    /// unchanged.
    /// </summary>
    public static void WriteToPreference(string key, string value)
    {
        try
        {
            Preferences.Default.Set(key, value);
            AddToPreferenceKeys(key);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowError("","WriteToPreference\n"+ex.Message);
        }
    }

    /// <summary>
    /// Copies one legacy property into Preferences only when the key is not already there, so
    /// existing values are never overwritten. A legacy value that is not a string fails the cast,
    /// and the exception is caught and logged.
    /// </summary>
    private static void OldToNewDictionary(string key)
    {

        try
        {
            if (!Preferences.Default.ContainsKey(key, null))
            {
                ErrorLogger.ShowErrorLog(false, "Schlüssel:" + key + " ist nicht Preferences enthalten", "OldToNewDictionary", "DictionaryHelper");
                if (MigrationHelpers.LegacyApplication.Current.Properties.ContainsKey(key))
                {
                    var previousID = (string)MigrationHelpers.LegacyApplication.Current.Properties[key];
                    ErrorLogger.ShowErrorLog(false, "Wert von Schlüssel:" + key + " wird in Preference geschrieben", "OldToNewDictionary", "DictionaryHelper");
                    DictionaryHelper.WriteToPreference(key, previousID);
                }


            }
            else
            {
                ErrorLogger.ShowErrorLog(false, "Schlüssel:" + key + " ist Preferences schon enthalten", "OldToNewDictionary", "DictionaryHelper");
            }
        }
        catch(Exception ex)
        {
            ErrorLogger.ShowErrorLog(false, ex.Message, "OldToNewDictionary", "DictionaryHelper");
        }
    }

    /// <summary>
    /// Runs only until the "fromoldtonew" marker exists and sets that marker at the end, even when
    /// individual keys failed to copy. If the cast of the legacy security value throws, the
    /// exception leaves the method before the marker is written, and the migration runs again next
    /// time.
    /// </summary>
    public static void ReadOldDictionary()
    {

        ICollection<string> keys = MigrationHelpers.LegacyApplication.Current.Properties.Keys;
        if (Is_ParamterConversionDone())
        {
            return;
        }

        if (keys.Count > 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                if (string.Compare(keys.ElementAt(i), "security") == 0)
                {
                    // With at most two registered keys, for example only the "security" and
                    // "MyGuid" entries that MakeSecurityIfNeeded creates, the legacy security
                    // value replaces both and becomes App.security_value. With more keys
                    // registered, the current value is kept.
                    if (CountPreferenceKeys() <= 2)
                    {
                        DictionaryHelper.DeleteFromPreference("security");
                        DictionaryHelper.DeleteFromPreference("MyGuid");

                        string previoustoken = (string)MigrationHelpers.LegacyApplication.Current.Properties["security"];
                        DictionaryHelper.WriteToPreference("security", previoustoken);
                        DictionaryHelper.WriteToPreference("MyGuid", previoustoken);
                        App.security_value = previoustoken;
                    }
                }
            }
        }

        if (keys.Count > 0)
        {
            ErrorLogger.ShowErrorLog(false, "Anzahl Alter Schlüssel:" + keys.Count.ToString(), "ReadOldDictionary", "DictionaryHelper");
        }

        if (keys.Count > 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                // The security, MyGuid and layout parameter keys are skipped here. Security and
                // MyGuid were handled above, and the layout parameters are not carried over.
                if (string.Compare(keys.ElementAt(i), "security") != 0 && string.Compare(keys.ElementAt(i), "MakeOrderPageFormParams") != 0 && string.Compare(keys.ElementAt(i), "MyGuid") != 0)
                {
                    ErrorLogger.ShowErrorLog(false, "Konvertiere Schlüssel:" + keys.ElementAt(i), "ReadOldDictionary", "DictionaryHelper");
                    OldToNewDictionary(keys.ElementAt(i));
                }
            }
        }
        DictionaryHelper.FromOldToNewIsDone();
    }

}
