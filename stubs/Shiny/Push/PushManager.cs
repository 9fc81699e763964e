// Stand-in for Shiny.Push's push manager: the phone's push registration; the phone host delivers messages through ReceiveAsync.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System.Security.Cryptography;

namespace Shiny.Push;

public sealed class PushManager : IPushManager
{
    const string TokenKey = "Shiny.Push.RegistrationToken";

    readonly IEnumerable<IPushDelegate> delegates;

    public PushManager(IEnumerable<IPushDelegate> delegates) => this.delegates = delegates;

    /// <summary>
    /// The phone always grants push; the token is made on first use and kept across starts. A new token
    /// reaches the delegates afterwards on the main thread, as the platform's token callback does, so the
    /// caller has the access state first.
    /// </summary>
    public Task<PushAccessState> RequestAccess()
    {
        var token = Preferences.Default.Get<string?>(TokenKey, null);
        if (token is null)
        {
            token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            Preferences.Default.Set(TokenKey, token);
            string newToken = token;
            Application.Current!.Dispatcher.Dispatch(async () =>
            {
                foreach (var d in delegates)
                    await d.OnNewToken(newToken);
            });
        }
        return Task.FromResult(new PushAccessState(AccessState.Available, token));
    }

    /// <summary>A push message arrives: every delegate receives it.</summary>
    public async Task ReceiveAsync(IDictionary<string, string> data)
    {
        var notification = new PushNotification(data);
        foreach (var d in delegates)
            await d.OnReceived(notification);
    }
}
