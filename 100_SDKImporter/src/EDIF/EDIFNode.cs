using System;
using System.Collections.Generic;
using SDKImporter.Common;

namespace EDIF
{
    /// <summary>
    /// One list of an S-expression file: value 0 is the list's name, the next values are its atoms,
    /// and the nested lists are its children, both in file order.
    /// </summary>
    internal class EDIFNode
    {
        private readonly List<string> values = new List<string>();
        private readonly List<EDIFNode> childs = new List<EDIFNode>();

        public EDIFNode(int level)
        {
            Level = level;
        }

        public int Level { get; }

        /// <summary>
        /// Order of the node in its file, counted by the loader; the progress of a walk.
        /// </summary>
        public int Tag { get; set; }

        public EDIFNode Parent { get; private set; }

        public string Name => values.Count > 0 ? values[0] : string.Empty;

        public int ValueCount => values.Count;

        public List<EDIFNode> Childs => childs;

        public void AddValue(string value)
        {
            values.Add(value);
        }

        public void AddChild(EDIFNode child)
        {
            child.Parent = this;
            childs.Add(child);
        }

        public string GetValue(int index)
        {
            return index >= 0 && index < values.Count ? values[index] : null;
        }

        public bool NameIs(string name)
        {
            return string.Equals(Name, name, StringComparison.Ordinal);
        }

        public bool NameIn(params string[] names)
        {
            return Array.IndexOf(names, Name) >= 0;
        }

        public void CheckName(params string[] names)
        {
            if (!NameIn(names))
            {
                throw new ImporterException(string.Format("'{0}' found where '{1}' was expected.", Name, string.Join("' or '", names)));
            }
        }

        public void IterateChilds(Action<EDIFNode, EDIFNode> action)
        {
            foreach (var child in childs)
            {
                action(this, child);
            }
        }

        public void IterateValues(Action<EDIFNode, string> action)
        {
            foreach (var value in values)
            {
                action(this, value);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
