// Stands in for the phone's platform web view (Android.Webkit.WebView): it knows the address of the
// page it shows and answers the app's scripts about it.
using Microsoft.Maui.Handlers;

namespace PhoneHost;

sealed class WebViewPart() : ViewHandler<IWebView, object>(ViewMapper, Commands)
{
    /// <summary>The loaded page; a web view that has loaded nothing shows about:blank.</summary>
    public string Location { get; set; } = "about:blank";

    static readonly CommandMapper<IWebView, WebViewPart> Commands = new(ViewCommandMapper)
    {
        [nameof(IWebView.EvaluateJavaScriptAsync)] = (part, _, arg) =>
        {
            var request = (EvaluateJavaScriptAsyncRequest)arg!;
            request.SetResult(request.Script == "window.location.href" ? part.Location : "null");
        },
    };

    protected override object CreatePlatformView() => new();

    /// <summary>The web view's platform part, made when the phone first loads a page into it.</summary>
    public static WebViewPart Of(WebView webView)
    {
        if (webView.Handler is WebViewPart part)
            return part;
        part = new WebViewPart();
        Element? page = webView;
        while (page is not null and not Page)
            page = page.Parent;
        if (page?.Handler?.MauiContext is { } context)
            part.SetMauiContext(context);
        webView.Handler = part;
        return part;
    }
}
