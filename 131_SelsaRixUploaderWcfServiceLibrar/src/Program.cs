using System;
using System.ServiceModel;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// The process that hosts the uploader service until Enter is pressed: on the local named pipe,
    /// or under Mono, which has no named pipes, on HTTP at the address given as the argument
    /// (default http://127.0.0.1:8733/SelsaRix/UploaderService).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var onMono = Type.GetType("Mono.Runtime") != null;
            var address = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:8733/SelsaRix/UploaderService");
            var binding = new BasicHttpBinding { MaxBufferSize = int.MaxValue, MaxReceivedMessageSize = int.MaxValue };
            using (var host = onMono ? new UploaderServiceHost(address, binding) : new UploaderServiceHost())
            {
                host.Open();
                foreach (var endpoint in host.Description.Endpoints)
                    Console.WriteLine($"Uploader service listening on {endpoint.Address}");
                Console.ReadLine();
            }
        }
    }
}
