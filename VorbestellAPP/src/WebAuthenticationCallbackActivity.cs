/*
 * Receives the browser redirect that ends a MAUI WebAuthenticator sign-in on Android. The intent
 * filter accepts browsable VIEW intents with the xamarinessentials scheme, and NoHistory keeps
 * this activity off the back stack.
 */
using Android.App;
using Android.Content.PM;
using Microsoft.Maui.Authentication;

namespace VorbestellAPP
{
    [Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionView },
                       Categories = new[] { global::Android.Content.Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable },
                       DataScheme = "xamarinessentials")]
    public class WebAuthenticationCallbackActivity : WebAuthenticatorCallbackActivity
    {
    }
}
