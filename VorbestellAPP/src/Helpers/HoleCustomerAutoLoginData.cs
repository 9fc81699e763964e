/*
 * Fetches auto-login data for a stored order profile from the server and acts on the answer. A
 * caller builds it with an Ess_order, awaits GetAutoLoginData, which puts the service's answer
 * into AutoLoginData, and then calls CheckIfEss_ResponseError and/or CheckIfEss_ResponseLoginOK;
 * both pick their path from AutoLoginData's runtime type name. An error answer clears the browser
 * URL and either opens the login page or shows a message. A login-ok answer builds the target URL
 * by page kind, rewrites the stored profile under the guid it returned and opens BrowserPage.
 * Orderdata is changed along the way through lastupdate and cardnr.
 */
using System.Text;
using VorbestellAPP.Resources;
using VorbestellAPP.Views;

namespace VorbestellAPP.Helpers;

/// <summary>
///     holen der Passworddaten vom server (App kann nur über diesem Weg gestartet werden!!)
/// </summary>
public class HoleCustomerAutoLoginData
{
    /// <summary>
    /// Serves both as the request and as the source of the rebuilt profile; it is null after the
    /// parameterless constructor.
    /// </summary>
    public Ess_order Orderdata;

    public HoleCustomerAutoLoginData()
    {
    }

    /// <summary>
    ///     Konstruktor der Klasse HoleCustomerAutoLoginData
    /// </summary>
    public HoleCustomerAutoLoginData(Ess_order xCommand)
    {
        Orderdata = xCommand;
    }

    /// <summary>
    /// Null until GetAutoLoginData has finished; both checks call GetType on it.
    /// </summary>
    public Ess_base AutoLoginData { get; set; }

    /// <summary>
    /// Set only on the CALENDAR path; the other paths pass their URL through Data.SetUrl.
    /// </summary>
    public string XURL { get; set; }

    /// <summary>
    ///     holen des passworddaten asynchron
    /// </summary>
    public async Task GetAutoLoginData()
    {
        await App._todoService.HoleCustomerAutoLoginData(Orderdata);
        // The result is read from the service only after the await, because
        // HoleCustomerAutoLoginData leaves it there.
        AutoLoginData = App._todoService.GetRetLoginData();
    }

