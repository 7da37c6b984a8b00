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
        private readonly List<INotificationHandler> notificationHandlers = new List<INotificationHandler>();

        public PluginHost()
        {
            // Plug-ins written against the older interop take the client as DXP.IClient (Interop.Dxp), where that assembly is at hand.
            Client = (IClient)HostObject.Create(typeof(IClient), new[] { typeof(IProcessLauncher), Type.GetType("DXP.IClient, Interop.Dxp") }.Where(t => t != null).ToArray());
            HostObject.Answer(Client, "GetCount", args => modules.Count);
            HostObject.Answer(Client, "GetServerModule", args => modules[(int)args[0]]);
            HostObject.Answer(Client, "GetServerModuleByName", args => modules.FirstOrDefault(m => string.Equals(m.ModuleName, (string)args[0], StringComparison.OrdinalIgnoreCase)));
            // IProcessLauncher.SendMessage(process, parameters, length, view) and IClient.SendMessage(process, ref parameters, view) both end with the view.
            HostObject.Answer(Client, "SendMessage", args => Send(args[0].ToString(), args[1]?.ToString(), (IServerDocumentView)args[args.Length - 1]));
            HostObject.Answer(Client, "GetLocalSnippetManager", SnippetManager);
            HostObject.Answer(Client, "RegisterNotificationHandler", args => { notificationHandlers.Add((INotificationHandler)args[0]); return null; });
            HostObject.Answer(Client, "GetOptionsManager", Options.Manager);
            GlobalVars.Client = Client;
            GlobalVars.Portal = HostObject.Create<Rt_Portal.IPortal>();
        }

        /// <summary>The process lines that plug-ins sent to the host, in order.</summary>
        public List<string> Sent { get; } = new List<string>();

        /// <summary>
        /// A process a plug-in sends runs as a process line; WorkspaceManager:OpenObject of a kind has the
        /// module of that name make the document, and the host shows it.
        /// </summary>
        private object Send(string process, string parameters, IServerDocumentView view)
        {
            Sent.Add($"{process}({parameters})");
            string kind = Regex.Match(parameters ?? string.Empty, @"(^|\|)Kind=(?<kind>[^|]*)").Groups["kind"].Value;
            if (string.Equals(process, "WorkspaceManager:OpenObject", StringComparison.OrdinalIgnoreCase))
            {
                ServerModule owner = modules.FirstOrDefault(m => string.Equals(m.ModuleName, kind, StringComparison.OrdinalIgnoreCase));
                IServerDocument document = owner?.CreateDocument(kind, string.Empty);
                if (document != null)
                    Client.ShowDocument(document);
            }
            else if (modules.Any(m => process.StartsWith(m.ModuleName + ":", StringComparison.OrdinalIgnoreCase)))
                Run($"{process}({parameters})", view);
            return null;
        }

        public IClient Client { get; }

        public LocalSnippetManager SnippetManager { get; } = new LocalSnippetManager();

        /// <summary>The host's options store, which the plug-ins' option readers and writers use.</summary>
        public OptionsStore Options { get; } = new OptionsStore();

        /// <summary>Sends a notification to every handler the plug-ins registered, as the host does.</summary>
        public void Notify(INotification notification)
        {
            foreach (INotificationHandler handler in notificationHandlers.ToList())
                handler.HandleNotification(notification);
        }

        public IEnumerable<ServerModule> Modules => modules;

        /// <summary>
        /// Loads a plug-in assembly and calls its PluginFactory with the client, as the host does; a version-control
        /// provider's assembly has a ProviderFactory_Plugin instead, which gives the provider.
        /// </summary>
        public object Load(string assemblyPath)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            Type factoryType = assembly.GetType("CSharpPlugin.PluginFactory") ?? assembly.GetType("CSharpProviderFactory_Plugin.ProviderFactory_Plugin", true);
            object factory = Activator.CreateInstance(factoryType);
            object module = (factoryType.GetMethod("InvokePluginFactory") ?? factoryType.GetMethod("InvokeProviderFactory")).Invoke(factory, new object[] { Client });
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
