/*
 * Static helpers for push handling. They open the browser popup through Mopups on the main thread,
 * pass counter values to MensaOrderPage when it is the current Shell page, write the token to
 * files, and dispatch untyped data dictionaries. The shared _keys list is filled once by SetKeys;
 * ConsumeData builds the same eleven keys in a local list instead.
 */
using System.Collections;
using Mopups.Services;
using VorbestellAPP.Views;

namespace VorbestellAPP.Helpers;

public static class PushNotificationHelpers
{
    /// <summary>
    /// Null until SetKeys runs, so callers must call SetKeys before enumerating it, as
    /// _ConsumePData does.
    /// </summary>
    public static ArrayList _keys;

    public static void SendTokenToServer(string firebasetoken, string security)
    {
        // Only hands the token to DictionaryHelper.SaveFirebaseToken.
        DictionaryHelper.SaveFirebaseToken(firebasetoken);
    }

    public static void UpdateCounter(Dictionary<string, string> u)
    {
        // Types are compared by full name. Counters reach the page only when the main page is the
        // AppShell and its current page is MensaOrderPage; otherwise they are dropped.
        if (Application.Current.MainPage.GetType().FullName.Equals("VorbestellAPP.AppShell"))
        {
            var tAS = (AppShell)Application.Current.MainPage;
            if (tAS.CurrentPage.GetType().FullName.Equals("VorbestellAPP.Views.MensaOrderPage"))
                ((MensaOrderPage)tAS.CurrentPage).UpdateCounterWK(u);
        }
    }

    public static void SaveTokenInFile(string token)
    {
        try
        {
            // The same token is written to token.txt in a "lunchtime" folder under Documents,
            // which is created if needed, and to the cache folder; both files are overwritten.
            var tPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            tPath = Path.Combine(tPath, "lunchtime");
            if (!Directory.Exists(tPath)) Directory.CreateDirectory(tPath);
            var tCachePath = FileSystem.CacheDirectory;
            File.WriteAllText(Path.Combine(tPath, "token.txt"), token);
            File.WriteAllText(Path.Combine(tCachePath, "token.txt"), token);
        }
        catch (Exception tEx)
        {
            ErrorLogger.ShowErrorLog(true, tEx.Message, "SaveTokenInFile", "PushNotificationHelpers");
        }
    }

    public static void ShowBrowserPopup()
    {
        // PushAsync is not awaited. The popup is created after the caller has set the URL through
        // Data.SetUrl.
        MainThread.BeginInvokeOnMainThread(() => MopupService.Instance.PushAsync(new BrowserPopupPage()));
    }

    public static void ShowBrowserPopup(string message, string customer_guid)
    {
        MainThread.BeginInvokeOnMainThread(() => MopupService.Instance.PushAsync(new BrowserPopupPage(message, customer_guid)));
    }

    /// <summary>
    /// Same dispatch as the push delegate, but for object values, which are turned into strings.
    /// openlink opens the link directly, without the CheckUrl step, and an empty gotolink opens
    /// nothing.
    /// </summary>
    public static void ConsumeData(IDictionary<string, object> d)
    {
        if (d.ContainsKey("function"))
        {
            var s = d["function"].ToString();
            if (s.ToLower().Equals("openlink"))
            {
                if (d.ContainsKey("gotolink"))
                {
                    var x = d["gotolink"].ToString();
                    if (string.IsNullOrEmpty(x)) return;
                    Data.SetUrl(x);
                    ShowBrowserPopup();
                }
            }
            else if (s.ToLower().Equals("updatecounter"))
            {
                var tKeys = new ArrayList(20);
                {
                    tKeys.Add("guid");
                    tKeys.Add("cntopenorder_today");
                    tKeys.Add("cntpendingorder");
                    tKeys.Add("cntreceipts_today");
                    tKeys.Add("cnt_notification_unread");
                    tKeys.Add("locationname");
                    tKeys.Add("classname");
                    tKeys.Add("bankbalance");
                    tKeys.Add("surname");
                    tKeys.Add("firstname");
                    tKeys.Add("credit");
                }
                var _pdata = new Dictionary<string, string>();
                foreach (string tKey in tKeys)
                    if (d.ContainsKey(tKey))
                        _pdata.Add(tKey, d[tKey].ToString());
                UpdateCounter(_pdata);
            }
        }
    }

    public static void SetKeys()
    {
        // The list is built only on the first call; later calls keep the existing one.
        if (_keys == null)
        {
            _keys = new ArrayList(20);
            _keys.Add("guid");
            _keys.Add("cntopenorder_today");
            _keys.Add("cntpendingorder");
            _keys.Add("cntreceipts_today");
            _keys.Add("cnt_notification_unread");
            _keys.Add("locationname");
            _keys.Add("classname");
            _keys.Add("bankbalance");
            _keys.Add("surname");
            _keys.Add("firstname");
            _keys.Add("credit");
        }
    }
}
