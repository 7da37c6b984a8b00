// Stand-in for the host BOM engine's Melnotro.BOM.Schema.BomParameterList: the parameters of a component or the totals of a schema, by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Melnotro.BOM.Schema
{
    public class BomParameterList : IEnumerable<IBomParameter>
    {
        private readonly Dictionary<string, IBomParameter> parameters = new Dictionary<string, IBomParameter>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> order = new List<string>();

        public BomParameterList()
        {
            Value = new Lookup<object>(name => TryGet(name, out var p) ? p.Value : null);
            StrValue = new Lookup<string>(name => TryGet(name, out var p) ? p.StrValue : string.Empty);
            FloatValue = new Lookup<double>(name => TryGet(name, out var p) && p.Value != null ? Convert.ToDouble(p.Value, CultureInfo.InvariantCulture) : 0);
        }

        public IBomParameter this[string name]
        {
            get => parameters[name];
            set
            {
                if (!parameters.ContainsKey(name))
                    order.Add(name);
                parameters[name] = value;
            }
        }

        public Lookup<object> Value { get; }

        public Lookup<string> StrValue { get; }

        public Lookup<double> FloatValue { get; }

        public bool Contains(string name) => parameters.ContainsKey(name);

        public bool TryGet(string name, out IBomParameter parameter) => parameters.TryGetValue(name, out parameter);

        public void Set(string name, object value, BomParameterSource source, IBomParameterDefinition definition) =>
            this[name] = new BomParameter(name, value, source);

        public void AddSystem(string name, object value) => Set(name, value, BomParameterSource.System, null);

        public IEnumerator<IBomParameter> GetEnumerator()
        {
            foreach (var name in order)
                yield return parameters[name];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public sealed class Lookup<T>
        {
            private readonly Func<string, T> get;

            public Lookup(Func<string, T> get)
            {
                this.get = get;
            }

            public T this[string name] => get(name);
        }
    }
}
