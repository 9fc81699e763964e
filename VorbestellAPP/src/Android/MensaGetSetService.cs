/*
 * Android implementation of IMensaGetSetService. Most members forward to static App methods that
 * make the server calls, and several log and swallow exceptions. App's universal values hold
 * shared state: the keys iPeID and PushServiceToken remember what was last sent. SendTokenToServer
 * and SendAgreementToServer use them to call the server only when the user id or token has
 * changed, and both compare against and update the same iPeID key. Init must store a context
 * before GetScreenHeightWidth can measure the display.
 */
using System;
using System.Threading.Tasks;
using Android.Runtime;
using VorbestellAPP.Android;
using VorbestellAPP.Models;
using VorbestellAPP.Resources;
using VorbestellAPP.Views;

namespace VorbestellAPP.Android
{
    public class MensaGetSetService : Java.Lang.Object, IMensaGetSetService
    {
        private static global::Android.Content.Context? _context;
        private static UserItem? objMensaChoice;

        public static void Init(global::Android.Content.Context context)
        {
            _context = context;
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <param name="iPeID"></param>
        public async Task<bool> SendTokenToServer(string strToken, int iPeID)
        {
            // bRet stays true. An empty token, an unchanged id and token, and a completed server
            // call all return true; only a caught exception returns false.
            bool bRet = true;
            try
            {
                bool bSendToServer = false;
                if(string.IsNullOrEmpty(strToken))
                    return bRet;

                if (App.GetUniversalValue("iPeID") == null || App.GetUniversalValue("iPeID") != iPeID)
                {
                    bSendToServer = true;
                }
                object token;
                token = App.GetUniversalValue("PushServiceToken");
                // The stored token is compared with the raw, uncleaned token, because the raw form
                // is what gets stored below.
                if (token == null || token.ToString() != strToken)
                {
                    bSendToServer = true;
                }

                if (bSendToServer)
                {
                    // Only the cleaned copy goes to the server, and the raw token is kept for
                    // storage. For example, " abc\r\n" is sent as "abc" but stored as " abc\r\n".
                    string strRawToken = strToken;
                    strToken = strToken.Replace("\n", "");
                    strToken = strToken.Replace("\r", "");
                    strToken = strToken.Trim();
                    strToken = strToken.TrimEnd();
                    strToken = strToken.TrimStart();

                    string? strRet = await App.SendTokenToServerAsync(strToken); //Server Call
                    // Quotes are stripped from the reply and a null reply becomes empty. The reply
                    // affects neither what is stored nor the return value.
                    strRet = strRet != null ? strRet.Replace("\"", "") : ""; //Ok oder Fehler
                    // Id and token are stored only after the server call, so a failed call is
                    // sent again next time.
                    App.SetUniversalValue("iPeID", iPeID);
                    App.SetUniversalValue("PushServiceToken", strRawToken);
                }
            }
            catch(Exception ex)
            {

                ErrorLogger.ShowErrorLog(false, ex.Message, "SendTokenToServerAsync", "MensaGetSetService_Android");
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <param name="iPeID"></param>
        public async Task<string?> SendAgreementToServer(int iPeID)
        {
            bool bUpdate = false;
            string strRet = "";
            try
            {
                // When the stored id already equals iPeID, no call is made and the empty string is
                // returned.
                if (App.GetUniversalValue("iPeID") == null || App.GetUniversalValue("iPeID") != iPeID)
                {
                    bUpdate = true;
                }
                if(bUpdate)
                {
                    strRet = await App.SendAgreementToServerAsync(); //Server Call
                    strRet = strRet.Replace("\"", ""); //Ok oder Fehler
                    // Stored only once an answer came; a failed request or a missing answer
                    // throws before this, so the agreement is sent again for this user.
                    App.SetUniversalValue("iPeID", iPeID);
                }
            }
            catch(Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "SendAgreementToServer", "MensaGetSetService_Android");
                // Returns whatever strRet holds here: empty if the server call threw, or the reply
                // before quote removal if Replace threw.
                return strRet;
            }
            return strRet;
        }


        public bool CheckLocationPermission()
        {
            return true;
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        public void GetScreenHeightWidth()
        {
            try
            {
                // Each step is null-conditional, so a missing context or window service leaves
                // App's stored size unchanged.
                global::Android.Views.IWindowManager? objWindowManager = _context?.GetSystemService(global::Android.Content.Context.WindowService)?.JavaCast<global::Android.Views.IWindowManager>();
                if (objWindowManager != null)
                {
                    global::Android.Views.Display? objDisplay = objWindowManager.DefaultDisplay;
                    if (objDisplay != null)
                    {
                        global::Android.Util.DisplayMetrics? displaymetrics = new global::Android.Util.DisplayMetrics();
                        objDisplay.GetMetrics(displaymetrics);
                        int height = displaymetrics.HeightPixels;
                        int width = displaymetrics.WidthPixels;
                        // Pixels are divided by App.ScreenPresentationDensity and rounded. For
                        // example, a height of 2400 pixels at density 3 is stored as 800.
                        App.ScreenHeight = (int)Math.Round(height / App.ScreenPresentationDensity);
                        App.ScreenWidth = (int)Math.Round(width / App.ScreenPresentationDensity);
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "GetScreenHeightWidth", "MensaGetSetService_Android");
            }
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        public async Task<string> SendPasswordLinkToEmail(List<EmailMessage> messages)
        {
            return await App.SendPasswordLinkToEmail(messages);
        }



        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        public bool CheckLocation()
        {
            return false;
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        public async Task DeleteTeilnehmer(List<UserItem> objListMensaUser, int iPeIDDel)
        {
            try
            {
                // Failures are only logged, so callers cannot tell whether the deletion happened.
                await App.DeleteTeilnehmer(objListMensaUser, iPeIDDel);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "DeleteTeilnehmer", "MensaGetSetService_Android");
            }
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <param name="objRegister"></param>
        public async Task<List<UserItem>?> RegisterUser(UserInfo objRegister)
        {
            // Unlike DeleteTeilnehmer, exceptions from App.RegisterUser reach the caller.
            return await App.RegisterUser(objRegister);
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        public async Task<int> SendText()
        {
            return await App.SendText();
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        /// <returns></returns>
        public async Task<int> SendTextFromMain()
        {
            // Calls the same App.SendText as SendText, so both members give the same result.
            return await App.SendText();
        }


        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        public async Task<UserItem?> GetMensaUser()
        {
            UserItem? objUser = null;
            try
            {
                // The stored iPeID must exist and parse as an int. Otherwise the exception is
                // logged and null is returned. The user is loaded only when App.GetMensaPerson
                // returns a positive id for that person.
                int iMensaId = await App.GetMensaPerson(Int32.Parse(App.GetUniversalValue("iPeID")!.ToString()!));
                if (iMensaId > 0)
                {
                    string strPeId = App.GetUniversalValue("iPeID")!.ToString()!;
                    if (!string.IsNullOrEmpty(strPeId))
                    {
                        objUser = await App.GetMensaUser(Int32.Parse(strPeId));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "GetMensaUser", "MensaGetSetService_Android");
            }
            return objUser;
        }

        /// <summary>
        /// build in IMensaGetSetService
        /// </summary>
        public void JavascriptBridgeFromNative(Views.Rechtliches objLegal)
        {
            try
            {
                // A new bridge is created on each call and is not kept afterwards.
                BrowserJavaScriptNativeBridge javaScriptNativeBridge = new BrowserJavaScriptNativeBridge();
                javaScriptNativeBridge.LoadDocumentURLFromBrowser(objLegal);
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowErrorLog(false, ex.Message, "JavascriptBridgeFromNative", "MensaGetSetService_Android");
            }
        }
    }
}
