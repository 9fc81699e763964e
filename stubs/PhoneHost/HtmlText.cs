// Stands in for the phone's web view display (host): a web page's text, links shown as <a text -> href>.
using System.Net;
using System.Text.RegularExpressions;

namespace PhoneHost;

static partial class HtmlText
{
    /// <summary>
    /// Unlike a web view, which renders the page, returns only its text as non-empty lines, script,
    /// style and head dropped, links as &lt;a text -&gt; href&gt;.
    /// </summary>
    public static IEnumerable<string> Lines(string html, Uri page)
    {
        html = Hidden().Replace(html, "");
        html = Link().Replace(html, m =>
        {
            var text = WebUtility.HtmlDecode(Tag().Replace(m.Groups["text"].Value, " "));
            var href = WebUtility.HtmlDecode(m.Groups["href"].Value);
            if (Uri.TryCreate(page, href, out var absolute))
                href = absolute.ToString();
            return $"\u0001a {Spaces().Replace(text, " ").Trim()} -> {href}\u0002";
        });
        html = Break().Replace(html, "\n");
        html = Tag().Replace(html, " ");
        html = WebUtility.HtmlDecode(html).Replace('\u0001', '<').Replace('\u0002', '>');
        foreach (var line in html.Split('\n'))
        {
            var text = Spaces().Replace(line, " ").Trim();
            if (text.Length > 0)
                yield return text;
        }
    }

    [GeneratedRegex(@"<(script|style|head)\b.*?</\1\s*>|<!--.*?-->", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
    private static partial Regex Hidden();

    [GeneratedRegex(@"<a\b[^>]*?\bhref\s*=\s*[""']?(?<href>[^""'\s>]*)[""']?[^>]*>(?<text>.*?)</a\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
    private static partial Regex Link();

    [GeneratedRegex(@"<(br|/p|/div|/li|/tr|/h[1-6]|/table|/form|/title)\b[^>]*>|<(p|li|tr|h[1-6]|div)\b[^>]*>", RegexOptions.IgnoreCase)]
    private static partial Regex Break();

    [GeneratedRegex(@"<[^>]*>", RegexOptions.Singleline)]
    private static partial Regex Tag();

    [GeneratedRegex(@"[ \t\r\f\u00a0]+")]
    private static partial Regex Spaces();
}
