using VorbestellAPP.Models;
using VorbestellAPP.Resources;

namespace VorbestellAPP
{
    /// <summary>
    /// IMensaGetSetService.cs
    /// </summary>
    public interface IMensaGetSetService
    {
        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <param name="iPeID"></param>
        Task<bool> SendTokenToServer(string strToken, int iPeID);

        /// <summary>
        /// build in IMensaGetSetService SendAgreementToServer
        /// </summary>
        /// <param name="iPeID"></param>
        Task<string?> SendAgreementToServer(int iPeID);

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        bool CheckLocationPermission();
        
        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        void GetScreenHeightWidth();

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        Task<string> SendPasswordLinkToEmail(List<EmailMessage> messages);

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        bool CheckLocation();

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        Task DeleteTeilnehmer(List<UserItem> objListMensaUser, int iPeIDDel);

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <param name="objRegister"></param>
        Task<List<UserItem>?> RegisterUser(UserInfo objRegister);

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        Task<int> SendText();

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        Task<int> SendTextFromMain();

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        Task<UserItem?> GetMensaUser();

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        void JavascriptBridgeFromNative(Views.Rechtliches objLegal);
    }
}
