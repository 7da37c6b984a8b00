// Stand-in for the host SDK's DXP.ParameterList: "Name=Value|Name=Value" process parameters.
using System.Collections.Generic;
using System.Linq;

namespace DXP
{
    public class ParameterList
    {
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

        public ParameterList()
        {
        }

        public ParameterList(string text)
        {
            foreach (string pair in (text ?? string.Empty).Split('|').Where(p => p.Length > 0))
            {
                int split = pair.IndexOf('=');
                AddParameter(split < 0 ? pair : pair.Substring(0, split), split < 0 ? string.Empty : pair.Substring(split + 1));
            }
        }

        public void AddParameter(string name, string value) => parameters.Add(new KeyValuePair<string, string>(name, value));

        public void AddParameter(string name, bool value) => AddParameter(name, value.ToString());

        public int Count => parameters.Count;

        /// <summary>Sets each "Name=Value" of the text, replacing a parameter of the same name.</summary>
        public void SetParameters(string text)
        {
            foreach (var parameter in new ParameterList(text).parameters)
            {
                parameters.RemoveAll(p => string.Equals(p.Key, parameter.Key, System.StringComparison.OrdinalIgnoreCase));
                parameters.Add(parameter);
            }
        }

        public void RemoveParameter(string name) => parameters.RemoveAll(p => string.Equals(p.Key, name, System.StringComparison.OrdinalIgnoreCase));

        public Parameter FindParameter(string name) => GetParameter(name);

        public Parameter GetParameter(string name)
        {
            var found = parameters.FirstOrDefault(p => string.Equals(p.Key, name, System.StringComparison.OrdinalIgnoreCase));
            return found.Key == null ? null : new Parameter(found.Key, found.Value);
        }

        public override string ToString() => string.Join("|", parameters.Select(p => p.Key + "=" + p.Value));
    }
}
