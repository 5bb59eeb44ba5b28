// Stand-in for the cloud sign-in and file storage service: the console start.
// Usage: CloudServer [port (8080)] [data folder (data beside the server)] [users file (users.txt beside the server)]
using System;
using System.IO;
using System.Threading;

static class CloudServerMain
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        using (CloudServer server = CloudServer.Start(port, data, args.Length > 2 ? args[2] : null))
        {
            Console.WriteLine("Cloud stand-in on " + server.Endpoint + ", data in " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
