// Stands in for the phone (host): `dotnet run --project stubs/PhoneHost -- --server URL [--data DIR]`,
// then one command a line on standard input; the screen is printed after each.
using PhoneHost;

string server = "http://127.0.0.1:5080";
string data = Path.Combine(Path.GetTempPath(), "phonehost-data");
for (int i = 0; i < args.Length; i += 2)
{
    switch (i + 1 < args.Length ? args[i] : "")
    {
        case "--server": server = args[i + 1]; break;
        case "--data": data = args[i + 1]; break;
        default: Console.Error.WriteLine("usage: PhoneHost --server URL [--data DIR]"); return 2;
    }
}

using var phone = Phone.Start(server, data);
Console.WriteLine(phone.Screen());
string? command;
// The prompt says the phone waits for the next command.
while (Prompt() && (command = Console.ReadLine()) != null)
{
    if (command.Trim() == "quit")
        break;
    Console.WriteLine();
    try
    {
        Console.WriteLine(phone.Run(command));
    }
    catch (CommandException e)
    {
        Console.WriteLine("! " + e.Message);
        Console.WriteLine(phone.Screen());
    }
    catch (TimeoutException e)
    {
        Console.WriteLine("! " + e.Message);
        return 1;
    }
}
return 0;

static bool Prompt()
{
    Console.Write("> ");
    Console.Out.Flush();
    return true;
}
