// Stands in for the operator's centre server: the REST API the app calls (E1-E13 of notes/server.md).
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace EssServer;

public static class Api
{
    public const string Prefix = "/CenterService/Zentrale/Rest/Api";

    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Map(WebApplication app, Store s)
    {
        var api = app.MapGroup(Prefix);

        // E1: current app version in the store, per platform.
        api.MapGet("/App/GetCurrentVersion/{os}", (HttpContext ctx, string os) =>
        {
            if (!s.Seed.AppVersions.TryGetValue(os, out string? version))
                return Error(ctx, 400, -1005, "Unbekanntes Betriebssystem", $"Kein Versionseintrag für {os}");
            Note(ctx, $"version {os} {version}");
            return Ok(new { version, info = "" });
        });

        // E2: log file upload; the body is hand-built by the app and may be invalid JSON.
        api.MapPost("/log", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            string name = b["file_name"];
            if (name.Length == 0) return Error(ctx, 400, -1005, "Dateiname fehlt", "file_name fehlt");
            lock (s.Lock)
            {
                if (s.State.Logs.Any(l => l.Name == name))
                    return Error(ctx, 400, -1016, "Logdatei doppelt", $"Die Logdatei {name} wurde schon empfangen");
                s.State.Logs.Add(new LogFile { Name = name, Received = DateTime.Now, Body = b.Raw });
                s.Save();
            }
            Note(ctx, $"log {name} stored ({b.Lines} lines)");
            return Ok(new { });
        });

