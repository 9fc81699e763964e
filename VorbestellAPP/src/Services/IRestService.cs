/*
 * Declares an asynchronous client for server requests whose tasks carry no result. Outcomes are
 * exposed through the GetRet getters instead, so a caller awaits an operation before reading the
 * matching getter. Customer data is held per key: it is fetched, read and removed with the same
 * key string. The type parameter T appears in no member signature.
 */
using System.Threading.Tasks;

namespace VorbestellAPP.Services;

public interface IRestService<T>
{
    Ess_base GetRetValue();
    string GetRetString();
    Ess_base GetRetCardNr();
    Ess_base GetRetLoginData();
    Ess_base GetRetCustomerData(string key);
    void DeleteRetCustomerData(string key);
    Ess_base GetRetCustomerPermissions();
    Ess_base GetRetCalendarData();
    Ess_base GetRetRegisterUrl();
    Ess_base GetRetAnwortDeldevice();
    Ess_base GetRetAnswerSendLogdata();
    bool GetRetNewVersionInStore();
    Answer_SendAvatarData GetRetAnswer_SendAvatarData();
    Task CheckForNewVersion();
    Task HoleProjectInfo(string projectNr, string page);
    Task HoleProjectIDOfShorturl(string shorturl);
    Task HoleSmartCardData(GetKartenNrCommandPar xCommand);
    Task HoleCustomerAutoLoginData(Ess_order xCommand);
    Task HoleCustomerData(string key, Ess_order xCommand, bool withPushnotifaction);
    Task HoleLoginData(string jsonBody);
    Task HoleCustomerPermissions(Ess_order xCommand);
    Task HoleCalendarData(Ess_order xCommand);
    Task SendFiles(ess_logsenden data);
    Task SaveAvatarToServer(SendAvatarCommandPars xCommand);
    Task HoleRegisterUrl(string tProjektNr);
    Task DeleteDevice(string _pnr, string _typ, string _security, string _guid);
    Task CheckUrl(string _url);
}
