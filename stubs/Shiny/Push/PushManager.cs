// Stand-in for Shiny.Push's push manager: the phone's push registration; the phone host delivers messages through ReceiveAsync.
using Microsoft.Maui.Storage;
using System.Security.Cryptography;

namespace Shiny.Push;

public sealed class PushManager : IPushManager
{
    const string TokenKey = "Shiny.Push.RegistrationToken";

    readonly IEnumerable<IPushDelegate> delegates;

    public PushManager(IEnumerable<IPushDelegate> delegates) => this.delegates = delegates;

    /// <summary>The phone always grants push; the token is made on first use and kept across starts.</summary>
    public async Task<PushAccessState> RequestAccess()
    {
        var token = Preferences.Default.Get<string?>(TokenKey, null);
        if (token is null)
        {
            token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            Preferences.Default.Set(TokenKey, token);
            foreach (var d in delegates)
                await d.OnNewToken(token);
        }
        return new PushAccessState(AccessState.Available, token);
    }

    /// <summary>A push message arrives: every delegate receives it.</summary>
    public async Task ReceiveAsync(IDictionary<string, string> data)
    {
        var notification = new PushNotification(data);
        foreach (var d in delegates)
            await d.OnReceived(notification);
    }
}