        // E3: login with user and password or with "TICKET=<ticket>".
        api.MapPost("/App/CustomerCreateLogin", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            string user = b["user"], pnr = b["pnr"], security = b["security"];
            lock (s.Lock)
            {
                if (user.Length == 0 || security.Length == 0)
                    return Error(ctx, 400, -1014, "Anmeldung fehlt", "User must log in or a valid Ticket must be sent");
                if (s.Seed.LockedDevices.Contains(security)) return DeviceLocked(ctx);
                Project? p = s.Project(pnr);
                if (p == null) return Error(ctx, 400, -1030, "Unbekannter Standort", $"Die Standortnummer {pnr} ist unbekannt");
                if (Gate(ctx, p) is IResult closed) return closed;

                Customer? c;
                Ticket? ticket = null;
                if (user.StartsWith("TICKET=", StringComparison.Ordinal))
                {
                    string code = user.Substring(7);
                    ticket = s.Seed.Tickets.FirstOrDefault(t => t.Code == code && t.Project == p.Nr);
                    if (ticket == null) return Nested(ctx, -1015, "Ticket", "Das Ticket ist unbekannt");
                    if (s.State.UsedTickets.ContainsKey(code)) return Nested(ctx, -1046, "Ticket", "Ticket bereits verbraucht");
                    if (ticket.Expires < DateTime.Now) return Nested(ctx, -1047, "Ticket", "Ticket abgelaufen");
                    c = s.Customer(ticket.Customer);
                }
                else
                {
                    c = s.Customers.FirstOrDefault(x => x.Project == p.Nr
                        && string.Equals(x.User, user, StringComparison.OrdinalIgnoreCase) && x.Password == b["pwd"]);
                }
                if (c == null) return Nested(ctx, -1015, "Anmeldung", "Benutzername oder Passwort falsch");
                if (c.Locked) return Nested(ctx, -1024, "Gesperrt", "Teilnehmer ist gesperrt");

                if (ticket != null) s.State.UsedTickets[ticket.Code] = DateTime.Now;
                DeviceLink? link = s.Link(c.Guid, security);
                if (link == null)
                {
                    link = new DeviceLink { Customer = c.Guid, Security = security, Linked = DateTime.Now };
                    s.State.Links.Add(link);
                }
                link.Typ = b["typ"];
                link.NotifyToken = b["notifytoken"];
                link.Device = b["deviceinfo"];
                link.AppVersion = b["appversion"];
                string token = s.NewSession(c, security);
                s.Save();
                Note(ctx, $"login {p.Nr}/{c.User}{(ticket != null ? " by ticket " + ticket.Code : "")} ok");
                return LoginOk(ctx, p, c, token);
            }
        });

        // E4: customer data right after the login.
        api.MapPost("/App/CustomerData", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid_customer"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                string notify = b["notifytoken"];
                if (notify.Length > 0 && s.Link(c.Guid, b["security"]) is DeviceLink link && link.NotifyToken != notify)
                {
                    link.NotifyToken = notify;
                    s.Save();
                }
                Note(ctx, $"customer data {p.Nr}/{c.User}");
                return Ok(CustomerData(ctx, s, p, c));
            }
        });

        // E5: one day item per date from the orders and the weekly menu rule.
        api.MapPost("/App/CustomerOrderCounter", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid_customer"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                if (!DateOnly.TryParseExact(b["start_date"], "yyyy-MM-dd", out DateOnly start)
                    || !DateOnly.TryParseExact(b["end_date"], "yyyy-MM-dd", out DateOnly end)
                    || end < start || end.DayNumber - start.DayNumber > 366)
                    return Error(ctx, 400, -1005, "Ungültiger Zeitraum", "start_date und end_date im Format yyyy-MM-dd");
                var items = new List<object>();
                for (DateOnly d = start; d <= end; d = d.AddDays(1)) items.Add(DayItem(s.Day(c, d)));
                var answer = new Dictionary<string, object>
                {
                    ["mealtime_id"] = 1,
                    ["customer_id"] = c.Nr,
                    ["customer_guid"] = c.Guid,
                    ["start_date"] = b["start_date"],
                    ["end_date"] = b["end_date"],
                    ["items"] = items,
                };
                if (p.MenuPlan != null)
                    answer["order_link"] = new
                    {
                        href = Base(ctx) + "/Speiseplan/" + p.Nr,
                        type = "text/html",
                        description = p.MenuPlan.Description,
                        orientation = p.MenuPlan.Orientation,
                    };
                Note(ctx, $"calendar {p.Nr}/{c.User} {b["start_date"]}..{b["end_date"]}, {s.OrdersOf(c).Count(o => o.Date >= start && o.Date <= end)} booked");
                return Ok(answer);
            }
        });

        // E6: fresh token for a linked customer on this device.
        api.MapPost("/App/CustomerAutoLogin", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                string token = s.NewSession(c, b["security"]);
                s.Save();
                Note(ctx, $"auto-login {p.Nr}/{c.User} ok");
                return LoginOk(ctx, p, c, token);
            }
        });

        // E7: digital ID card number with its lease.
        api.MapPost("/App/CustomerSmartCard", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                if (!s.State.Sessions.TryGetValue(b["token"], out Session? session) || session.Customer != c.Guid || session.Security != b["security"])
                    return Error(ctx, 401, -1011, "Sitzung beendet", "Das Token ist ungültig");
                if (!p.IdCard)
                    return Error(ctx, 400, -1029, "Digitaler Ausweis ist nicht freigeschaltet", $"Standort {p.Nr} hat keinen digitalen Ausweis");
                DateTime now = DateTime.UtcNow;
                var card = new Card
                {
                    CardNr = $"{p.Nr}-{c.Nr}-{Convert.ToHexString(RandomNumberGenerator.GetBytes(4))}",
                    LeaseUtc = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc).AddSeconds(s.Seed.CardLeaseSeconds),
                };
                s.State.Cards[c.Guid] = card;
                s.Save();
                Note(ctx, $"card {card.CardNr} until {card.LeaseUtc:yyyy-MM-dd HH:mm:ss} UTC");
                return Ok(new
                {
                    version = "1.0",
                    cardnr = card.CardNr,
                    leasetimesec = s.Seed.CardLeaseSeconds.ToString(CultureInfo.InvariantCulture),
                    leasedate = card.LeaseUtc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    leasedateutc = card.LeaseUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                });
            }
        });

        // E8 and E9: project by number, or by short code as /Project/%20?url=<short>.
        api.MapGet("/Project/{nr?}", (HttpContext ctx, string? nr) =>
        {
            string? shortCode = ctx.Request.Query["url"];
            Project? p = shortCode != null
                ? s.Seed.Projects.FirstOrDefault(x => x.Short == shortCode.Trim())
                : s.Project(nr?.Trim());
            Note(ctx, p == null ? "project not found" : $"project {p.Nr}");
            return Ok(p == null ? Array.Empty<object>() : new[] { ProjectData(ctx, p) });
        });

        // E10: registration page address as plain text.
        api.MapGet("/App/GetRegistrationUrl", (HttpContext ctx) =>
        {
            string pnr = ctx.Request.Query["projectnr"].ToString();
            Project? p = s.Project(pnr);
            if (p == null) return Error(ctx, 400, -1030, "Unbekannter Standort", $"Die Standortnummer {pnr} ist unbekannt");
            if (Gate(ctx, p) is IResult closed) return closed;
            string url = Base(ctx) + "/Register?pnr=" + Uri.EscapeDataString(p.Nr);
            Note(ctx, "registration " + url);
            return Results.Text(url, "text/plain; charset=utf-8");
        });

        // E11: avatar upload (or removal with an empty image), guarded by the write code of E13.
        api.MapPost("/App/CustomerDataUpdate", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid_customer"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                if (b["data_type"] != "Avatar") return Error(ctx, 400, -1005, "Unbekannter Datentyp", b["data_type"]);
                if (!s.State.AvatarCodes.TryGetValue(c.Guid, out string? code) || code != b["data.update_code"])
                    return Error(ctx, 401, -1011, "Keine Schreibberechtigung", "Der Update-Code ist ungültig");
                string image = b["data.image_base64"];
                if (image.Length == 0) s.State.Avatars.Remove(c.Guid);
                else if (!Convert.TryFromBase64String(image, new byte[image.Length], out _))
                    return Error(ctx, 400, -1005, "Bild ungültig", "image_base64 ist kein Base64");
                else s.State.Avatars[c.Guid] = image;
                s.Save();
                Note(ctx, image.Length == 0 ? $"avatar of {c.User} removed" : $"avatar of {c.User} stored ({image.Length} chars)");
                string transfer = JsonSerializer.Serialize(new { code = 200, title = "OK", detail = "" });
                return Ok(new { version = "1.0", json_transfer = transfer });
            }
        });

        // E12: the device no longer holds this customer; its sessions end.
        api.MapPost("/App/RemoveLinkedCustomer", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                string guid = b["guid_customer"], security = b["security"];
                DeviceLink? link = s.Link(guid, security);
                if (link == null) return Error(ctx, 401, -1011, "Sitzung beendet", "Keine Verknüpfung mit diesem Gerät");
                s.State.Links.Remove(link);
                foreach (var kv in s.State.Sessions.Where(kv => kv.Value.Customer == guid && kv.Value.Security == security).ToList())
                    s.State.Sessions.Remove(kv.Key);
                s.Save();
                Note(ctx, $"link of {s.Customer(guid)?.User} removed");
                return Ok(new { version = "1.0", code = 200, title = "OK", detail = "" });
            }
        });

        // E13: data permissions (avatar write permission with its secure code).
        api.MapPost("/App/QueryDataPermissions", async (HttpContext ctx) =>
        {
            Body b = await Body.Read(ctx.Request);
            lock (s.Lock)
            {
                if (Linked(ctx, s, b["guid_customer"], b["security"], b["pnr"], out Customer c, out Project p) is IResult err) return err;
                Note(ctx, $"permissions of {c.User}");
                return Ok(new { version = "1.0", customer_guid = c.Guid, permission_items = Permissions(s, c) });
            }
        });
    }

    /// <summary>Device lock, link, project licence and maintenance, account lock.</summary>
    static IResult? Linked(HttpContext ctx, Store s, string guid, string security, string pnr, out Customer c, out Project p)
    {
        c = null!;
        p = null!;
        if (s.Seed.LockedDevices.Contains(security)) return DeviceLocked(ctx);
        Customer? found = s.Customer(guid);
        if (found == null || found.Project != pnr || s.Link(guid, security) == null)
            return Error(ctx, 401, -1011, "Sitzung beendet", "Dieses Gerät ist mit dem Teilnehmer nicht verknüpft");
        c = found;
        p = s.Project(found.Project)!;
        if (Gate(ctx, p) is IResult closed) return closed;
        if (c.Locked) return Nested(ctx, -1024, "Gesperrt", "Teilnehmer ist gesperrt");
        return null;
    }

    static IResult? Gate(HttpContext ctx, Project p)
    {
        if (!p.OrderAppActive) return Error(ctx, 400, -1029, "Keine App-Lizenz", $"Der Standort {p.Nr} hat keine Lizenz für die App");
        if (p.Maintenance) return Error(ctx, 503, -2000, "Wartung", $"Projekt '{p.Nr}' ist in Wartung");
        return null;
    }

    static IResult DeviceLocked(HttpContext ctx) => Error(ctx, 403, -1011, "Gerät gesperrt", "Dieses Gerät ist gesperrt");

    public static IResult Error(HttpContext ctx, int status, int code, string title, string detail)
    {
        Note(ctx, $"error {code} {title}");
        return Results.Json(new
        {
            version = "1.0",
            status = status.ToString(CultureInfo.InvariantCulture),
            code = code.ToString(CultureInfo.InvariantCulture),
            title,
            detail,
            source = new { field = "", message = "" },
        }, Json, statusCode: status);
    }

    /// <summary>400 / -1011 with the real code inside detail, as the login errors come.</summary>
    static IResult Nested(HttpContext ctx, int code, string title, string detail)
    {
        string inner = JsonSerializer.Serialize(new { version = "1.0", status = 400, code, title, detail }, Json);
        IResult result = Error(ctx, 400, -1011, "Bad Request", inner);
        Note(ctx, $"error -1011/{code} {detail}");
        return result;
    }

    static IResult Ok(object value) => Results.Json(value, Json);

    static void Note(HttpContext ctx, string text) => ctx.Items["note"] = text;

    public static string Base(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";

    static IResult LoginOk(HttpContext ctx, Project p, Customer c, string token) => Ok(new
    {
        guid = c.Guid,
        token,
        url = Base(ctx) + p.Url,
        version = p.Version,
        customername = c.Name,
        projectname = p.Name,
        locationname = p.LocationName,
        locationshort = p.LocationShort,
        groupname = c.Groupname,
        classname = c.Classname,
        qrcardEnabled = p.IdCard,
        eBonEnabled = p.EBon,
    });

    static object ProjectData(HttpContext ctx, Project p) => new
    {
        oid = p.Oid,
        nr = p.Nr,
        name = p.Name,
        url = Base(ctx) + p.Url,
        @short = p.Short,
        statuscode = p.Maintenance ? -2000 : 0,
        ess_projecturlList = new[] { new { oid_project = p.Oid, _short = p.Short, url = Base(ctx) + p.Url } },
        orderapp_isactive = p.OrderAppActive,
    };

    static object[] Permissions(Store s, Customer c)
    {
        if (!s.State.AvatarCodes.TryGetValue(c.Guid, out string? code))
        {
            code = Convert.ToHexString(RandomNumberGenerator.GetBytes(6));
            s.State.AvatarCodes[c.Guid] = code;
            s.Save();
        }
        return new object[]
        {
            new { permission_data = "Avatar", has_write_permission = true, write_securecode = code, has_write_passcode = false, lease_datetime = "" },
        };
    }

    static object Amount(int cents) => new { value = cents, currency = "EUR", symbol = "€", unit = "cent", factor = 100 };

    static object CustomerData(HttpContext ctx, Store s, Project p, Customer c)
    {
        DateOnly today = DateOnly.FromDateTime(DateTime.Now);
        List<Order> orders = s.OrdersOf(c);
        int receipts = orders.Count(o => o.Date <= today);
        List<Message> messages = s.State.Messages.Where(m => m.Customer == c.Guid).ToList();
        s.State.Avatars.TryGetValue(c.Guid, out string? avatar);
        return new
        {
            version = "1.0",
            id = c.Id,
            nr = c.Nr,
            persnr = "",
            name = c.Name,
            firstname = c.Firstname,
            surname = c.Surname,
            mailadr = c.Mail,
            isactive = true,
            islocked = c.Locked,
            locationid = p.Oid,
            locationname = p.LocationName,
            groupid = 0,
            groupextern = "",
            groupname = c.Groupname,
            groupdisplayname = c.Classname,
            pricegroupid = 1,
            classname = c.Classname,
            cards = s.State.Cards.TryGetValue(c.Guid, out Card? card) ? card.CardNr : "",
            bankbalance = Amount(s.Balance(c)),
            credit = Amount(0),
            cntopenorder = orders.Count(o => o.Date >= today),
            cntopenorder_today = orders.Count(o => o.Date == today),
            cntpendingorder = 0,
            cnt_receipt_total = p.EBon ? receipts : 0,
            cnt_receipt_unread = 0,
            cntopennotification = messages.Count(m => !m.Read),
            has_notifications = messages.Count > 0,
            cnt_notification_unread = messages.Count(m => !m.Read),
            haspayabo = false,
            qrcardenabled = p.IdCard,
            has_receipts = p.EBon && receipts > 0,
            has_external_orderlink = p.MenuPlan != null,
            birthday = "",
            cntreceipts_today = p.EBon ? orders.Count(o => o.Date == today) : 0,
            menu_qty_limit = 0,
            menu_qty_remaining = 0,
            turnover_limit = -1,
            turnover_remaining = 0,
            budget_limits = Array.Empty<object>(),
            permission_items = Permissions(s, c),
            profilimage = avatar ?? "",
            profilimagehash = avatar == null ? "" : Convert.ToHexString(SHA256.HashData(Convert.FromBase64String(avatar))),
        };
    }

    static object DayItem(DayState d)
    {
        bool booked = d.Booking != null;
        return new
        {
            date = d.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            weekday = Text.Weekday(d.Date),
            displayinweekview = d.HasMenu,
            weekofyear = ISOWeek.GetWeekOfYear(d.Date.ToDateTime(TimeOnly.MinValue)),
            isholiday = false,
            isvacation = false,
            isclosed = false,
            closinggroup = "",
            closingdetail = "",
            hascatering = d.HasMenu,
            hasmenuoffer = d.HasMenu,
            isorderable = d.Orderable,
            iscancelable = d.Cancelable,
            order_desc = d.Booking?.Menu ?? "",
            display_text = "",
            order_qty = booked ? 1 : 0,
            sales_qty = booked && d.Date <= DateOnly.FromDateTime(DateTime.Now) ? 1 : 0,
            deadline = new
            {
                order_date = d.HasMenu ? Text.Deadline(d.OrderUntil) : "",
                cancel_date = d.HasMenu ? Text.Deadline(d.CancelUntil) : "",
                display_order = "",
                display_cancel = "",
            },
        };
    }
}

