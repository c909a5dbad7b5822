// Replaces the BOQ web service: serves it on http://localhost:8000/ until the process is ended.
using System;
using System.Threading;

namespace BoqServer
{
    internal static class Program
    {
        private static void Main()
        {
            new BoqServer().Start();
            Console.WriteLine("BOQ server listening on http://localhost:8000/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
