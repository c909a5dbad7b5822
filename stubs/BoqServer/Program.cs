// Replaces the BOQ web service: starts it on http://localhost:8000/ until Enter is pressed or the process ends.
using System;
using System.Threading;

namespace BoqServer
{
    internal static class Program
    {
        private static void Main()
        {
            var server = new BoqServer();
            server.Start();
            Console.WriteLine("BOQ server listening on http://localhost:8000/");
            if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
            Console.ReadLine();
            server.Stop();
        }
    }
}
