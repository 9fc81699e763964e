/*
 * Supplies an HttpMessageHandler chosen per platform, the stage an HttpClient hands its requests
 * to.
 */
using System.Net.Http;

namespace VorbestellAPP.Services
{
    // https://learn.microsoft.com/de-de/dotnet/api/system.net.http.httpclienthandler.servercertificatecustomvalidationcallback?view=net-8.0
    public interface IHttpsClientHandlerService
    {
        HttpMessageHandler GetPlatformMessageHandler();
    }
}
