/*
 * Stores typed named values and converts them to XML and back. Every setter goes through SetValue,
 * which adds a key to the ordered list only the first time. Later sets swap the dictionary entry,
 * so index order is first-insertion order. Values are boxed with a type tag and read back through
 * Convert with the invariant culture. Values can therefore be read in any convertible type,
 * whatever type they were set with. Equality compares keys, type tags and invariant string forms,
 * not key order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Melnotro.Performance.StackWalk
{
    /// <summary>
    /// Named values kept in the order they were first set; setting a key again replaces its value
    /// in place.
    /// </summary>
    public sealed class Parameters : IParameters
    {
        /// <summary>
        /// The keys list gives index order and XML element order; the values dictionary gives
        /// lookup. SetValue and Clear keep both holding the same keys.
        /// </summary>
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, IParameterValue> values = new Dictionary<string, IParameterValue>();

        public int Count => keys.Count;

        public bool TryGetValue(string key, out IParameterValue value) => values.TryGetValue(key, out value);

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public string GetKey(int index)
        {
            Utils.CheckIndex(index, Count);
            return keys[index];
        }

        /// <summary>
        /// Going through GetKey means the index is checked before the dictionary is read.
        /// </summary>
        public IParameterValue GetValue(int index) => values[GetKey(index)];

        public void Clear()
        {
            keys.Clear();
            values.Clear();
        }

        public void SetStringValue(string key, string value) => SetValue(key, new ParameterValue(ParameterValueType.String, value));

        public void SetDoubleValue(string key, double value) => SetValue(key, new ParameterValue(ParameterValueType.Double, value));

        public void SetIntegerValue(string key, long value) => SetValue(key, new ParameterValue(ParameterValueType.Integer, value));

        public void SetBooleanValue(string key, bool value) => SetValue(key, new ParameterValue(ParameterValueType.Boolean, value));

        /// <summary>
        /// A missing key throws KeyNotFoundException from the dictionary indexer, and a value that
        /// cannot convert throws from Convert.
        /// </summary>
        public string GetStringValue(string key) => values[key].AsString();

        public double GetDoubleValue(string key) => values[key].AsDouble();

        public long GetIntegerValue(string key) => values[key].AsInteger();

        public bool GetBooleanValue(string key) => values[key].AsBoolean();

        /// <summary>
        /// One element a parameter, named by its key, holding its value as text.
        /// </summary>
        public string GetAsXml()
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Parameters");
                foreach (var key in keys)
                {
                    // Booleans are written as "True"/"False" and doubles in invariant form, for
                    // example 1.5 becomes "1.5".
                    writer.WriteElementString(key, values[key].AsString());
                }
                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces the contents with the child elements of the root, read as string values.
        /// </summary>
        public void SetFromXml(string value)
        {
            var document = new XmlDocument();
            // Parsing happens before Clear, so malformed XML throws and leaves the current
            // contents untouched.
            document.LoadXml(value);
            Clear();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    // Text and comment nodes are skipped. A repeated element name replaces the
                    // earlier value but keeps the position of its first occurrence. Every value is
                    // read back with the String tag, so it compares unequal under IsEqualTo to an
                    // Integer, Double or Boolean value it was written from.
                    SetStringValue(node.Name, node.InnerText);
                }
            }
        }

        public bool IsEqualTo(IParameters other)
        {
            // Equal counts plus every key found with an equal value means both hold the same key
            // set; the order of keys is not compared.
            if (other == null || other.Count != Count)
            {
                return false;
            }
            foreach (var key in keys)
            {
                if (!other.TryGetValue(key, out var otherValue) || !values[key].IsEqualTo(otherValue))
                {
                    return false;
                }
            }
            return true;
        }

        private void SetValue(string key, IParameterValue value)
        {
            // A new key is appended to the order; an existing key keeps its place and only its
            // value changes.
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = value;
        }

        private sealed class ParameterValue : IParameterValue
        {
            /// <summary>
            /// The boxed value as it was set; the As methods convert it on each call, so nothing is
            /// cached.
            /// </summary>
            private readonly object value;

            public ParameterValue(ParameterValueType valueType, object value)
            {
                ValueType = valueType;
                this.value = value;
            }

            public ParameterValueType ValueType { get; }

            public string AsString() => Convert.ToString(value, CultureInfo.InvariantCulture);

            public double AsDouble() => Convert.ToDouble(value, CultureInfo.InvariantCulture);

            public long AsInteger() => Convert.ToInt64(value, CultureInfo.InvariantCulture);

            public bool AsBoolean() => Convert.ToBoolean(value, CultureInfo.InvariantCulture);

            public bool IsEqualTo(IParameterValue other)
            {
                // Integer 1 and Double 1 differ because their tags differ, even though both print
                // "1".
                return other != null && other.ValueType == ValueType && other.AsString() == AsString();
            }
        }
    }
}
