/*
 * Stands for IIS, which hosted the TermExtractor service and is not on these machines: opens the
 * service with WCF's ServiceHost at the address of the config and runs until stopped.
 */
using System;
using System.ServiceModel;
using System.Threading;

namespace Web.Worker.TermExtractor
{
    public static class Host
    {
        public static void Main()
        {
            using (var host = new ServiceHost(typeof(Service)))
            {
                host.Open();
                Console.WriteLine("TermExtractor listens at {0}", host.Description.Endpoints[0].Address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
