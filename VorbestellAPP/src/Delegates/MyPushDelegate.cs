/*
 * Handles Shiny push callbacks for the app. Received notifications that carry a body are handed,
 * on the main thread, to _ConsumePData, which reads keys from the data dictionary and may open a
 * browser popup, update counters or show an alert. Before any URL is followed,
 * App._todoService.CheckUrl is awaited and then GetRetString is read, so the result travels
 * through state kept on that service and the two calls must stay in this order. Token changes are
 * only stored on App, and unregistering runs the permission check again.
 */
using Shiny.Push;
using VorbestellAPP.Helpers;

namespace VorbestellAPP.Delegates;

public class MyPushDelegate : IPushDelegate
{
    //Functions are executed if the user opens the push notification
    public async Task OnEntry(PushNotification notification)
    {
        // Opening a notification triggers nothing here.
        await Task.CompletedTask;
    }

    //when push notification is received and the app is in the background
    public async Task OnReceived(PushNotification notification)
    {
        try
        {
            // On iOS the body is looked for under the key "aps.alert.body", elsewhere under
            // "body"; without it the notification is not consumed at all.
            if (DeviceHelper.BSIsIOS())
            {
                if (notification.Data.ContainsKey("aps.alert.body"))
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // BeginInvokeOnMainThread does not wait, so OnReceived returns before
                        // _ConsumePData finishes; errors inside it are caught and logged there.
                        await _ConsumePData(notification.Data);
                    });
            }
            else
            {
                var tDataText = "";
                foreach (var _entry in notification.Data)
                    tDataText = tDataText + _entry.Key + " : " + _entry.Value + " \n\r";
                if (notification.Data.ContainsKey("body"))
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await _ConsumePData(notification.Data);
                    });
            }
        }
        catch (Exception tEx)
        {
            ErrorLogger.ShowErrorLog(true, tEx.Message, "OnReceived", "Delegates");
        }
        await Task.CompletedTask;
    }

    //if the device changes the token in appserver, this handler receives the new token
    public async Task OnNewToken(string token)
    {
        try
        {
            // The token is only stored and flagged through App.Update_firebasetoken; nothing in
            // this method sends it anywhere.
            App.firebasetoken = token;
            App.Update_firebasetoken = true;
        }
        catch (Exception)
        {
        }

        await Task.CompletedTask;
    }

    //if push notification is unregisterd this handler will be called for unsubscribe
    public async Task OnUnRegistered(string token)
    {
        try
        {
            // Unregistering runs the push permission check again through a new PushRegistration.
            await new App.PushRegistration().CheckPermission();
        }
        catch (Exception)
        {
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// The action_key, function and showpopup sections are checked one after another, so one
    /// payload can trigger several of them. Indexing a missing key throws, which skips every later
    /// section and is logged by the outer catch.
    /// </summary>
    public async Task _ConsumePData(IDictionary<string, string> _pdata)
    {
        try
        {
            string tTitel;
            string tUrl;
            string tCustomer_guid;
            if (_pdata.ContainsKey("action_key"))
            {
                var tActionKey = _pdata["action_key"];
                // "title" is read without a check, so an action_key without a title ends the
                // method here.
                tTitel = _pdata["title"];
                // The comparison is exact and case-sensitive; only "OPEN_URL" with action_data is
                // handled.
                if (tActionKey.Equals("OPEN_URL"))
                    if (_pdata.ContainsKey("action_data"))
                    {
                        // action_data holds JSON; if it fails to parse, deserializedData is null
                        // and nothing is scheduled.
                        var tAD = new SerializeJsonData<action_data>(_pdata["action_data"]);
                        if (tAD != null && tAD.deserializedData != null)
                        {
                            tUrl = tAD.deserializedData.url;
                            tCustomer_guid = tAD.deserializedData.customer_guid;
                            if (!string.IsNullOrEmpty(tUrl))
                            {
                                // CheckUrl leaves its answer in the service, and only the exact
                                // string "true" lets the URL through.
                                await App._todoService.CheckUrl(tUrl);

                                if (App._todoService.GetRetString().Equals("true"))
                                {
                                    // Opening is deferred. The first tick comes after 5 seconds,
                                    // and the popup opens only when App.SleepTimer is false and
                                    // App.ShowPushnotificationPopup is true; until then it
                                    // ticks again every 5 seconds.
                                    var timer = Application.Current.Dispatcher.CreateTimer();
                                    timer.Interval = TimeSpan.FromSeconds(5);
                                    timer.Tick += (s, e) =>
                                    {
                                        try
                                        {
                                            // Stop does not end this tick, so when StopTimer is
                                            // set the checks below still run one last time.
                                            if (App.StopTimer) timer.Stop();
                                            if (!App.SleepTimer)
                                            {
                                                if (App.ShowPushnotificationPopup)
                                                {
                                                    // The URL is set before the popup is queued;
                                                    // ShowBrowserPopup itself moves to the main thread.
                                                    Task.Run(() =>
                                                    {
                                                        Data.SetUrl(tUrl);
                                                        PushNotificationHelpers.ShowBrowserPopup(tTitel, tCustomer_guid);
                                                    });

                                                    // Stopping right after queueing means the popup
                                                    // opens once per notification.
                                                    timer.Stop();
                                                }
                                            }
                                            else
                                            {
                                                timer.Start();
                                            }
                                        }
                                        catch (Exception tEx)
                                        {
                                            ErrorLogger.ShowErrorLog(true, tEx.Message, "SaveTokenInFile",
                                                "_ConsumePData");
                                            timer.Stop();
                                        }
                                    };

                                    timer.Start();
                                }
                            }
                        }

                        await Task.CompletedTask;
                    }
            }


            // This runs whatever the action_key section did. The function name is lower-cased, so
            // "OpenLink" and "openlink" both match.
            if (_pdata.ContainsKey("function"))
            {
                var _func = _pdata["function"].ToString();
                if (_func.ToLower().Equals("openlink"))
                {
                    if (_pdata.ContainsKey("gotolink"))
                    {
                        var _url = _pdata["gotolink"].ToString();
                        if (!string.IsNullOrEmpty(_url))
                        {
                            // The same CheckUrl and GetRetString pair is used as above; here the
                            // popup opens at once and without a title.
                            await App._todoService.CheckUrl(_url);
                                if (App._todoService.GetRetString().Equals("true"))
                                {
                                    Data.SetUrl(_url);
                                    PushNotificationHelpers.ShowBrowserPopup();
                                }
                        }
                    }

                    await Task.CompletedTask;
                }

                if (_func.ToLower().Equals("updatecounter"))
                {
                   
                    // SetKeys fills the shared key list on first use, and only those keys are
                    // forwarded to UpdateCounter; keys the payload lacks are left out.
                    PushNotificationHelpers.SetKeys();
                    var Parm = new Dictionary<string, string>();
                    foreach (string tKey in PushNotificationHelpers._keys)
                        if (_pdata.ContainsKey(tKey))
                            Parm.Add(tKey, _pdata[tKey].ToString());
                    PushNotificationHelpers.UpdateCounter(Parm);
                    await Task.CompletedTask;
                }
            }


            // With showpopup present, only a value of "true", in any casing, shows the alert;
            // without the key the alert is always shown. Both paths need "body".
            if (_pdata.ContainsKey("showpopup"))
            {
                if (_pdata["showpopup"].ToString().ToLower().Equals("true"))
                    if (Application.Current.MainPage != null)
                        await Application.Current.MainPage.DisplayAlert("Pushmitteilung1",
                            _pdata["body"].ToString(), "OK");
            }
            else
            {
                if (Application.Current.MainPage != null)
                    await Application.Current.MainPage.DisplayAlert("Pushmitteilung1", _pdata["body"].ToString(), "OK");
            }
        }
        catch (Exception tEx)
        {
            ErrorLogger.ShowErrorLog(true, tEx.Message, "_ConsumePData", "MyPushDelegate");
        }
    }
}
