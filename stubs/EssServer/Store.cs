// Stands in for the operator's centre server: its seed data, its run-time state and the order rules.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EssServer;

public sealed class Seed
{
    public string EssKey { get; set; } = "";
    public Dictionary<string, string> AppVersions { get; set; } = new();
    public int CardLeaseSeconds { get; set; } = 300;
    public MenuRule MenuRule { get; set; } = new();
    public List<Project> Projects { get; set; } = new();
    public List<Customer> Customers { get; set; } = new();
    public List<Ticket> Tickets { get; set; } = new();
    public List<string> LockedDevices { get; set; } = new();
}

public sealed class Project
{
    public int Oid { get; set; }
    public string Nr { get; set; } = "";
    public string Name { get; set; } = "";
    public string LocationName { get; set; } = "";
    public string LocationShort { get; set; } = "";
    public string Short { get; set; } = "";
    public string Url { get; set; } = "";
    public string Version { get; set; } = "1.0";
    public bool OrderAppActive { get; set; }
    public bool IdCard { get; set; }
    public bool EBon { get; set; }
    public MenuPlanLink? MenuPlan { get; set; }
    public bool Maintenance { get; set; }
}

public sealed class MenuPlanLink
{
    public string Description { get; set; } = "";
    public string Orientation { get; set; } = "LANDSCAPE";
}

public sealed class Customer
{
    public string Project { get; set; } = "";
    public int Id { get; set; }
    public string Nr { get; set; } = "";
    public string User { get; set; } = "";
    public string Password { get; set; } = "";
    public string Guid { get; set; } = "";
    public string Firstname { get; set; } = "";
    public string Surname { get; set; } = "";
    public string Mail { get; set; } = "";
    public string Classname { get; set; } = "";
    public string Groupname { get; set; } = "";
    public int Balance { get; set; }
    public bool Locked { get; set; }
    public string Name => (Firstname + " " + Surname).Trim();
}

public sealed class Ticket
{
    public string Code { get; set; } = "";
    public string Project { get; set; } = "";
    public string Customer { get; set; } = "";
    public DateTime Expires { get; set; }
}

public sealed class MenuRule
{
    public List<DayOfWeek> Weekdays { get; set; } = new();
    public Deadline OrderDeadline { get; set; } = new();
    public Deadline CancelDeadline { get; set; } = new();
    public List<Menu> Menus { get; set; } = new();
}

public sealed class Deadline
{
    public int DaysBefore { get; set; }
    public string Time { get; set; } = "00:00";
}

public sealed class Menu
{
    public string Name { get; set; } = "";
    public int Price { get; set; }
}

public sealed class State
{
    public List<Customer> Registered { get; set; } = new();
    public Dictionary<string, int> Balances { get; set; } = new();
    public List<DeviceLink> Links { get; set; } = new();
    public Dictionary<string, Session> Sessions { get; set; } = new();
    public List<Order> Orders { get; set; } = new();
    public Dictionary<string, Card> Cards { get; set; } = new();
    public Dictionary<string, string> Avatars { get; set; } = new();
    public Dictionary<string, string> AvatarCodes { get; set; } = new();
    public Dictionary<string, DateTime> UsedTickets { get; set; } = new();
    public List<LogFile> Logs { get; set; } = new();
    public List<Message> Messages { get; set; } = new();
}

public sealed class DeviceLink
{
    public string Customer { get; set; } = "";
    public string Security { get; set; } = "";
    public string Typ { get; set; } = "";
    public string NotifyToken { get; set; } = "";
    public string Device { get; set; } = "";
    public string AppVersion { get; set; } = "";
    public DateTime Linked { get; set; }
}

public sealed class Session
{
    public string Customer { get; set; } = "";
    public string Security { get; set; } = "";
    public DateTime Created { get; set; }
}

public sealed class Order
{
    public string Customer { get; set; } = "";
    public DateOnly Date { get; set; }
    public string Menu { get; set; } = "";
    public int Price { get; set; }
    public DateTime Ordered { get; set; }
}

public sealed class Card
{
    public string CardNr { get; set; } = "";
    public DateTime LeaseUtc { get; set; }
}

public sealed class LogFile
{
    public string Name { get; set; } = "";
    public string Security { get; set; } = "";
    public DateTime Received { get; set; }
    public string Body { get; set; } = "";
}

public sealed class Message
{
    public string Customer { get; set; } = "";
    public DateTime Time { get; set; }
    public string Text { get; set; } = "";
    public bool Read { get; set; }
}

/// <summary>What a customer sees for one date: the menu rule applied to the stored orders.</summary>
public sealed record DayState(DateOnly Date, bool HasMenu, Order? Booking, DateTime OrderUntil, DateTime CancelUntil, bool Orderable, bool Cancelable);

