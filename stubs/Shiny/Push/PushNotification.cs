// Stand-in for Shiny.Push's PushNotification: one received push message.
namespace Shiny.Push;

public sealed class PushNotification
{
    public PushNotification(IDictionary<string, string> data) => Data = data;

    public IDictionary<string, string> Data { get; }
}
