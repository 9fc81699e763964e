// Stands in for the operator's web pages: portal (order, account, messages), eBon, menu plan, registration.
using System.Text;

namespace EssServer;

public static class Pages
{
    public static void Map(WebApplication app, Store s)
    {
        app.MapGet("/Default.aspx", (HttpContext ctx) =>
            Page(ctx, "Portal verlassen", "<p>Sie haben das Portal verlassen.</p>", "default page"));

        app.MapGet("/Error.html", (HttpContext ctx) =>
            Page(ctx, "Fehler", "<p>Der Zugang ist deaktiviert oder die Sitzung ist abgelaufen.</p>", "error page"));

        app.MapGet("/Publish/BON/BON_VIEW.aspx", (HttpContext ctx) =>
        {
            lock (s.Lock) return Ebon(ctx, s);
        });

        app.MapGet("/Speiseplan/{nr}", (HttpContext ctx, string nr) =>
        {
            lock (s.Lock) return MenuPlan(ctx, s, nr);
        });

        app.MapGet("/Register", (HttpContext ctx) =>
        {
            lock (s.Lock) return Register(ctx, s);
        });

        // The portal lives at each project's url: {url}/?{token}&target=ORDER|KONTO|Mitteilung.
        app.MapGet("/{**path}", (HttpContext ctx, string? path) =>
        {
            Project? p = s.Seed.Projects.FirstOrDefault(x => x.Url.Trim('/') == (path ?? "").Trim('/'));
            if (p == null) return Page(ctx, "Nicht gefunden", "<p>Diese Seite gibt es nicht.</p>", "not found", 404);
            lock (s.Lock) return Portal(ctx, s, p);
        });
    }

    static IResult Page(HttpContext ctx, string title, string body, string note, int status = 200)
    {
        ctx.Items["note"] = note;
        string html = $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{E(title)}</title></head>\n<body>\n<h1>{E(title)}</h1>\n{body}\n</body></html>\n";
        return Results.Content(html, "text/html; charset=utf-8", Encoding.UTF8, status);
    }

    static string E(string text) =>
        text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

    /// <summary>A link whose address is also shown, so it can be followed from a text screen.</summary>
    static string Link(string url, string label) => $"<a href=\"{E(url)}\">{E(label)}</a> ({E(url)})";

    static string Back(HttpContext ctx) => "<p>" + Link(Api.Base(ctx) + "/Default.aspx", "Zurück zur App") + "</p>";

    /// <summary>"?TOKEN&amp;target=ORDER&amp;day=..." : the first part without "=" is the token.</summary>
    static (string token, Dictionary<string, string> args) PortalQuery(HttpContext ctx)
    {
        string token = "";
        var args = new Dictionary<string, string>();
        foreach (string part in ctx.Request.QueryString.Value?.TrimStart('?').Split('&') ?? Array.Empty<string>())
        {
            int eq = part.IndexOf('=');
            if (eq < 0) { if (token.Length == 0) token = Uri.UnescapeDataString(part); }
            else args[Uri.UnescapeDataString(part.Substring(0, eq))] = Uri.UnescapeDataString(part.Substring(eq + 1));
        }
        return (token, args);
    }

