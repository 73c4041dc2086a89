// The device program: runs the app on the stand-in Android device and takes one command per line on stdin
// (tap N, type N TEXT, enter N, pick N INDEX, scroll N, refresh N, toolbar N, back, answer BUTTON, menu, sleep,
// resume, push [ACTION] {EXTRAS}, passcode N, cancel COMMAND, screen, quit), printing the screen after each.
using System;

namespace PocketDoctor.StandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string server = Environment.GetEnvironmentVariable("POCKETDOCTOR_SERVER"), data = "device-data", app = "PocketDoctor.TDroid";
            for (int i = 0; i < args.Length; i += 2)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--server" && value != null) server = value;
                else if (args[i] == "--data" && value != null) data = value;
                else if (args[i] == "--app" && value != null) app = value;
                else
                {
                    Console.Error.WriteLine("usage: PocketDoctor.Device [--server http://127.0.0.1:PORT] [--data DIR] [--app ASSEMBLY]");
                    return 2;
                }
            }
            using (var device = new AndroidDevice(server, data, app))
            {
                device.Start();
                Console.WriteLine(device.Screen);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    try
                    {
                        Console.WriteLine(device.Execute(line));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("error: " + e.GetBaseException().Message);
                        Console.Error.WriteLine(e);
                    }
                }
            }
            return 0;
        }
    }
}
