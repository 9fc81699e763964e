using System.Diagnostics;
using System.Text;
using Microsoft.AspNetCore.Builder;

namespace VorbestellAPP.Tests;

/// <summary>
/// A fresh phone (its own process and storage) against an in-process centre server stand-in on
/// 127.0.0.1, driven with the phone's commands as a user types them.
/// </summary>
public abstract class PhoneTestBase : IAsyncLifetime
{
    protected WebApplication Server = null!;
    protected string ServerUrl = "";
    protected readonly string DataDir = Directory.CreateTempSubdirectory("phone-").FullName;
    /// <summary>The server's state file (in a folder of its own), so a test can read what the server received.</summary>
    protected readonly string StatePath = Path.Combine(Directory.CreateTempSubdirectory("state-").FullName, "state.json");
    Process? phone;

    public async Task InitializeAsync()
    {
        Server = EssServer.EssServerApp.Create(new[] { "--urls", "http://127.0.0.1:0", "--state", StatePath }.Concat(ServerArguments).ToArray());
        await Server.StartAsync();
        ServerUrl = Server.Urls.First();
    }

    /// <summary>More arguments for the server stand-in, e.g. "--seed" FILE.</summary>
    protected virtual IEnumerable<string> ServerArguments => Array.Empty<string>();

    /// <summary>The server removes the link of a customer to this phone (as RemoveLinkedCustomer does).</summary>
    protected async Task RemoveDeviceLink(string guid)
    {
        using var preferences = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, "preferences.json")));
        string security = preferences.RootElement.GetProperty("").GetProperty("security").GetString()!;
        using var client = new HttpClient();
        var content = new StringContent(System.Text.Json.JsonSerializer.Serialize(new { guid_customer = guid, security }));
        content.Headers.Add("ESS_KEY", "YOUR_ESS_SERVICE_KEY");
        var answer = await client.PostAsync(ServerUrl + "/CenterService/Zentrale/Rest/Api/App/RemoveLinkedCustomer", content);
        answer.EnsureSuccessStatusCode();
    }

    public async Task DisposeAsync()
    {
        if (phone != null && !phone.HasExited)
            phone.Kill(true);
        await Server.StopAsync();
    }

    /// <summary>Starts the phone and returns its first screen.</summary>
    protected string StartPhone()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "VorbestellAPP.sln")))
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar))!;
        string config = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
        string dll = Path.Combine(root, "stubs", "PhoneHost", "bin", config, "net10.0", "PhoneHost.dll");
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 };
        foreach (string a in new[] { dll, "--server", ServerUrl, "--data", DataDir })
            info.ArgumentList.Add(a);
        phone = Process.Start(info)!;
        return ReadScreen();
    }

    /// <summary>Types the login data on LoginPage and taps Anmelden; returns the screen after it.</summary>
    protected string LogIn(string projekt, string user, string password)
    {
        Run("type ProjektNrEntry " + projekt);
        Run("type BenutzernameEntry " + user);
        Run("type PasswortEntry " + password);
        return Run("tap Anmelden_Button");
    }

    /// <summary>Starts the phone, logs in and returns the screen once the account list shows.</summary>
    protected string StartAndLogIn(string projekt, string user, string password)
    {
        StartPhone();
        // The first login of a test run can outlast the phone's settling.
        return WaitFor(LogIn(projekt, user, password), screen => screen.TrimStart().StartsWith("== MensaOrderPage"));
    }

    /// <summary>Lets time pass, a second at a time and ten at most, until the screen shows what is awaited.</summary>
    protected string WaitFor(string screen, Func<string, bool> shown)
    {
        for (int i = 0; i < 10 && !shown(screen); i++)
            screen = Run("wait 1");
        return screen;
    }

    /// <summary>Runs one phone command and returns the screen after it.</summary>
    protected string Run(string command)
    {
        phone!.StandardInput.WriteLine(command);
        return ReadScreen();
    }

    protected void Quit()
    {
        phone!.StandardInput.WriteLine("quit");
        phone.WaitForExit(30000);
    }

    string ReadScreen()
    {
        var screen = new StringBuilder();
        var output = phone!.StandardOutput;
        while (!(screen.Length >= 2 && screen[^2] == '>' && screen[^1] == ' ' && (screen.Length == 2 || screen[^3] == '\n')))
        {
            int c = output.Read();
            if (c < 0)
                throw new InvalidOperationException("the phone ended:\n" + screen);
            screen.Append((char)c);
        }
        return screen.ToString(0, screen.Length - 2);
    }
}
