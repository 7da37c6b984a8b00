// Stand-in for the CAD host program's start: mono Host.exe Plugin.dll... [Server:Command(parameters)]
using System;
using System.Linq;
using System.Reflection;
using DXP;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new PluginHost();
            foreach (string path in args.Where(a => a.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)))
            {
                object module = host.Load(path);
                Console.WriteLine(module is ServerModule serverModule
                    ? $"Module {serverModule.ModuleName}: commands {string.Join(", ", serverModule.CommandLauncher.CommandNames)}"
                    : $"Plug-in {path}: {module?.GetType().FullName}");
            }

            foreach (string line in args.Where(a => !a.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)))
            {
                try
                {
                    Console.WriteLine($"{line}: done {host.Run(line)}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{line}: error {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}");
                    return 1;
                }
            }
            return 0;
        }
    }
}
