// Stand-in for the hospital server PocketDoctor talks to, written from the app's requests: its Refit
// interfaces, the entities the replies deserialize into, the view models that read them and the web
// pages it opens. Data lives in memory, loaded from seed.json beside the program; dates in the seed are
// relative to today. Start: dotnet run --project stubs/HospitalServer -- --port 5080
// (or HOSPITAL_SERVER_PORT=5080; port 0 takes any free port). Verification codes are printed here.
using System;

namespace HospitalServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            string env = Environment.GetEnvironmentVariable("HOSPITAL_SERVER_PORT");
            if (!string.IsNullOrEmpty(env))
            {
                port = int.Parse(env);
            }
            int i = Array.IndexOf(args, "--port");
            if (i >= 0 && i + 1 < args.Length)
            {
                port = int.Parse(args[i + 1]);
            }
            using (var server = Server.Start(port, null, Console.Out))
            {
                Console.WriteLine("HospitalServer listening on " + server.BaseAddress + " (Ctrl+C stops it)");
                server.WaitForShutdown();
            }
        }
    }
}