    /// <summary>
    ///     ess_responseerror
    /// </summary>
    /// <returns></returns>
    public bool CheckIfEss_ResponseError()
    {
        // The comparison is by exact full type name, so only Ess_ResponseError itself matches and
        // a derived type would not.
        if (AutoLoginData.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
        {
            // The browser URL is cleared for every error answer, whatever branch follows.
            Data.SetUrl("");
            // && binds tighter than ||, so this matches status 405 with code -1022 or status 401
            // with code -1011; both are shown as an ended session.
            if (((Ess_ResponseError)AutoLoginData).status.CompareTo("405") == 0 &&
                ((Ess_ResponseError)AutoLoginData).code.CompareTo("-1022") == 0 ||
                ((Ess_ResponseError)AutoLoginData).status.CompareTo("401") == 0 &&
                ((Ess_ResponseError)AutoLoginData).code.CompareTo("-1011") == 0)
            {
                ErrorLogger.ShowInfo(VorbestellAPPRes.error_sessionends);
                // The flag is set before navigating, so a second error while the login page is
                // open does not push it again. GoToAsync is not awaited.
                if (!AppShell.LoginPage_IsOpen)
                {
                    AppShell.LoginPage_IsOpen = true;
                    Shell.Current.GoToAsync(
                        $"{nameof(LoginPage)}?xBenutzername={Orderdata.user}&Projektnr={Orderdata.pnr}&Staysigned={Orderdata.staysigned}");
                }
            }
            else if (((Ess_ResponseError)AutoLoginData).status.CompareTo("403") == 0)
            {
                ErrorLogger.ShowError(AutoLoginData.ToString(), VorbestellAPPRes.error_deviceIsLocked);
            }
            else
            {
                // d may be null. For status 400 with code -1011, a detail code of -1024 shows the
                // locked-account message, any other detail shows its own text, and a null detail
                // shows nothing.
                var d = DiverseHelpers.GetDetailError(((Ess_ResponseError)AutoLoginData).detail);
                if (((Ess_ResponseError)AutoLoginData).status.CompareTo("400") == 0 &&
                    ((Ess_ResponseError)AutoLoginData).code.CompareTo("-1011") == 0)
                {
                    if (d is { code: -1024 })
                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_accountIsLocked, "CheckIfEss_ResponseError", "HoleCustomerAutoLoginData-1");
                    else if (d != null)
                        ErrorLogger.ShowErrorLog(true, d.detail, "CheckIfEss_ResponseError", "HoleCustomerAutoLoginData-2");
                }
                else
                {
                    ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)AutoLoginData).title, "CheckIfEss_ResponseError", "HoleCustomerAutoLoginData-3");
                }
            }

            // Returns true for every error answer, even when no message was shown.
            return true;
        }

        return false;
    }

    /// <summary>
    ///     ess_responseloginok
    /// </summary>
    /// <returns></returns>
    public bool CheckIfEss_ResponseLoginOK(string Param, int ArtURL, bool UebsEinAus, string tUeberschrift)
    {
        try
        {
            // CONSUMER returns true before the answer is looked at or any profile is written.
            if (ArtURL == (int)App.ArtUrl.CONSUMER) return true;
            if (AutoLoginData.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseLoginOK") == 0)
            {
                // An empty guid counts as bad credentials: an alert is shown, the URL is cleared
                // and false is returned.
                if (((Ess_ResponseLoginOK)AutoLoginData).guid.Length > 0)
                {
                    string tChkUrl;
                    var tToken = "";
                    var tParam = "";

                    switch (ArtURL)
                    {
                        case (int)App.ArtUrl.APP:
                            // With url U, token T and Param P this gives "U/?T&P"; with an empty
                            // Param it gives "U/?T".
                            tChkUrl = ((Ess_ResponseLoginOK)AutoLoginData).url + "/?" +
                                      ((Ess_ResponseLoginOK)AutoLoginData).token;
                            if (Param.Length > 0) tChkUrl = tChkUrl + "&" + Param;
                            Data.SetUrl(tChkUrl);
                            Orderdata.lastupdate = DiverseHelpers.SetLastUpdate(Orderdata.lastupdate, -11);
                            break;

                        case (int)App.ArtUrl.CALENDAR:
                            tChkUrl = ((Ess_ResponseLoginOK)AutoLoginData).url;
                            tToken = ((Ess_ResponseLoginOK)AutoLoginData).token;
                            if (Param.Length > 0) tParam = Param;
                            // The calendar URL has no slash before "?" and always ends in "&" plus
                            // Param, for example "U?T&" when Param is empty.
                            XURL = $"{tChkUrl}?{tToken}&{tParam}";
                            Orderdata.lastupdate = DiverseHelpers.SetLastUpdate(Orderdata.lastupdate, -11);
                            break;

                        case (int)App.ArtUrl.EBON:
                            tChkUrl = App.EbonUrl;
                            // eBon ignores the server's url and token and builds its URL from
                            // App.EbonUrl with the profile's Guid and pnr.
                            tChkUrl = tChkUrl + "?cid=" + Orderdata.Guid + "&pid=" + Orderdata.pnr + "&dev=APP";
                            Data.SetUrl(tChkUrl);
                            Orderdata.lastupdate = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                            break;
                        
                        case (int)App.ArtUrl.CONSUMER:
                            break;

                        default:
                            tChkUrl = ((Ess_ResponseLoginOK)AutoLoginData).url + "/?" +
                                      ((Ess_ResponseLoginOK)AutoLoginData).token;
                            if (Param.Length > 0) tChkUrl = tChkUrl + "&" + Param;
                            Data.SetUrl(tChkUrl);
                            Orderdata.lastupdate = DiverseHelpers.SetLastUpdate(Orderdata.lastupdate, -11);
                            break;
                    }

                    // cardnr is added to the JSON below without JsonText, so each backslash is
                    // doubled here: A\B becomes A\\B in the text, a valid JSON escape.
                    if (Orderdata.cardnr.IndexOf('\\') > -1)
                    {
                        var strParts = Orderdata.cardnr.Split('\\');
                        Orderdata.cardnr = string.Join("\\\\", strParts);
                    }

                    // The QR card is enabled only when the user stays signed in and the server
                    // allows it.
                    var qrenabled = Orderdata.staysigned && ((Ess_ResponseLoginOK)AutoLoginData).qrcardEnabled;
                    // The auto-login answer has no version, day states, menu plan and image hash; they are
                    // carried over from the stored profile.
                    var stored = new SerializeJsonData<Ess_order>(DictionaryHelper.GetValueOfKey(Orderdata.Guid)).deserializedData ?? Orderdata;
                    // When the stored entry does not parse, stored falls back to Orderdata. The
                    // JSON is built by hand: qrcardEnabled and eBonEnabled are written as quoted
                    // "true" or "false", while staysigned and menuplanbuttonvisible are bare
                    // booleans.
                    var sb = new StringBuilder();
                    sb.Clear();
                    sb.Append('{');
                    sb.Append("\"user\":\"" + DictionaryHelper.JsonText(Orderdata.user) + "\",");
                    sb.Append("\"pnr\":\"" + DictionaryHelper.JsonText(Orderdata.pnr) + "\",");
                    sb.Append("\"typ\":\"" + App.GetDeviceType(Orderdata.typ) + "\",");
                    sb.Append("\"security\":\"" + Orderdata.security + "\",");
                    sb.Append("\"staysigned\":" + Orderdata.staysigned.ToString().ToLower() + ",");
                    sb.Append("\"Guid\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).guid) + "\",");
                    sb.Append("\"Token\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).token) + "\",");
                    sb.Append("\"Url\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).url) + "\",");
                    sb.Append("\"customername\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).customername) + "\",");
                    sb.Append("\"projectname\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).projectname) + "\",");
                    sb.Append("\"locationname\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).locationname) + "\",");
                    sb.Append("\"locationshort\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).locationshort) + "\",");
                    sb.Append("\"classname\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).classname) + "\",");
                    sb.Append("\"groupname\":\"" + DictionaryHelper.JsonText(((Ess_ResponseLoginOK)AutoLoginData).groupname) + "\",");
                    sb.Append("\"qrcardEnabled\":\"" + qrenabled.ToString().ToLower() + "\",");
                    sb.Append("\"eBonEnabled\":\"" + ((Ess_ResponseLoginOK)AutoLoginData).eBonEnabled.ToString().ToLower() + "\",");
                    sb.Append("\"cardnr\":\"" + Orderdata.cardnr + "\",");
                    sb.Append("\"leasetimesec\":\"" + DictionaryHelper.JsonText(Orderdata.leasetimesec) + "\",");
                    sb.Append("\"leasedate\":\"" + DictionaryHelper.JsonText(Orderdata.leasedate) + "\",");
                    // A null lastupdate is replaced by the current UTC time in the same format
                    // used on the eBon path.
                    sb.Append("\"lastupdate\":\"" + (Orderdata.lastupdate ?? DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")) + "\",");
                    sb.Append("\"version\":\"" + DictionaryHelper.JsonText(stored.version) + "\",");
                    sb.Append("\"daystates\":\"" + DictionaryHelper.JsonText(stored.daystates) + "\",");
                    sb.Append("\"menuplanbuttonvisible\":" + stored.menuplanbuttonvisible.ToString().ToLower() + ",");
                    sb.Append("\"menuplanhref\":\"" + DictionaryHelper.JsonText(stored.menuplanhref) + "\",");
                    sb.Append("\"menuplanorientation\":\"" + DictionaryHelper.JsonText(stored.menuplanorientation) + "\",");
                    sb.Append("\"menuplandescription\":\"" + DictionaryHelper.JsonText(stored.menuplandescription) + "\",");
                    sb.Append("\"menuplanbuttonimage\":\"" + DictionaryHelper.JsonText(stored.menuplanbuttonimage) + "\",");
                    sb.Append("\"profilimagehash\":\"" + stored.profilimagehash + "\",");
                    sb.Append("\"profilimage\":\"" + Orderdata.profilimage + "\"");
                    sb.Append('}');
                    // The delete must come before the write, because the old and new guid can be
                    // the same and a later delete would remove the new profile.
                    DictionaryHelper.DeleteFromPreference(Orderdata.Guid);
                    DictionaryHelper.WriteToPreference(((Ess_ResponseLoginOK)AutoLoginData).guid, sb.ToString());
                    // Calendar callers use XURL and get no navigation. The flag stops a second
                    // BrowserPage, and since GoToAsync is not awaited, true is returned before the
                    // page appears.
                    if (ArtURL != (int)App.ArtUrl.CALENDAR && !AppShell.BrowserPage_IsOpen)
                    {
                        AppShell.BrowserPage_IsOpen = true;
                        string tFlag = UebsEinAus.ToString().ToLower();
                        Shell.Current.GoToAsync(
                            $"{nameof(BrowserPage)}?UebsEinAus={tFlag}&tUeberschrift={tUeberschrift}&gwp={(int)App.eGotoWhichPage.MensaOrderPage}");
                    }

                    return true;
                }
                else
                {
                    // The alert is not awaited, so false returns while it is still shown.
                    Application.Current.MainPage.DisplayAlert(VorbestellAPPRes.error_error,
                        VorbestellAPPRes.error_falsche_anmeldedaten, "OK");
                    Data.SetUrl("");
                }
            }
        }
        catch (Exception tEx)
        {
            // Any exception, for example from a null AutoLoginData or a null cardnr, is logged and
            // gives false.
            ErrorLogger.ShowErrorLog(true, tEx.Message, "CheckIfEss_ResponseLoginOK", "HoleCustomerAutoLoginData");
        }

        return false;
    }
}
