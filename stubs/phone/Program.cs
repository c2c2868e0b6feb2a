// Phone stand-in: the start. Creates the app and runs the text screen until quit.
using System;
using System.IO;
using CaldeNo.Phone;

var folder = Environment.GetEnvironmentVariable("CALDENO_DATA") is string data && data.Length > 0
    ? data
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "CaldeNo");
var phone = new Phone(folder, Environment.GetEnvironmentVariable("CALDENO_PLATFORM") == "iOS" ? "iOS" : "Android");
phone.Drawn += text => Console.WriteLine("\n" + text);
phone.Command("net " + (Environment.GetEnvironmentVariable("CALDENO_NETWORK") ?? "wifi"));
phone.Command("gps " + (Environment.GetEnvironmentVariable("CALDENO_GPS") ?? "off").Replace(',', ' '));
phone.Start();

string line;
while (!phone.HasQuit)
{
    phone.WaitIdle();
    if (phone.HasQuit || (line = Console.ReadLine()) == null) break;
    Console.WriteLine("> " + line);
    phone.Command(line);
}
phone.Stop();
