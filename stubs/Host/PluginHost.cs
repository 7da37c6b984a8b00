// Stand-in for the CAD host program: it gives plug-ins the stand-in client, loads them as the host does,
// and runs process lines "Server:Command(Name=Value|...)" through the commands they register.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DXP;
using Interop;
using RT_ClientServerInterface;

namespace Host
{
    public class PluginHost
    {
        private readonly List<ServerModule> modules = new List<ServerModule>();

        public PluginHost()
        {
            Client = HostObject.Create<IClient>();
            HostObject.Answer(Client, "GetCount", args => modules.Count);
            HostObject.Answer(Client, "GetServerModule", args => modules[(int)args[0]]);
            GlobalVars.Client = Client;
        }

        public IClient Client { get; }

        public IEnumerable<ServerModule> Modules => modules;

        /// <summary>Loads a plug-in assembly and calls its PluginFactory with the client, as the host does.</summary>
        public object Load(string assemblyPath)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            Type factoryType = assembly.GetType("CSharpPlugin.PluginFactory", true);
            object factory = Activator.CreateInstance(factoryType);
            object module = factoryType.GetMethod("InvokePluginFactory").Invoke(factory, new object[] { Client });
            if (module is ServerModule serverModule)
                modules.Add(serverModule);
            return module;
        }

        /// <summary>Runs "Server:Command(parameters)" and returns the parameter text the command leaves.</summary>
        public string Run(string processLine, IServerDocumentView view = null)
        {
            Match match = Regex.Match(processLine, @"^(?<server>[^:]+):(?<command>[^(]+)(\((?<parameters>.*)\))?$");
            if (!match.Success)
                throw new ArgumentException($"Process line \"{processLine}\" is not Server:Command(parameters)");
            string server = match.Groups["server"].Value;
            ServerModule module = modules.FirstOrDefault(m => string.Equals(m.ModuleName, server, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"Server \"{server}\" is not loaded");
            var parameters = new StringBuilder(match.Groups["parameters"].Value);
            module.CommandLauncher.LaunchCommand(match.Groups["command"].Value, view, parameters);
            return parameters.ToString();
        }
    }
}