    static IResult Portal(HttpContext ctx, Store s, Project p)
    {
        var (token, args) = PortalQuery(ctx);
        Customer? c = s.State.Sessions.TryGetValue(token, out Session? session) ? s.Customer(session.Customer) : null;
        if (c == null || c.Project != p.Nr || s.Link(c.Guid, session!.Security) == null)
            return Page(ctx, "Sitzung abgelaufen", "<p>Bitte melden Sie sich in der App neu an.</p><p>"
                + Link(Api.Base(ctx) + "/Error.html", "Weiter") + "</p>", "portal: invalid token", 401);
        if (c.Locked || !p.OrderAppActive || p.Maintenance)
            return Page(ctx, "Gesperrt", "<p>Der Zugang ist gesperrt.</p><p>" + Link(Api.Base(ctx) + "/Error.html", "Weiter") + "</p>",
                $"portal {c.User}: locked", 403);

        string self = Api.Base(ctx) + p.Url + "/?" + token;
        string target = args.GetValueOrDefault("target", "ORDER");
        var body = new StringBuilder();
        body.Append($"<p>{E(c.Name)}, {E(c.Classname)} – {E(p.Name)}</p>\n<p>")
            .Append(Link(self + "&target=ORDER", "Bestellen")).Append(" | ")
            .Append(Link(self + "&target=KONTO", "Konto")).Append(" | ")
            .Append(Link(self + "&target=Mitteilung", "Mitteilungen")).Append("</p>\n");

        string note;
        string title;
        switch (target)
        {
            case "KONTO":
                title = "Konto";
                note = $"portal {c.User}: account";
                Account(body, s, p, c);
                break;
            case "Mitteilung":
                title = "Mitteilungen";
                note = $"portal {c.User}: messages";
                Messages(body, s, c);
                break;
            default:
                title = "Bestellen";
                note = $"portal {c.User}: orders";
                string? result = null;
                if (args.TryGetValue("order", out string? orderDay) && DateOnly.TryParseExact(orderDay, "yyyy-MM-dd", out DateOnly od))
                {
                    int menu = int.TryParse(args.GetValueOrDefault("menu"), out int m) ? m - 1 : -1;
                    result = s.PlaceOrder(c, od, menu) ?? $"Bestellt für {Text.Date(od)}.";
                    note = $"portal {c.User}: order {orderDay}: {result}";
                }
                else if (args.TryGetValue("cancel", out string? cancelDay) && DateOnly.TryParseExact(cancelDay, "yyyy-MM-dd", out DateOnly cd))
                {
                    result = s.CancelOrder(c, cd) ?? $"Storniert für {Text.Date(cd)}.";
                    note = $"portal {c.User}: cancel {cancelDay}: {result}";
                }
                if (result != null) body.Append($"<p><strong>{E(result)}</strong></p>\n");
                string dayArg = args.GetValueOrDefault("day", "");
                Orders(body, s, c, self + "&target=ORDER" + (dayArg.Length > 0 ? "&day=" + dayArg : ""), dayArg);
                break;
        }
        body.Append(Back(ctx));
        return Page(ctx, title, body.ToString(), note);
    }

    /// <summary>The customer's next 14 days (or one day): booked, orderable, cancelable, with deadlines.</summary>
    static void Orders(StringBuilder body, Store s, Customer c, string here, string dayArg)
    {
        DateOnly today = DateOnly.FromDateTime(DateTime.Now);
        IEnumerable<DateOnly> dates = DateOnly.TryParseExact(dayArg, "yyyy-MM-dd", out DateOnly only)
            ? new[] { only }
            : Enumerable.Range(0, 14).Select(i => today.AddDays(i));
        body.Append($"<p>Guthaben: {E(Text.Money(s.Balance(c)))}</p>\n<ul>\n");
        foreach (DateOnly date in dates)
        {
            DayState d = s.Day(c, date);
            if (!d.HasMenu && d.Booking == null && dayArg.Length == 0) continue;
            string key = date.ToString("yyyy-MM-dd");
            body.Append($"<li>{E(Text.Date(date))}: ");
            if (d.Booking != null)
            {
                body.Append($"bestellt: {E(d.Booking.Menu)}");
                if (d.Cancelable) body.Append(" – ").Append(Link(here + "&cancel=" + key, "Stornieren"))
                    .Append($" – Storno bis {E(Text.Deadline(d.CancelUntil))}");
                else body.Append(" – Storno nicht mehr möglich");
            }
            else if (!d.HasMenu) body.Append("kein Essen");
            else if (d.Orderable)
            {
                body.Append($"bestellbar bis {E(Text.Deadline(d.OrderUntil))}");
                for (int i = 0; i < s.Seed.MenuRule.Menus.Count; i++)
                {
                    Menu m = s.Seed.MenuRule.Menus[i];
                    body.Append("<br>").Append(Link(here + $"&order={key}&menu={i + 1}", $"{m.Name} ({Text.Money(m.Price)}) bestellen"));
                }
            }
            else body.Append("Bestellschluss vorbei");
            body.Append("</li>\n");
        }
        body.Append("</ul>\n");
    }

