// Replacement for the SelsaRix web API (can't be had): starts SelsaRixApiServer until Enter is pressed.
using System;

namespace SelsaRixApi
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the URL to listen on, then login:password pairs, e.g.
        /// "http://127.0.0.1:5080/ user@example.com:secret".
        /// </summary>
        public static void Main(string[] args)
        {
            var server = new SelsaRixApiServer(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
            for (var i = 1; i < args.Length; i++)
            {
                var pair = args[i].Split(new[] { ':' }, 2);
                server.AddUser(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
            }
            server.Start();
            Console.WriteLine($"SelsaRix API replacement listening on {server.Url}");
            Console.ReadLine();
            server.Stop();
        }
    }
}
