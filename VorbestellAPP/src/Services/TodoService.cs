/*
 * Passes every call straight to an injected IRestService<T> and adds no logic of its own. The
 * request methods return a plain Task with no value, so any data reaches callers only through the
 * GetRet getters, which read whatever the REST service holds. All state therefore lives in that
 * service, and this class only forwards calls to it.
 */
using System.Threading.Tasks;
using VorbestellAPP;
using VorbestellAPP.Services;

namespace VorbestellApp.Services
{
	public class TodoService<T> : ITodoService<T>
	{
		/// <summary>
		/// This is the only field, so this wrapper holds no data of its own.
		/// </summary>
		private IRestService<T> _restService;

		/// <summary>
		/// The service is stored without a check, so a null argument shows up only at the first
		/// call, as a NullReferenceException.
		/// </summary>
		public TodoService(IRestService<T> service)
		{
			_restService = service;
		}

		/// <summary>
		/// Each task is returned without being awaited, so its exceptions reach the caller when the
		/// caller awaits it.
		/// </summary>
		public Task CheckForNewVersion()
		{
			return _restService.CheckForNewVersion();
		}

		public Task HoleProjectInfo(string projectNr, string page)
		{
			return _restService.HoleProjectInfo(projectNr, page);
		}

		public Task HoleProjectIDOfShorturl(string shorturl)
		{
			return _restService.HoleProjectIDOfShorturl(shorturl);
		}

		public Task HoleSmartCardData(GetKartenNrCommandPar xCommand)
		{
			return _restService.HoleSmartCardData(xCommand);
		}

		public Task HoleCustomerAutoLoginData(Ess_order xCommand)
		{
			return _restService.HoleCustomerAutoLoginData(xCommand);
		}

		/// <summary>
		/// The key, the order and the push-notification flag are passed on unchanged.
		/// </summary>
		public Task HoleCustomerData(string key, Ess_order xCommand, bool withPushnotifaction)
		{
			return _restService.HoleCustomerData(key, xCommand, withPushnotifaction);
		}

		public Task HoleCustomerPermissions(Ess_order xCommand)
		{
			return _restService.HoleCustomerPermissions(xCommand);
		}

		public Task HoleLoginData(string jsonBody)
		{
			return _restService.HoleLoginData(jsonBody);
		}

		public Task HoleCalendarData(Ess_order xCommand)
		{
			return _restService.HoleCalendarData(xCommand);
		}

		public Task SaveAvatarToServer(SendAvatarCommandPars xCommand)
		{
			return _restService.SaveAvatarToServer(xCommand);
		}

		public Task HoleRegisterUrl(string tProjektNr)
		{
			return _restService.HoleRegisterUrl(tProjektNr);
		}

		public Task SendFiles(ess_logsenden data)
		{
			return _restService.SendFiles(data);
		}

		public Task DeleteDevice(string _pnr, string _typ, string _security, string _guid)
		{
			return _restService.DeleteDevice(_pnr, _typ, _security, _guid);
		}

		public Task CheckUrl(string _url)
		{
			return _restService.CheckUrl(_url);
		}

		public Ess_base GetRetValue()
		{
			return _restService.GetRetValue();
		}

		public string GetRetString()
		{
			return _restService.GetRetString();
		}

		public Ess_base GetRetCardNr()
		{
			return _restService.GetRetCardNr();
		}

		public Ess_base GetRetLoginData()
		{
			return _restService.GetRetLoginData();
		}

		/// <summary>
		/// Customer data is looked up by the same key used for HoleCustomerData.
		/// </summary>
		public Ess_base GetRetCustomerData(string key)
		{
			return _restService.GetRetCustomerData(key);
		}

		/// <summary>
		/// Removes the stored customer data for this key inside the REST service.
		/// </summary>
		public void DeleteRetCustomerData(string key)
		{
			_restService.DeleteRetCustomerData(key);
		}

		public Ess_base GetRetCustomerPermissions()
		{
			return _restService.GetRetCustomerPermissions();
		}

		public Ess_base GetRetCalendarData()
		{
			return _restService.GetRetCalendarData();
		}

		public Ess_base GetRetAnswerSendLogdata()
		{
			return _restService.GetRetAnswerSendLogdata();
		}

		public Answer_SendAvatarData GetRetAnswer_SendAvatarData()
		{
			return _restService.GetRetAnswer_SendAvatarData();
		}

		public Ess_base GetRetRegisterUrl()
		{
			return _restService.GetRetRegisterUrl();
		}

		public Ess_base GetRetAnwortDeldevice()
		{
			return _restService.GetRetAnwortDeldevice();
		}

		/// <summary>
		/// The flag comes from the service and is filled in by CheckForNewVersion.
		/// </summary>
		public bool GetRetNewVersionInStore()
		{
			return _restService.GetRetNewVersionInStore();
		}
	}
}