/// <summary>
/// A request body the app built by string concatenation: parsed as JSON when it is valid, else field
/// by field. Nested objects are flattened to "outer.inner".
/// </summary>
public sealed class Body
{
    readonly Dictionary<string, string> values = new();
    public string Raw { get; }
    public int Lines { get; }

    Body(string raw)
    {
        Raw = raw;
        try
        {
            using JsonDocument doc = JsonDocument.Parse(raw);
            Flatten(doc.RootElement, "");
            if (doc.RootElement.TryGetProperty("lines", out JsonElement lines) && lines.ValueKind == JsonValueKind.Array)
                Lines = lines.GetArrayLength();
        }
        catch (JsonException)
        {
            foreach (Match m in Regex.Matches(raw, "\"(\\w+)\"\\s*:\\s*(?:\"([^\"]*)\"|(true|false|-?\\d+))"))
                values.TryAdd(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            int start = raw.IndexOf("\"lines\":[", StringComparison.Ordinal);
            if (start >= 0) Lines = Regex.Matches(raw.Substring(start), "\",\"").Count + 1;
        }
    }

    void Flatten(JsonElement e, string prefix)
    {
        if (e.ValueKind != JsonValueKind.Object) return;
        foreach (JsonProperty p in e.EnumerateObject())
        {
            string key = prefix + p.Name;
            switch (p.Value.ValueKind)
            {
                case JsonValueKind.Object: Flatten(p.Value, key + "."); break;
                case JsonValueKind.String: values[key] = p.Value.GetString() ?? ""; break;
                case JsonValueKind.Array: break;
                default: values[key] = p.Value.GetRawText(); break;
            }
        }
    }

    public string this[string name] => values.TryGetValue(name, out string? v) ? v : "";

    public static async Task<Body> Read(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body, System.Text.Encoding.UTF8);
        return new Body(await reader.ReadToEndAsync());
    }
}
