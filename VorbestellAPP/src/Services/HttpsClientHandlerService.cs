using System.Net.Http;

namespace VorbestellAPP.Services
{
    /// <summary>
    /// The handler HttpClient is built on; certificates are validated the platform's way.
    /// </summary>
    public class HttpsClientHandlerService : IHttpsClientHandlerService
    {
        public HttpMessageHandler GetPlatformMessageHandler()
        {
            return new HttpClientHandler();
        }
    }
}
