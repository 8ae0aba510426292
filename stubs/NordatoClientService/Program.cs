// Stand-in for the Nordato client service: the host program. Runs until "exit" is read or the
// process is ended.
using System;
using System.Threading;

namespace Nordato.ClientService.StandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var host = new ClientServiceHost(Console.WriteLine))
            {
                host.Start();
                Console.WriteLine("NordatoClientService stand-in ready");

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Equals("exit", StringComparison.OrdinalIgnoreCase))
                    {
                        return 0;
                    }
                }

                // Without input (started in the background) it runs until the process is ended.
                Thread.Sleep(Timeout.Infinite);
            }

            return 0;
        }
    }
}
