/*
 * Declares the same set of members as IRestService, in a slightly different order, and likewise
 * leaves T unused in its signatures. Operations return bare Tasks, and results come from the
 * GetRet getters, typed Ess_base except for one string, one bool and one Answer_SendAvatarData, so
 * a caller awaits first and then reads. GetRetCustomerData and DeleteRetCustomerData take the key
 * passed to HoleCustomerData.
 */
using System.Threading.Tasks;

namespace VorbestellAPP.Services;

public interface ITodoService<T>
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
    Answer_SendAvatarData GetRetAnswer_SendAvatarData();
    bool GetRetNewVersionInStore();
    Task CheckForNewVersion();
    Task HoleProjectInfo(string projectNr, string page);
    Task HoleProjectIDOfShorturl(string shorturl);
    Task HoleSmartCardData(GetKartenNrCommandPar xCommand);
    Task HoleCustomerAutoLoginData(Ess_order xCommand);
    Task HoleCustomerData(string key, Ess_order xCommand, bool withPushnotifaction);
    Task HoleLoginData(string jsonBody);
    Task HoleCustomerPermissions(Ess_order xCommand);
    Task HoleCalendarData(Ess_order xCommand);
    Task SaveAvatarToServer(SendAvatarCommandPars xCommand);
    Task HoleRegisterUrl(string tProjektNr);
    Task DeleteDevice(string _pnr, string _typ, string _security, string _guid);
    Task SendFiles(ess_logsenden data);
    Task CheckUrl(string _url);
}
