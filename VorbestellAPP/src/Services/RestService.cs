/*
 * Wraps calls to a remote HTTP backend behind one shared HttpClient that sends an ESS_KEY header
 * with every request. Each fetch method builds a request, either a GET URL or a hand-built JSON
 * string, awaits the reply, and stores the parsed answer in a ret… property rather than returning
 * it, so callers must await the method first and then read the matching GetRet… getter. Most
 * replies pass through HoleData, which parses success bodies with GetData and failure bodies with
 * GetError. A result property can therefore hold either the expected response type or an error
 * object, and callers tell them apart by comparing runtime type names. Customer data is kept per
 * caller-chosen key in a list. Calendar data falls back to a locally generated four-week calendar
 * when the project version lacks that feature.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using VorbestellAPP.Helpers;
using VorbestellAPP.Resources;


namespace VorbestellAPP.Services
{
    /// <summary>
    /// Results live in properties instead of return values, so one instance holds only the latest
    /// answer per call kind; a second call of the same kind overwrites the first, and two
    /// overlapping calls of the same kind leave whichever finished last.
    /// </summary>
    public class RestService<T> : IRestService<T>
    {
        /// <summary>
        /// Created once in the constructor and shared by every request, so the timeout and default
        /// ESS_KEY header set there apply to all calls.
        /// </summary>
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;

        IHttpsClientHandlerService _httpsClientHandlerService;

        public List<T> Items { get; private set; }
        /// <summary>
        /// Set only by HoleProjectInfo; it is reset to null at the start of each call and stays
        /// null for every outcome except a parsed project record.
        /// </summary>
        public Ess_base retValue { get; private set; }
        /// <summary>
        /// Shared by HoleProjectIDOfShorturl, which stores a project number or an empty string, and
        /// CheckUrl, which stores "true" or "false"; the value belongs to whichever of the two ran
        /// last.
        /// </summary>
        public string retString { get; private set; }
        /// <summary>
        /// Holds an Ess_ResponseGetCardNrOK on success, an Ess_ResponseError on a failure status,
        /// or null when parsing fails.
        /// </summary>
        public Ess_base retCardNr { get; private set; }
        /// <summary>
        /// Written by both HoleLoginData and HoleCustomerAutoLoginData, so either call replaces the
        /// other's result.
        /// </summary>
        public Ess_base retLoginData { get; private set; }
        /// <summary>
        /// One entry per HoleCustomerData call. Adding never replaces an older entry with the same
        /// key, and lookups take the first match, so DeleteRetCustomerData must run before a
        /// refetch under the same key if the newer reply is to be seen.
        /// </summary>
        public List<SaveListElement> retCustomerData { get; private set; }
        public Ess_base retCustomerPermissions { get; private set; }
        public Ess_base retCalendarData { get; private set; }
        public Ess_base retRegisterUrl { get; private set; }
        public Ess_base retAnwortDeldevice { get; private set; }
        public Ess_base retAnswerSendLogdata { get; private set; }
        public Answer_SendAvatarData retAnswer_SendAvatarData { get; private set; }
        /// <summary>
        /// Starts false and changes only when a version check gets a parsable answer; a failed
        /// check keeps the previous value.
        /// </summary>
        public bool retNewVersionInStore { get; private set; } 

        public RestService(IHttpsClientHandlerService service)
        {
            // Network state is read before setup, but it is checked only after the client is
            // built, so the instance can still send requests later even if it was created offline.
            var access = Connectivity.NetworkAccess;

            try
            {               
                // Leaves the choice of TLS protocol version to the operating system.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;

                _client = new HttpClient(service.GetPlatformMessageHandler());
                // Hours, minutes, seconds: every request is cancelled after 90 seconds.
                _client.Timeout = new TimeSpan(0, 1, 30);
                // Sent on every request; most POST methods also add the same key to the content
                // headers.
                _client.DefaultRequestHeaders.Add("ESS_KEY", Constants.ess_key);

                _serializerOptions = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                    WriteIndented = true,
                    DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
                };

                // Throwing here skips the list initialisation below, so an instance created
                // offline keeps retCustomerData null; the customer-data methods check for null for
                // this reason.
                if (access != Microsoft.Maui.Networking.NetworkAccess.Internet)
                {
                    throw new WebException(VorbestellAPPRes.error_nointernet);
                }

                // Always true in a fresh instance, because the property has no initialiser.
                if (retCustomerData == null)
                {
                    retCustomerData = new List<SaveListElement>();
                }
            }
            catch (WebException wx)
            {
                // The exception is reported to the user and swallowed, so construction still
                // succeeds.
                ErrorLogger.ShowError("", wx.Message);
            }
        }

        public Ess_base GetRetValue()
        {
            return retValue;
        }
        public string GetRetString()
        {
            return retString;
        }
        public Ess_base GetRetCardNr()
        {
            return retCardNr;
        }
        public Ess_base GetRetLoginData()
        {
            return retLoginData;
        }
        /// <summary>
        /// Returns the element of the first entry whose key matches, or null when the list is
        /// missing or has no match. An entry stored with a null Key makes Equals throw; the
        /// exception is logged and null is returned.
        /// </summary>
        public Ess_base GetRetCustomerData(string key)
        {
            try
            {
                if (retCustomerData == null)
                {
                    return null;
                }
                SaveListElement elem = retCustomerData.FirstOrDefault(s => s.Key.Equals(key));
                if(elem == null) { return null; }   
                return elem.element;
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "GetRetCustomerData", "RestService");
            }
            return null;
        }
        /// <summary>
        /// Removes only the first entry with the key; any later duplicates added by
        /// HoleCustomerData remain.
        /// </summary>
        public void DeleteRetCustomerData(string key)
        {
            if(retCustomerData == null) { return; }
            SaveListElement elem = retCustomerData.FirstOrDefault(s => s.Key.Equals(key));
            if (elem != null) { retCustomerData.Remove(elem); }
        }
        public Ess_base GetRetCustomerPermissions()
        {
            return retCustomerPermissions;
        }
        public Ess_base GetRetCalendarData()
        {
            return retCalendarData;
        }
        public Ess_base GetRetRegisterUrl()
        {
            return retRegisterUrl;
        } 
        public Ess_base GetRetAnwortDeldevice()
        {
            return retAnwortDeldevice;
        }   
        public Ess_base GetRetAnswerSendLogdata()
        {
            return retAnswerSendLogdata;
        }
        public Answer_SendAvatarData GetRetAnswer_SendAvatarData()
        {
            return retAnswer_SendAvatarData;
        }
        public bool GetRetNewVersionInStore()
        {
            return retNewVersionInStore;    
        }
        /// <summary>
        /// Prüft im Store ob neue Version der App vorliegt
        /// </summary>
        public async Task CheckForNewVersion()
        {
            try
            {
                string devicetype = DeviceHelper.GetDeviceType(Microsoft.Maui.Devices.DeviceInfo.Platform.ToString());
                Version currentVersion = new Version(Microsoft.Maui.ApplicationModel.VersionTracking.CurrentVersion);
                string strCommand = Constants.MTCnterUrl + "/App/GetCurrentVersion/" + devicetype;
                Uri uri = new Uri(string.Format(strCommand, string.Empty));
                HttpResponseMessage response = await _client.GetAsync(strCommand);
                if (response.IsSuccessStatusCode)
                {
                    // HoleData yields null for an empty or unparsable body; the null-conditional
                    // call then gives null, so the type check is false and nothing changes.
                    Ess_base deserializedData = await HoleData<Ess_LatestVersionOk>(response);
                    if (deserializedData?.GetType().ToString().CompareTo("VorbestellAPP.Ess_LatestVersionOk") == 0)
                    {
                        Version AktuelleVersion = new Version((((Ess_LatestVersionOk)deserializedData).version));
                        // Version compares component by component as numbers, so a store version
                        // "1.10.0" counts as newer than an installed "1.9.2" because 10 > 9, even
                        // though a plain text comparison would rank it lower.
                        if(AktuelleVersion> currentVersion) { retNewVersionInStore = true; } else { retNewVersionInStore = false; }
                    }
                }
            } catch (Exception)
            {
            }
        }
        /// <summary>
        /// Looks up a project by number with a GET request; the server answers with a JSON array,
        /// and only the first element is used.
        /// </summary>
        public async Task HoleProjectInfo(string projectNr,  string page)
        {
            Ess_base? _projectinfo = null;
            // Cleared first so that every early return and the catch block leave null rather than
            // an older project.
            retValue = null;
            try
            {
                // GET STANDORT-INFORMATION
                string strCommand = Constants.MTCnterUrl + "/Project/" + projectNr;
                HttpResponseMessage response = await _client.GetAsync(strCommand);
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    // GetData returns null for a body that is not JSON-shaped; reading Length then
                    // throws, and the catch below logs it and leaves retValue null.
                    Ess_ResponseGetProjectData[] projectinfos = GetData<Ess_ResponseGetProjectData[]>(content);
                    if(projectinfos.Length == 0) { _projectinfo = null; }   
                    else                         { _projectinfo = projectinfos[0]; }
                }
                else
                {
                    HttpStatusCode code = response.StatusCode;
                    var content = await response.Content.ReadAsStringAsync();
                    // On a failure status the body is parsed as an error object; an HTML page or
                    // an unparsable body yields null, which the next check reports as an invalid
                    // project number.
                    _projectinfo = GetError<Ess_ResponseError>(content);
                    // Exception behandeln
                    Handle_HttpStatusCode(code);
                }

                // Reached for an empty array, or for an error body that could not be parsed; both
                // are shown to the user as an invalid project number.
                if (_projectinfo == null)
                {
                    ErrorLogger.ShowInfo(VorbestellAPPRes.login_Standortnummer + " " + projectNr +" " + VorbestellAPPRes.login_ungueltig);
                    retValue = null;
                    return;
                }

                
                // Types are identified by full type-name string, so renaming or moving these
                // response classes to another namespace would stop these branches from matching.
                if (_projectinfo.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                {
                    if (((Ess_ResponseError)_projectinfo).status == null || ((Ess_ResponseError)_projectinfo).code == null)
                    {                       
                        retValue = null;
                        return;
                    }
                }
                else if (_projectinfo.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseGetProjectData") == 0)
                {
                    // A parsed project record is the only case that sets a non-null result.
                    retValue = _projectinfo;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleProjectInfo", "RestService");
                // Any exception also resets the stored URL through Data.SetUrl.
                Data.SetUrl("");
                retValue = null;
            }
        }
        /// <summary>
        /// Has no try/catch, so network errors and timeouts reach the caller. HoleData parses both
        /// success and failure bodies as Ess_ResponseCustomerData, so this property never receives
        /// an Ess_ResponseError object.
        /// </summary>
        public async Task HoleCustomerPermissions(Ess_order xCommand)
        {
            StringBuilder sb = new StringBuilder();
            {
                sb.Append("{");
                sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                sb.Append("\"security\":\"" + xCommand.security + "\",");
                sb.Append("\"guid_customer\":\"" + xCommand.Guid + "\"");               
                sb.Append("}");
            }
            String url = Constants.MTCnterUrl + "/App/QueryDataPermissions";
            var content = new StringContent(sb.ToString());
            content.Headers.Add("ESS_KEY", Constants.ess_key);
            content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            var response = await _client.PostAsync(url, content);
            this.retCustomerPermissions = await HoleData<Ess_ResponseCustomerData>(response);
        }      
        /// <summary>
        /// Fetches one customer's data and files it under key. The request also carries the push
        /// notification token and provider held on App. Unlike the permissions call, a failure
        /// status is parsed explicitly as Ess_ResponseError.
        /// </summary>
        public async Task HoleCustomerData(String key, Ess_order xCommand, bool withPushnotifaction)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                {
                    sb.Append("{");
                    sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                    sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                    sb.Append("\"security\":\"" + xCommand.security + "\",");
                    sb.Append("\"notifytoken\":\"" + App.firebasetoken + "\",");
                    sb.Append("\"notifyprovider\":\"" + App.Notifyprovider + "\",");
                    sb.Append("\"guid_customer\":\"" + xCommand.Guid + "\"");
                    sb.Append("}");
                }
                String url = Constants.MTCnterUrl + "/App/CustomerData";
                var content = new StringContent(sb.ToString());
                content.Headers.Add("ESS_KEY", Constants.ess_key);
                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                var response = await _client.PostAsync(url, content);
                // The entry is added whether the server reported success or an error, so a lookup
                // by key can return an error object; only an exception leaves no entry.
                SaveListElement selem = new SaveListElement();
                selem.Key = key;
                if (response.IsSuccessStatusCode)
                {
                    selem.element = await HoleData<Ess_ResponseCustomerData>(response);
                }
                else
                {
                    selem.element = await HoleData<Ess_ResponseError>(response);
                }
                // Covers an instance created offline, where the constructor skipped the list
                // initialisation.
                if (retCustomerData == null)
                {
                    retCustomerData = new List<SaveListElement>();
                }
                retCustomerData.Add(selem);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleCustomerData", "RestService");
            }
        }
        public async Task HoleCalendarData(Ess_order xCommand)
        {

            try
            {
                // Finds the Monday of the current UTC week, with Sunday=0 through Saturday=6.
                // Wednesday (3) moves back 3-1=2 days; Monday (1) stays; Sunday (0) moves back 6
                // days to the Monday before. Near midnight the UTC date can differ from the local
                // date.
                DateTime begin = DateTime.Now.ToUniversalTime();
                int currentdayofweek = (int)begin.DayOfWeek;
                if(currentdayofweek > (int)DayOfWeek.Monday) 
                {
                    begin = begin.AddDays(-currentdayofweek+1);
                }
                else if(currentdayofweek == (int)DayOfWeek.Sunday)
                {
                    begin = begin.AddDays(-6);
                }
                String startdate = begin.ToString("yyyy-MM-dd");
                // Adding 27 days gives an inclusive range of 28 days, four full weeks from Monday
                // to Sunday.
                String enddate = begin.AddDays(27).ToString("yyyy-MM-dd");

                // Projects whose version lacks calendar support get a generated calendar for the
                // same 28 days instead of a server request.
                if (Helpers.CheckFunctions.ProjectHasCalendarFunctionality(xCommand.version))
                {
                    StringBuilder sb = new StringBuilder();
                    {
                        sb.Append("{");
                        sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                        sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                        sb.Append("\"security\":\"" + xCommand.security + "\",");
                        sb.Append("\"guid_customer\":\"" + xCommand.Guid + "\",");
                        sb.Append("\"start_date\":\"" + startdate + "\",");
                        sb.Append("\"end_date\":\"" + enddate + "\"");
                        sb.Append("}");
                    }
                    // The base URL comes from App.MTCnterUrl here, whereas the other requests use
                    // Constants.MTCnterUrl.
                    String url = App.MTCnterUrl + "/App/CustomerOrderCounter";
                    var content = new StringContent(sb.ToString());
                    content.Headers.Add("ESS_KEY", Constants.ess_key);
                    content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    var response = await _client.PostAsync(url, content);
                    retCalendarData = await HoleData<Ess_ResponserCalendarData>(response);
                }
                else
                {
                    retCalendarData = MakeDummyCalender(begin, 28,xCommand.Guid);
                }

            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleCalendarData", "RestService");
                // Cleared on any exception so callers do not read an older calendar.
                retCalendarData = null;
            }
        }

        /// <summary>
        /// Builds anzdays consecutive days from startdatum. Weekdays are marked orderable,
        /// cancelable and shown in the week view, and weekends are marked none of these. With
        /// anzdays 28 the end date is the start plus 27 days, which matches the range
        /// HoleCalendarData would request.
        /// </summary>
        private Ess_ResponserCalendarData MakeDummyCalender(DateTime startdatum, int anzdays, string guid)
        {
            Ess_ResponserCalendarData dummyresp = new Ess_ResponserCalendarData();
            String sStart = startdatum.ToString("yyyy-MM-dd"); 
            String sEnd = startdatum.AddDays(anzdays-1).ToString("yyyy-MM-dd");

            dummyresp.start_date = sStart;
            dummyresp.end_date = sEnd;
            dummyresp.mealtime_id = 0;  
            dummyresp.customer_guid = guid;

            DayItem[] days = new DayItem[anzdays];

            DateTime curr_datum;
            for (int i = 1; i <= anzdays; i++)
            {
                curr_datum = startdatum.AddDays(i-1);
                DayOfWeek wday = curr_datum.DayOfWeek;
                

                DayItem dayitem = new DayItem();
                // The weekday name comes from the current culture, so it appears in the device
                // language.
                dayitem.weekday = curr_datum.ToString("dddd");
                dayitem.date = curr_datum.ToString("yyyy-MM-dd");
                dayitem.closingdetail = "";
                dayitem.closinggroup = "";
                if (wday.Equals(DayOfWeek.Sunday) || wday.Equals(DayOfWeek.Saturday))
                {
                    dayitem.hascatering = false;
                    dayitem.hasmenuoffer = false;
                    dayitem.iscancelable = false;
                    dayitem.isclosed = false;
                    dayitem.isholiday = false;
                    dayitem.isorderable = false;
                    dayitem.isvacation = false;
                    dayitem.displayinweekview = false;
                }
                else
                {
                    dayitem.hascatering = true;
                    dayitem.hasmenuoffer = true;
                    dayitem.iscancelable = true;
                    dayitem.isclosed = false;
                    dayitem.isholiday = false;
                    dayitem.isorderable = true;
                    dayitem.isvacation = false;
                    dayitem.displayinweekview = true;
                }
                dayitem.order_desc = "";
                dayitem.order_qty = 0;
                dayitem.sales_qty = 0;
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
                // Week numbers use the current culture's calendar, with weeks starting on Monday
                // and week 1 being the first week that has at least four days in the new year.
                dayitem.weekofyear = ci.Calendar.GetWeekOfYear(curr_datum, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                days[i-1] = dayitem;
            }
            dummyresp.items = days;
            return dummyresp;
        }

        /// <summary>
        /// Holt Antwort des servers und stellt sie zum Auswerten bereit
        /// </summary>
        private async Task<U> HoleData<U>(HttpResponseMessage response )
        {
            {
                try
                {
                    String ResponseData;
                    if (response.IsSuccessStatusCode)
                    {
                        ResponseData = await response.Content.ReadAsStringAsync();
                        if (ResponseData.Length > 0)
                        {
                            return GetData<U>(ResponseData);
                        }
                    }
                    else
                    {
                        HttpStatusCode code = response.StatusCode;
                        ResponseData = await response.Content.ReadAsStringAsync();
                        Handle_HttpStatusCode(code);
                        return GetError<U>(ResponseData);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowErrorLog(true, ex.Message, "HoleData", "RestService");
                }
                return default(U);
            }

        }
        /// <summary>
        /// jsonBody is the whole JSON request body, already serialized by the caller.
        /// </summary>
        public async Task HoleLoginData(string jsonBody  )
        {
            try {
                String strCommand = Constants.MTCnterUrl + Constants.Web_Create_Login;

                HttpContent content = new StringContent(jsonBody);
                content.Headers.Add("ESS_KEY", Constants.ess_key);
                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                HttpResponseMessage response = await _client.PostAsync(strCommand, content);
                if (response.IsSuccessStatusCode)
                {

                    // HoleData checks the status again, which here is already known to be a
                    // success.
                    this.retLoginData = await HoleData<Ess_ResponseLoginOK>(response);
                }
                else
                {
                    HttpStatusCode code = response.StatusCode;
                    var _responceload = await response.Content.ReadAsStringAsync();

                    Handle_HttpStatusCode(code);
                    this.retLoginData = GetError<Ess_ResponseError>(_responceload);
                }
            }
            catch(Exception ex)
            {
                this.retLoginData = null;
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleLoginData", "RestService");
            }
        }
        /// <summary>
        /// Same pattern as HoleLoginData but with a body built from the order data. There is no
        /// try/catch, so exceptions reach the caller and leave retLoginData holding its previous
        /// value.
        /// </summary>
        public async Task HoleCustomerAutoLoginData(Ess_order xCommand)
        {
            StringBuilder sb = new StringBuilder();
            {
                sb.Append("{");
                sb.Append("\"guid\":\"" + xCommand.Guid + "\",");
                sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                sb.Append("\"security\":\"" + xCommand.security + "\"");
                sb.Append("}");
            }
            String url = Constants.MTCnterUrl + "/App/CustomerAutoLogin";
            var content = new StringContent(sb.ToString());
            content.Headers.Add("ESS_KEY", Constants.ess_key);
            content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            var response = await _client.PostAsync(url, content);
            if (response.IsSuccessStatusCode)
            {
                
                this.retLoginData = await HoleData<Ess_ResponseLoginOK>(response);
            }
            else
            {
                HttpStatusCode code = response.StatusCode;
                var content2 = await response.Content.ReadAsStringAsync();
                
                Handle_HttpStatusCode(code);
                this.retLoginData = GetError<Ess_ResponseError>(content2);

            }
        }
        /// <summary>
        /// No try/catch: network exceptions propagate and leave retCardNr unchanged. The token
        /// field comes from the command parameters.
        /// </summary>
        public async Task HoleSmartCardData(GetKartenNrCommandPar xCommand)
        {
            StringBuilder sb = new StringBuilder();
            {
                sb.Append("{");
                sb.Append("\"guid\":\"" + xCommand.Guid + "\",");
                sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                sb.Append("\"security\":\"" + xCommand.security + "\",");
                sb.Append("\"token\":\"" + xCommand.token + "\"");
                sb.Append("}");
            }
            String url = Constants.MTCnterUrl + "/App/CustomerSmartCard";
            var content = new StringContent(sb.ToString());
            content.Headers.Add("ESS_KEY", Constants.ess_key);
            content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            var response = await _client.PostAsync(url, content);
            if (response.IsSuccessStatusCode)
            {

                this.retCardNr = await HoleData<Ess_ResponseGetCardNrOK>(response);
            }
            else
            {
                HttpStatusCode code = response.StatusCode;
                var content2 = await response.Content.ReadAsStringAsync();

                Handle_HttpStatusCode(code);
                this.retCardNr = GetError<Ess_ResponseError>(content2);

            }
        }
        /// <summary>
        /// Unlinks a customer from this device. HoleData parses both success and failure bodies as
        /// Ess_ResponseDeleteDevice, and exceptions propagate to the caller.
        /// </summary>
        public async Task DeleteDevice(String _pnr, String _typ, String _security, String _guid)
        {
            StringBuilder sb = new StringBuilder();
            {
                sb.Append("{");
                sb.Append("\"pnr\":\"" + _pnr + "\",");
                sb.Append("\"typ\":\"" + App.GetDeviceType(_typ) + "\",");
                sb.Append("\"security\":\"" + _security + "\",");
                sb.Append("\"guid_customer\":\"" + _guid + "\"");
                sb.Append("}");
            }
            String url = Constants.MTCnterUrl +"/App/RemoveLinkedCustomer";
            var content = new StringContent(sb.ToString());
            content.Headers.Add("ESS_KEY", Constants.ess_key);
            content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            var response = await _client.PostAsync(url, content);
            this.retAnwortDeldevice = await HoleData<Ess_ResponseDeleteDevice>(response);
        }
        /// <summary>
        /// Uploads log lines as a JSON array. Each line is escaped through
        /// DictionaryHelper.JsonText. A null lines collection throws before any request is sent.
        /// </summary>
        public async Task SendFiles(ess_logsenden data)
        {
            StringBuilder sb = new StringBuilder();
            {
                sb.Append("{");
                sb.Append("\"app_name\":\"" + data.app_name + "\",");
                sb.Append("\"file_type\":\"" + data.file_type + "\",");
                sb.Append("\"file_name\":\"" + data.file_name + "\",");
                sb.Append("\"lines\":[");
                int counter = 1;
                foreach (var line in data.lines)
                {
                    // A comma follows every element except the last: three lines give "a","b","c".
                    // An empty collection gives "lines":[].
                    if (counter== data.lines.Count())
                    {
                        sb.Append("\"" + DictionaryHelper.JsonText(line) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + DictionaryHelper.JsonText(line) + "\",");
                    }
                    counter++;
                }
 
                sb.Append("]}");
            }
            String url = Constants.MTCnterUrl + "/log";
            var content = new StringContent(sb.ToString());
            content.Headers.Add("ESS_KEY", Constants.ess_key);
            content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            var response = await _client.PostAsync(url, content);
            // Parsed as the base type, so only fields common to all responses are available.
            this.retAnswerSendLogdata = await HoleData<Ess_base>(response);    
        }
        /// <summary>
        /// Maps the answer to Answer_SendAvatarData. A null answer becomes UNKNOWN_ERROR. Error
        /// code -1011 becomes AUTHORIZATION_ERROR. A success body only becomes OK when its nested
        /// json_transfer carries code 200; any other answer leaves UNKNOWN_ERROR.
        /// </summary>
        public async Task SaveAvatarToServer(SendAvatarCommandPars xCommand)
        {
            // Preset so that a null result, an unexpected type, or an exception swallowed by the
            // empty catch all end as UNKNOWN_ERROR.
            retAnswer_SendAvatarData = Answer_SendAvatarData.UNKNOWN_ERROR;
            try
            {
                StringBuilder sb = new StringBuilder();
                {
                    sb.Append("{");
                    sb.Append("\"guid_customer\":\"" + xCommand.Guid + "\",");
                    sb.Append("\"pnr\":\"" + xCommand.pnr + "\",");
                    sb.Append("\"typ\":\"" + App.GetDeviceType(xCommand.typ) + "\",");
                    sb.Append("\"security\":\"" + xCommand.security + "\",");
                    sb.Append("\"data_type\":\"Avatar\",");
                    sb.Append("\"data\": {\"update_code\":\"" + xCommand.update_code + "\",");
                    sb.Append("\"image_base64\":\"" + xCommand.profilimage + "\"}");
                    sb.Append("}");
                }
                string url = Constants.MTCnterUrl + "/App/CustomerDataUpdate";
                var content = new StringContent(sb.ToString());
                content.Headers.Add("ESS_KEY", Constants.ess_key);
                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                var response = await _client.PostAsync(url, content);
                Ess_base avatardata = await HoleData<Ess_ResponseSendAvatarData>(response);
                if (avatardata == null)
                {
                    retAnswer_SendAvatarData = Answer_SendAvatarData.UNKNOWN_ERROR;
                    return;
                }
                else if (avatardata.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                {                       
                        // A null code makes Equals throw; the exception is swallowed and the
                        // preset UNKNOWN_ERROR remains.
                        if (((Ess_ResponseError)avatardata).code.Equals("-1011"))
                        {
                            retAnswer_SendAvatarData = Answer_SendAvatarData.AUTHORIZATION_ERROR;
                        }
                        else
                        {
                            retAnswer_SendAvatarData = Answer_SendAvatarData.UNKNOWN_ERROR; 
                        }
                    }
                else if (avatardata.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseSendAvatarData") == 0)
                {
                    // json_transfer is itself a JSON string inside the reply and is parsed a
                    // second time. GetData returns null when it is not JSON-shaped, and the
                    // null-conditional comparison then fails.
                    JsonTransfer? json_transfer = GetData<JsonTransfer>(((Ess_ResponseSendAvatarData)avatardata).json_transfer);
                    if ((json_transfer?.code == 200))
                    {
                        retAnswer_SendAvatarData = Answer_SendAvatarData.OK;
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Stores the raw response text as the URL without JSON parsing. An empty success body
        /// gives null. A failure body is parsed as Ess_ResponseError. There is no try/catch, so
        /// exceptions propagate.
        /// </summary>
        public async Task HoleRegisterUrl(String tProjektNr)
        {
            string strCommand = Constants.MTCnterUrl + "/App/GetRegistrationUrl?projectnr=" + tProjektNr;
            HttpResponseMessage response = await _client.GetAsync(strCommand);
            if (response.IsSuccessStatusCode)
            {
                string content = await response.Content.ReadAsStringAsync();
                if (content.Length > 0)
                {
                    this.retRegisterUrl = new Ess_RegistrationUrlOk { url = content};
                }
                else
                {
                    this.retRegisterUrl = null;
                    return;
                }
            }
            else
            {
                HttpStatusCode code = response.StatusCode;
                var _responceload = await response.Content.ReadAsStringAsync();
                this.retRegisterUrl = GetError<Ess_ResponseError>(_responceload);
                Handle_HttpStatusCode(code);
            }
        }
        /// <summary>
        /// Maps an error object's numeric code to a localised message, logs it tagged with page
        /// plus the code, and returns a project number only for -2000, taken from detail; every
        /// other code returns an empty string. A code that is not a number in Int16 range, or a
        /// cast or null failure, is caught and logged, and an empty string is returned.
        /// </summary>
        private string PrüfeAufFehler(Ess_base deserializedData, string page)
        {
            string errOut = "";
            try
            {
             
                // The code is a string, so "-1023" converts to -1023 and selects that case; "abc"
                // or "40000" throws and ends in the catch.
                switch (Convert.ToInt16(((Ess_ResponseError)deserializedData).code))
                {
                    case -2000:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_projektinwartung, "PrüfeAufFehler", page + "-2000");
                            errOut = CheckFunctions.GetProjektNrAusWartungsFehler(((Ess_ResponseError)deserializedData).detail);
                            break;
                        }
                    case -1023:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", page + "-1023");
                            break;
                        }
                    case -1029:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_Standort_noLicence, "PrüfeAufFehler", page + "-1029");
                            break;
                        }
                    case -1030:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", page + "-1030");
                            break;
                        }
                    case -1046:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", page + "-1046");
                            break;
                        }
                    case -1047:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", page + "-1047");
                            break;
                        }
                    case -1005:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsches_zeichen, "PrüfeAufFehler", page + "-1005");
                            break;
                        }
                    case -1011:
                        {
                            // For -1011 the HTTP status string selects the message. A null status
                            // throws here and is logged by the catch.
                            if (((Ess_ResponseError)deserializedData).status.CompareTo("403") == 0)
                            {
                                ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_deviceIsLocked, "PrüfeAufFehler", page + "-1011");

                            } else if (((Ess_ResponseError)deserializedData).status.CompareTo("400") == 0)
                            {
                                // With status "400" the detail text is parsed again as
                                // Error_detail. Inner codes -1047 and -1046 get ticket messages
                                // and other inner codes log nothing; an unparsable detail logs the
                                // wrong-credentials message, and an empty detail logs nothing.
                                String detail = ((Ess_ResponseError)deserializedData).detail;
                                if (detail.Length > 0)
                                {
                                    SerializeJsonData<Error_detail> deserializeErrorDetail = new SerializeJsonData<Error_detail>(detail);

                                    if (deserializeErrorDetail.deserializedData != null)
                                    {
                                        if (deserializeErrorDetail.deserializedData != null)
                                        {
                                            switch (deserializeErrorDetail.deserializedData.code)
                                            {
                                                case -1047:
                                                    {
                                                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketabgelaufen, "PrüfeAufFehler", page + "-1047");
                                                        break;
                                                    }
                                                case -1046:
                                                    {
                                                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.login_ticketistverbraucht, "PrüfeAufFehler", page + "-1046");
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", page + "-400");
                                    }
                                }
                            } 
                            else
                            {
                                ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", page + "-400-sonst");
                            }
                            break;
                        }
                    case -1012:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", page + "-1012");
                            break;
                        }
                    case -1014:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_noresponding, "PrüfeAufFehler", page + "-1014");
                            break;
                        }
                    case -1015:
                        {
                            ErrorLogger.ShowErrorLog(true, VorbestellAPPRes.error_falsche_anmeldedaten, "PrüfeAufFehler", page + "-1015");
                            break;
                        }
                    default:
                        {
                            // Unknown codes log the server's own detail text.
                            ErrorLogger.ShowErrorLog(true, ((Ess_ResponseError)deserializedData).detail, "PrüfeAufFehler", page +"-sonst");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {

                ErrorLogger.ShowErrorLog(true, ex.Message, "PrüfeAufFehler", "RestService");
            }
            return errOut;
        }
        /// <summary>
        /// Resolves a short URL to a project number in retString, which is set to an empty string
        /// on every failure path. Only an active project with a non-empty nr yields a value.
        /// </summary>
        public async Task HoleProjectIDOfShorturl(string shorturl)
        {
            Ess_base? _projectinfo = null;
            retString = string.Empty;
            try
            {
                // The short URL is appended as given, without URL encoding.
                string strCommand = Constants.MTCnterUrl + "/Project/" + " ?url=" +shorturl;
                
                HttpResponseMessage response = await _client.GetAsync(strCommand);
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    Ess_ResponseGetProjectData[] projectinfos = GetData<Ess_ResponseGetProjectData[]>(content);
                    // A non-JSON success body makes GetData return null and Length throw; the
                    // catch logs it, and retString stays the empty string set at the start.
                    if (projectinfos.Length == 0) { _projectinfo = null; }
                    else { _projectinfo = projectinfos[0]; }
                }
                else
                {
                    HttpStatusCode code = response.StatusCode;
                    var content = await response.Content.ReadAsStringAsync();
                    _projectinfo = GetError<Ess_ResponseError>(content);
                    // Exception behandeln
                    Handle_HttpStatusCode(code);
                }

                if (_projectinfo == null)
                {
                    ErrorLogger.ShowInfo(VorbestellAPPRes.login_Standortnummer + " " + shorturl + " " + VorbestellAPPRes.login_ungueltig);
                    retString = "";
                    return;
                }
                if (_projectinfo.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
                {
                    if (((Ess_ResponseError)_projectinfo).status == null || ((Ess_ResponseError)_projectinfo).code == null)
                    {                           
                        retString = "";
                        
                    }
                    // Logs and reports the message matching the server's error code.
                    string errOut = PrüfeAufFehler(_projectinfo, "LoginPage");
                    retString = "";
                    return;

                }
                else if (_projectinfo.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseGetProjectData") == 0)
                {
                    
                    // Inactive projects and projects with an empty nr both show the same
                    // wrong-credentials alert on the main page. A null nr throws and ends in the
                    // catch.
                    if (((Ess_ResponseGetProjectData)_projectinfo).orderapp_isactive)
                    {
                        if (((Ess_ResponseGetProjectData)_projectinfo).nr.Length > 0)
                        {
                            retString = ((Ess_ResponseGetProjectData)_projectinfo).nr;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(VorbestellAPPRes.error_error, VorbestellAPPRes.error_falsche_anmeldedaten, "OK");
                            retString = "";
                            return;
                        }
                                                                                     
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(VorbestellAPPRes.error_error, VorbestellAPPRes.error_falsche_anmeldedaten, "OK");
                        retString = "";
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "HoleProjectIDOfShorturl", "LoginPage");
                Data.SetUrl("");
            }
        }
        private void Handle_HttpStatusCode(HttpStatusCode code)
           {
            switch (code)
            {
                case HttpStatusCode.Moved:
                    break;
                case HttpStatusCode.OK:
                    break;
                case HttpStatusCode.NoContent:
                    break;
                case HttpStatusCode.BadRequest:
                    break;
                case HttpStatusCode.Unauthorized:
                    break;
                case HttpStatusCode.PaymentRequired:
                    break;
                case HttpStatusCode.Forbidden:
                    break;
                case HttpStatusCode.NotFound:
                    break;
                case HttpStatusCode.MultiStatus:
                    break;
                case HttpStatusCode.Conflict:
                    break;
            }
        }
        /// <summary>
        /// Prefers the text in ExceptionError and falls back to the exception message when it is
        /// null.
        /// </summary>
        private void ShowResponseError(ResponseError resperror, WebException ex, string func)
        {
            if (resperror.ExceptionError != null)
            {
                ErrorLogger.ShowErrorLog(true, resperror.ExceptionError, func, "ShowResponseError");
            }
            else
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, func, "ShowResponseError");
            }
        }
         /// <summary>
         /// Deserialises only text that, after trimming, starts and ends with matching braces or
         /// brackets. "  [ ] " passes as "[]", while "OK" or an empty or null string returns
         /// default(U) without logging. The text is encoded as UTF-16 bytes for the serializer, and
         /// parse errors are logged under the label "GetProjectData".
         /// </summary>
         public U GetData<U>(String s)
        {
            try
            {
                if (s?.Length > 0)
                {
                    s = s.Trim();
                    if((s.StartsWith("{") && s.EndsWith("}")) || (s.StartsWith("[") && s.EndsWith("]"))) 
                    {
                        using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(s)))
                        {
                            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(U));

                            return (U)serializer.ReadObject(ms);
                        }
                    }
                    else 
                    {
                        return default(U);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "GetProjectData", "RestService");
            }
            return default(U);
        }
        /// <summary>
        /// A body that begins with "&lt;!DOCTYPE html" (case-sensitive) is treated as an HTML error
        /// page and yields default(U). Anything else goes to SerializeJsonData, and a null body
        /// throws, is logged and returns default(U).
        /// </summary>
        private U GetError<U>(String ResponseData)
        {
            try
            {
                if (ResponseData.StartsWith("<!DOCTYPE html"))
                {
                    WebView webview = new WebView();
                    HtmlWebViewSource _htmlSource = new HtmlWebViewSource();
                    _htmlSource.Html = ResponseData;
                    webview.Source = _htmlSource;
                    return default(U);

                }

                return new SerializeJsonData<U>(ResponseData).deserializedData;
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "GetError", "RestService");
            }
            return default(U);
        }

        /// <summary>
        /// Returns the status of an HTTP response attached to the exception, or ExpectationFailed
        /// when there is none, for example after a connection failure.
        /// </summary>
        private HttpStatusCode GetHttpStatusCode(WebException wx)
        {
            if (wx.Response is HttpWebResponse response)
                return response.StatusCode;

            return HttpStatusCode.ExpectationFailed;
        }
        /// <summary>
        /// Sets retString to "true" only for a 2xx status; timeouts, DNS failures and other
        /// exceptions are logged and leave "false". The client has no base address in this code, so
        /// a relative URL throws and also yields "false".
        /// </summary>
        public async Task CheckUrl(String _url)
        {
            this.retString = "false";
            try
            {
               
                HttpResponseMessage response = await _client.GetAsync(_url);

                if (response.IsSuccessStatusCode)
                {
                    this.retString = "true";
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(true, ex.Message, "CheckUrl", "RestService");
            }
        }      
    }

    /// <summary>
    /// One customer's reply from HoleCustomerData, kept under the customer's key.
    /// </summary>
    public class SaveListElement
    {
        /// <summary>
        /// Compared with string.Equals, which is ordinal and case-sensitive.
        /// </summary>
        public string Key { get; set; }
        public Ess_base element { get; set; }
    }

    /// <summary>
    /// Carries an exception text that ShowResponseError prefers over the WebException message.
    /// </summary>
    public class ResponseError
    {
        public string ExceptionError { get; set; }
    }
}