/// <summary>Seed and state behind one lock; every change is saved to the state file when one is given.</summary>
public sealed class Store
{
    static readonly JsonSerializerOptions FileJson = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        Converters = { new JsonStringEnumConverter() },
    };

    readonly string? statePath;
    public Seed Seed { get; }
    public State State { get; }
    public object Lock { get; } = new();

    public Store(string seedPath, string? statePath)
    {
        Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), FileJson) ?? throw new InvalidDataException(seedPath);
        this.statePath = statePath;
        State = statePath != null && File.Exists(statePath)
            ? JsonSerializer.Deserialize<State>(File.ReadAllText(statePath), FileJson) ?? new State()
            : new State();
    }

    /// <summary>Call inside the lock after a change.</summary>
    public void Save()
    {
        if (statePath == null) return;
        string tmp = statePath + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(State, FileJson));
        File.Move(tmp, statePath, true);
    }

    public IEnumerable<Customer> Customers => Seed.Customers.Concat(State.Registered);

    public Project? Project(string? nr) => Seed.Projects.FirstOrDefault(p => p.Nr == nr);

    public Customer? Customer(string? guid) => Customers.FirstOrDefault(c => c.Guid == guid);

    public DeviceLink? Link(string? guid, string? security) =>
        State.Links.FirstOrDefault(l => l.Customer == guid && l.Security == security);

    public int Balance(Customer c) => State.Balances.TryGetValue(c.Guid, out int b) ? b : c.Balance;

    public string NewSession(Customer c, string security)
    {
        string token = System.Guid.NewGuid().ToString("N");
        State.Sessions[token] = new Session { Customer = c.Guid, Security = security, Created = DateTime.UtcNow };
        return token;
    }

    public void AddMessage(Customer c, string text) =>
        State.Messages.Add(new Message { Customer = c.Guid, Time = DateTime.Now, Text = text });

    public List<Order> OrdersOf(Customer c) =>
        State.Orders.Where(o => o.Customer == c.Guid).OrderBy(o => o.Date).ToList();

    /// <summary>The weekly menu rule and the customer's order for one date, at the server's local time.</summary>
    public DayState Day(Customer c, DateOnly date)
    {
        MenuRule rule = Seed.MenuRule;
        bool hasMenu = rule.Weekdays.Contains(date.DayOfWeek);
        Order? booking = State.Orders.FirstOrDefault(o => o.Customer == c.Guid && o.Date == date);
        DateTime orderUntil = Until(date, rule.OrderDeadline);
        DateTime cancelUntil = Until(date, rule.CancelDeadline);
        DateTime now = DateTime.Now;
        return new DayState(date, hasMenu, booking, orderUntil, cancelUntil,
            hasMenu && booking == null && now < orderUntil,
            booking != null && now < cancelUntil);
    }

    static DateTime Until(DateOnly date, Deadline d) =>
        date.AddDays(-d.DaysBefore).ToDateTime(TimeOnly.ParseExact(d.Time, "HH:mm"));

    /// <summary>Books a menu for a day; returns an error text or null.</summary>
    public string? PlaceOrder(Customer c, DateOnly date, int menuIndex)
    {
        DayState day = Day(c, date);
        if (!day.HasMenu) return "An diesem Tag gibt es kein Essen.";
        if (day.Booking != null) return "Für diesen Tag ist schon ein Essen bestellt.";
        if (!day.Orderable) return "Der Bestellschluss ist vorbei.";
        if (menuIndex < 0 || menuIndex >= Seed.MenuRule.Menus.Count) return "Dieses Menü gibt es nicht.";
        Menu menu = Seed.MenuRule.Menus[menuIndex];
        int balance = Balance(c);
        if (balance < menu.Price) return "Das Guthaben reicht nicht.";
        State.Balances[c.Guid] = balance - menu.Price;
        State.Orders.Add(new Order { Customer = c.Guid, Date = date, Menu = menu.Name, Price = menu.Price, Ordered = DateTime.Now });
        AddMessage(c, $"Bestellung für {Text.Date(date)}: {menu.Name} ({Text.Money(menu.Price)})");
        Save();
        return null;
    }

    /// <summary>Cancels the booked menu of a day; returns an error text or null.</summary>
    public string? CancelOrder(Customer c, DateOnly date)
    {
        DayState day = Day(c, date);
        if (day.Booking == null) return "Für diesen Tag ist nichts bestellt.";
        if (!day.Cancelable) return "Die Stornofrist ist vorbei.";
        State.Orders.Remove(day.Booking);
        State.Balances[c.Guid] = Balance(c) + day.Booking.Price;
        AddMessage(c, $"Storno für {Text.Date(date)}: {day.Booking.Menu} ({Text.Money(day.Booking.Price)} gutgeschrieben)");
        Save();
        return null;
    }
}

/// <summary>Text formats shared by the API and the pages.</summary>
public static class Text
{
    static readonly string[] Weekdays = { "Sonntag", "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag" };

    public static string Weekday(DateOnly d) => Weekdays[(int)d.DayOfWeek];
    public static string Date(DateOnly d) => Weekday(d).Substring(0, 2) + " " + d.ToString("dd.MM.yyyy");
    public static string Deadline(DateTime t) => t.ToString("dd.MM.yyyy HH:mm");
    public static string Money(int cents) => (cents / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',') + " €";
}