    static void Account(StringBuilder body, Store s, Project p, Customer c)
    {
        DateOnly today = DateOnly.FromDateTime(DateTime.Now);
        List<Order> open = s.OrdersOf(c).Where(o => o.Date >= today).ToList();
        body.Append("<table>\n")
            .Append($"<tr><td>Name</td><td>{E(c.Name)}</td></tr>\n")
            .Append($"<tr><td>Kundennummer</td><td>{E(c.Nr)}</td></tr>\n")
            .Append($"<tr><td>Benutzer</td><td>{E(c.User)}</td></tr>\n")
            .Append($"<tr><td>Klasse</td><td>{E(c.Classname)} ({E(c.Groupname)})</td></tr>\n")
            .Append($"<tr><td>Standort</td><td>{E(p.Nr)} {E(p.LocationName)}</td></tr>\n")
            .Append($"<tr><td>Guthaben</td><td>{E(Text.Money(s.Balance(c)))}</td></tr>\n")
            .Append($"<tr><td>Digitaler Ausweis</td><td>{(p.IdCard ? "freigeschaltet" : "nicht freigeschaltet")}</td></tr>\n")
            .Append($"<tr><td>Offene Bestellungen</td><td>{open.Count}</td></tr>\n")
            .Append("</table>\n<ul>\n");
        foreach (Order o in open) body.Append($"<li>{E(Text.Date(o.Date))}: {E(o.Menu)} ({E(Text.Money(o.Price))})</li>\n");
        body.Append("</ul>\n");
    }

    /// <summary>Newest first; showing them marks them read.</summary>
    static void Messages(StringBuilder body, Store s, Customer c)
    {
        List<Message> list = s.State.Messages.Where(m => m.Customer == c.Guid).OrderByDescending(m => m.Time).ToList();
        if (list.Count == 0) body.Append("<p>Keine Mitteilungen.</p>\n");
        body.Append("<ul>\n");
        foreach (Message m in list)
            body.Append($"<li>{(m.Read ? "" : "NEU ")}{m.Time:dd.MM.yyyy HH:mm} {E(m.Text)}</li>\n");
        body.Append("</ul>\n");
        if (list.Any(m => !m.Read))
        {
            list.ForEach(m => m.Read = true);
            s.Save();
        }
    }

    /// <summary>eBon at App.EbonUrl's path: ?cid={customer guid}&amp;pid={project}&amp;dev=APP.</summary>
    static IResult Ebon(HttpContext ctx, Store s)
    {
        string cid = ctx.Request.Query["cid"].ToString(), pid = ctx.Request.Query["pid"].ToString();
        Customer? c = s.Customer(cid);
        Project? p = s.Project(pid);
        if (c == null || p == null || c.Project != p.Nr)
            return Page(ctx, "eBon", "<p>Unbekannter Teilnehmer.</p>" + Back(ctx), "ebon: unknown customer", 404);
        if (!p.EBon)
            return Page(ctx, "eBon", "<p>eBon ist für diesen Standort nicht freigeschaltet.</p>" + Back(ctx), $"ebon {c.User}: not enabled", 403);
        DateOnly today = DateOnly.FromDateTime(DateTime.Now);
        List<Order> receipts = s.OrdersOf(c).Where(o => o.Date <= today).OrderByDescending(o => o.Date).ToList();
        var body = new StringBuilder($"<p>{E(c.Name)} – {E(p.Name)}</p>\n");
        if (receipts.Count == 0) body.Append("<p>Keine Bons vorhanden.</p>\n");
        body.Append("<ul>\n");
        foreach (Order o in receipts) body.Append($"<li>Bon {E(Text.Date(o.Date))}: {E(o.Menu)} {E(Text.Money(o.Price))}</li>\n");
        body.Append("</ul>\n").Append(Back(ctx));
        return Page(ctx, "eBon", body.ToString(), $"ebon {c.User}: {receipts.Count} receipts");
    }

