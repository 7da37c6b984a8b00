// Stand-in for the host's options store: what a server writes under its name, section and value name it reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interop;
using RT_ClientServerInterface;

namespace Host
{
    public class OptionsStore
    {
        /// <summary>The stored options, keyed "server/section/name".</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public OptionsStore()
        {
            Manager = HostObject.Create<IOptionsManager>();
            HostObject.Answer(Manager, "GetOptionsReader", args => Reader((string)args[0]));
            HostObject.Answer(Manager, "GetOptionsWriter", args => Writer((string)args[0]));
            HostObject.Answer(Manager, "GetOptionsWriter_ForIniFile", args => IniWriter((string)args[0]));
        }

        public IOptionsManager Manager { get; }

        private IOptionsReader Reader(string server)
        {
            var reader = HostObject.Create<IOptionsReader>();
            foreach (var read in new[] { "ReadString", "ReadInteger", "ReadBoolean" })
                HostObject.Answer(reader, read, args => Values.TryGetValue($"{server}/{args[0]}/{args[1]}", out var value) ? value : args[2]);
            HostObject.Answer(reader, "SectionExists", args => Values.Keys.Any(k => k.StartsWith($"{server}/{args[0]}/", StringComparison.OrdinalIgnoreCase)));
            return reader;
        }

        private IOptionsWriter Writer(string server)
        {
            var writer = HostObject.Create<IOptionsWriter>();
            foreach (var write in new[] { "WriteString", "WriteInteger", "WriteBoolean" })
                HostObject.Answer(writer, write, args => Values[$"{server}/{args[0]}/{args[1]}"] = args[2]);
            return writer;
        }

        /// <summary>A writer that keeps what is written and puts it into an INI file when flushed.</summary>
        private IOptionsWriter IniWriter(string fileName)
        {
            var sections = new Dictionary<string, Dictionary<string, object>>();
            var writer = HostObject.Create<IOptionsWriter>();
            foreach (var write in new[] { "WriteString", "WriteInteger", "WriteBoolean" })
                HostObject.Answer(writer, write, args =>
                {
                    if (!sections.TryGetValue((string)args[0], out var values))
                        sections[(string)args[0]] = values = new Dictionary<string, object>();
                    return values[(string)args[1]] = args[2];
                });
            HostObject.Answer(writer, "Flush", args =>
            {
                File.WriteAllLines(fileName, sections.SelectMany(section => new[] { $"[{section.Key}]" }.Concat(section.Value.Select(value => $"{value.Key}={value.Value}"))));
                return null;
            });
            return writer;
        }
    }
}
