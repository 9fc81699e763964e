/*
 * Drives the phone through the account popup and checks each result on both the phone's screens
 * and the server's state file. It covers project information, deleting accounts, and picking,
 * replacing and deleting the avatar picture. ServerAvatar reads the avatars object of the state
 * JSON. AutoLogin posts the security value from the phone's preferences.json to CustomerAutoLogin,
 * which shows whether the server still links the customer to this phone. RestartServer replaces
 * the running server on the same URL and state path, optionally with another seed or with a
 * middleware that refuses CustomerDataUpdate, so later phone commands meet the changed server.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VorbestellAPP.Tests;

public class AccountPopupAvatarTests : PhoneTestBase
{
    /// <summary>
    /// Customer guid of the account logged in on project 4711; the avatar and auto-login checks
    /// look the customer up by this value.
    /// </summary>
    const string Max = "3f2b8c1e-5a47-4d0b-9a6e-1c2d3e4f5a01";
    /// <summary>
    /// Tap command that addresses the popup's delete control by its text; the phone then asks for
    /// confirmation, which "answer ya" accepts.
    /// </summary>
    const string DeleteButton = "tap Soll das Konto wirklich gelöscht werden?";
    // A 4×2 red PNG.
    internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGP4z8AARwzIHABvqgf5gNwAKAAAAABJRU5ErkJggg==");

    /// <summary>The server starts again on the same address with its state, from another seed or refusing avatar uploads.</summary>
    async Task RestartServer(string? seed, bool refuseAvatarUploads)
    {
        // Stopping and disposing first frees the listening address, which the new app binds again;
        // the phone keeps calling the unchanged ServerUrl.
        await Server.StopAsync();
        await Server.DisposeAsync();
        // The same state path lets the new server start from what the old one saved, such as the
        // device links made at login.
        var args = new List<string> { "--urls", ServerUrl, "--state", StatePath };
        if (seed != null)
            args.AddRange(new[] { "--seed", seed });
        Server = EssServer.EssServerApp.Create(args.ToArray());
        // Requests whose path ends in /App/CustomerDataUpdate get a 401 error with code -1011, and
        // every other request goes on through next().
        if (refuseAvatarUploads)
            Server.Use(async (HttpContext ctx, Func<Task> next) =>
            {
                // EndsWith matches whatever API prefix stands in front of the endpoint name.
                if (ctx.Request.Path.Value!.EndsWith("/App/CustomerDataUpdate"))
                    await EssServer.Api.Error(ctx, 401, -1011, "Keine Schreibberechtigung", "Der Update-Code ist ungültig").ExecuteAsync(ctx);
                else
                    await next();
            });
        await Server.StartAsync();
    }

    /// <summary>The server's stored avatar (base64) of the customer, null if none.</summary>
    string? ServerAvatar(string guid)
    {
        // The file is read afresh on each call, so it shows what the server has saved by then; no
        // entry under avatars gives null.
        using var state = JsonDocument.Parse(File.ReadAllText(StatePath));
        return state.RootElement.GetProperty("avatars").TryGetProperty(guid, out JsonElement a) ? a.GetString() : null;
    }

    /// <summary>Status code of an automatic login (CustomerAutoLogin) of the customer on this phone.</summary>
    async Task<int> AutoLogin(string guid, string pnr)
    {
        using var preferences = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, "preferences.json")));
        // The security value the phone saved at login is what lets this call pass as the phone
        // itself.
        string security = preferences.RootElement.GetProperty("").GetProperty("security").GetString()!;
        using var client = new HttpClient();
        var content = new StringContent(JsonSerializer.Serialize(new { guid, security, pnr }));
        content.Headers.Add("ESS_KEY", "YOUR_ESS_SERVICE_KEY");
        // Only the status code is returned: 200 while the server links the customer to this phone,
        // 401 once the link is gone, as the deletion test checks.
        return (int)(await client.PostAsync(ServerUrl + EssServer.Api.Prefix + "/App/CustomerAutoLogin", content)).StatusCode;
    }

    [Fact]
    public async Task PopupShowsTheProjectsDataAndAnUnknownNumberItsMessage()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        Assert.Contains("== Popup KontoBearbeitenPage", Run("tap KontoBearbeiten"));

        string info = Run("tap Informationen");

        Assert.Contains("[Label xPnr] 4711", info);
        Assert.Contains("[Label xName] Gymnasium am Park", info);
        // The server listens on port 0, so the actual port varies and only its digits are matched.
        Assert.Matches(@"\[Label xUrl\] http://127\.0\.0\.1:\d+/Portal/4711/", info);

        string seed = Path.Combine(Path.GetDirectoryName(StatePath)!, "seed.json");
        // The seed copy renumbers project 4711 to 4799, so after the restart the phone's stored
        // project number is unknown and Informationen yields its error alert.
        File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")).Replace("\"nr\": \"4711\", \"name\"", "\"nr\": \"4799\", \"name\""));
        await RestartServer(seed, false);
        Assert.Contains("ALERT Info: Fehler 4711 Ungültiger QR-Code [OK]", Run("tap Informationen"));
    }

    [Fact]
    public async Task DeletingAnAccountRemovesItsTileAndDeviceLinkAndTheLastOneOpensLoginPage()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        Run("tap BackButton");
        Run("tap TEILNEHMER BEARBEITEN");
        Assert.Contains("[Button Portal] Paul Klein", LogIn("4712", "paul.klein", "geheim5"));
        // Auto-login succeeds before the deletion, which makes the later 401 show that deleting
        // removed the device link.
        Assert.Equal(200, await AutoLogin(Max, "4711"));

        Run("tap KontoBearbeiten");
        Assert.Contains("ALERT : Wollen Sie den Teilnehmer wirklich löschen? [ya|no]", Run(DeleteButton));
        string list = Run("answer ya");

        Assert.DoesNotContain("Max Muster", list);
        Assert.Contains("[Button Portal] Paul Klein", list);
        Assert.Equal(401, await AutoLogin(Max, "4711"));
        // Deleting the only account left leaves nothing to list, so the phone returns to
        // LoginPage, and a restart after Quit opens LoginPage as well.
        Run("tap KontoBearbeiten");
        Run(DeleteButton);
        Assert.StartsWith("== LoginPage", Run("answer ya").TrimStart());
        Quit();
        Assert.StartsWith("== LoginPage", StartPhone().TrimStart());
    }

    [Fact]
    public void PickedAvatarIsUploadedAndShownAndDeletingRestoresTheDefault()
    {
        string picture = Path.Combine(DataDir, "red.png");
        File.WriteAllBytes(picture, Png);
        StartAndLogIn("4711", "max.muster", "geheim1");
        Assert.Contains("[Image xAvatar] avatar.png", Run("tap Avatar"));
        Run("tap ButNewImage");

        string list = Run("pick " + picture);

        // The JPEG byte count on the tile must equal the decoded length of the server's base64
        // avatar, tying the shown picture to the upload; the calendar page shows the same count.
        string jpeg = Regex.Match(list, @"\[ImageButton Avatar\] \(stream JPEG (\d+) bytes\)").Groups[1].Value;
        Assert.Equal(Convert.FromBase64String(ServerAvatar(Max)!).Length.ToString(), jpeg);
        Assert.Contains("[Image xAvatar] (stream JPEG " + jpeg + " bytes)", Run("tap Kalender"));
        Run("tap CloseButton");
        Run("tap Avatar");
        // Accepting the confirmation restores the default avatar.png on the phone and removes the
        // customer's entry from the server's avatars.
        Assert.Contains("ALERT : Bild wirklich ersetzen? [ya|no]", Run("tap ButDeleteImage"));
        Assert.Contains("[ImageButton Avatar] avatar.png", Run("answer ya"));
        Assert.Null(ServerAvatar(Max));
    }

    [Fact]
    public void PickedFileThatIsNoImageKeepsTheAvatar()
    {
        string text = Path.Combine(DataDir, "brief.txt");
        File.WriteAllText(text, "kein Bild");
        StartAndLogIn("4711", "max.muster", "geheim1");
        Run("tap Avatar");
        Run("tap ButNewImage");

        string screen = Run("pick " + text);

        // A file that does not decode as an image is ignored without an alert: the default picture
        // stays and nothing is uploaded.
        Assert.DoesNotContain("ALERT", screen);
        Assert.Contains("[ImageButton Avatar] avatar.png", screen);
        Assert.Null(ServerAvatar(Max));
    }

    // Failure answers: the server refuses to remove the link (already gone) or the upload; the phone
    // shows the error and keeps the account and its picture.
    [Fact]
    public async Task RefusedDeletionKeepsTheAccount()
    {
        StartAndLogIn("4711", "max.muster", "geheim1");
        // With the link already removed the server refuses the deletion, so the phone shows the
        // ended-session error and, after OK, still lists the account.
        await RemoveDeviceLink(Max);
        Run("tap KontoBearbeiten");
        Run(DeleteButton);

        string screen = Run("answer ya");

        Assert.Contains("ALERT Fehler: Sitzung beendet [OK]", screen);
        Assert.Contains("[Button Portal] Max Muster", Run("answer OK"));
    }

    [Fact]
    public async Task RefusedUploadKeepsTheDefaultAvatar()
    {
        string picture = Path.Combine(DataDir, "red.png");
        File.WriteAllBytes(picture, Png);
        StartAndLogIn("4711", "max.muster", "geheim1");
        // Restarting after login keeps the device link in the state while every avatar upload now
        // meets the 401 answer.
        await RestartServer(null, true);
        Run("tap Avatar");
        Run("tap ButNewImage");

        string screen = Run("pick " + picture);

        // The refused upload surfaces as this alert, and the default picture stays on the phone
        // and on the server alike.
        Assert.Contains("ALERT Fehler: Server antwortet nicht [OK]", screen);
        Assert.Contains("[ImageButton Avatar] avatar.png", Run("answer OK"));
        Assert.Null(ServerAvatar(Max));
    }
}