    /// <summary>Menu plan (the order_link of E5): the next two weeks of the weekly menu rule.</summary>
    static IResult MenuPlan(HttpContext ctx, Store s, string nr)
    {
        Project? p = s.Project(nr);
        if (p == null) return Page(ctx, "Speiseplan", "<p>Unbekannter Standort.</p>", "menu plan: unknown project", 404);
        DateOnly today = DateOnly.FromDateTime(DateTime.Now);
        var body = new StringBuilder($"<p>{E(p.Name)}</p>\n<ul>\n");
        foreach (DateOnly d in Enumerable.Range(0, 14).Select(i => today.AddDays(i)).Where(d => s.Seed.MenuRule.Weekdays.Contains(d.DayOfWeek)))
            body.Append($"<li>{E(Text.Date(d))}: ")
                .Append(string.Join(" / ", s.Seed.MenuRule.Menus.Select(m => E($"{m.Name} ({Text.Money(m.Price)})"))))
                .Append("</li>\n");
        body.Append("</ul>\n");
        return Page(ctx, "Speiseplan", body.ToString(), $"menu plan {p.Nr}");
    }

    /// <summary>Registration (E10's address): a GET form; with all fields filled it creates the customer.</summary>
    static IResult Register(HttpContext ctx, Store s)
    {
        var q = ctx.Request.Query;
        Project? p = s.Project(q["pnr"].ToString());
        if (p == null || !p.OrderAppActive || p.Maintenance)
            return Page(ctx, "Registrierung", "<p>Für diesen Standort ist keine Registrierung möglich.</p>", "register: not possible", 404);
        string[] fields = { "firstname", "surname", "classname", "user", "pwd" };
        Dictionary<string, string> v = fields.ToDictionary(f => f, f => q[f].ToString().Trim());
        string? error = null;
        if (fields.Any(f => q.ContainsKey(f)))
        {
            if (v.Where(kv => kv.Key != "classname").Any(kv => kv.Value.Length == 0)) error = "Bitte alle Felder ausfüllen.";
            else if (v.Values.Any(x => x.IndexOfAny(new[] { '"', '\\', '<', '>', '&' }) >= 0)) error = "Ungültiges Zeichen.";
            else if (s.Customers.Any(c => c.Project == p.Nr && string.Equals(c.User, v["user"], StringComparison.OrdinalIgnoreCase)))
                error = "Dieser Benutzername ist schon vergeben.";
            else
            {
                var c = new Customer
                {
                    Project = p.Nr,
                    Id = s.Customers.Max(x => x.Id) + 1,
                    Nr = (s.Customers.Select(x => int.TryParse(x.Nr, out int n) ? n : 0).Max() + 1).ToString(),
                    Guid = Guid.NewGuid().ToString(),
                    User = v["user"],
                    Password = v["pwd"],
                    Firstname = v["firstname"],
                    Surname = v["surname"],
                    Classname = v["classname"],
                    Groupname = v["classname"],
                };
                s.State.Registered.Add(c);
                s.Save();
                return Page(ctx, "Registrierung abgeschlossen",
                    $"<p>Willkommen, {E(c.Name)}. Melden Sie sich in der App mit Standort {E(p.Nr)} und Benutzer {E(c.User)} an.</p>" + Back(ctx),
                    $"register {p.Nr}/{c.User} created");
            }
        }
        string action = Api.Base(ctx) + "/Register";
        var body = new StringBuilder($"<p>{E(p.Name)}</p>\n");
        if (error != null) body.Append($"<p><strong>{E(error)}</strong></p>\n");
        body.Append($"<form method=\"get\" action=\"{E(action)}\">\n<input type=\"hidden\" name=\"pnr\" value=\"{E(p.Nr)}\">\n");
        foreach (string f in fields)
            body.Append($"<p><label>{f} <input name=\"{f}\" value=\"{E(f == "pwd" ? "" : v[f])}\"></label></p>\n");
        body.Append("<p><button type=\"submit\">Registrieren</button></p>\n</form>\n")
            .Append($"<p>Formular als Adresse: {E(action)}?pnr={E(p.Nr)}&amp;firstname=…&amp;surname=…&amp;classname=…&amp;user=…&amp;pwd=…</p>\n")
            .Append(Back(ctx));
        return Page(ctx, "Registrierung", body.ToString(), error == null ? $"register {p.Nr}: form" : $"register {p.Nr}: {error}");
    }
}
