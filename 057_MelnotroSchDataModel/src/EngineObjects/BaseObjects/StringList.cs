/*
 * Keeps a set of distinct strings in sorted key order and renders them as quoted, bar-delimited
 * text; indexes refer to sorted order, not insertion order.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using System.Text;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class StringList : IStringList
    {
        private const char DelimiterChar = '|';
        private const char QuoteChar = '\'';

        private readonly SortedList<string, object> list = new();

        /// <summary>
        /// SortedList.Add throws on a duplicate or null string, and the return value is always 0
        /// rather than the position.
        /// </summary>
        public int Add(string argS)
        {
            list.Add(argS, null);
            return 0;
        }

        public void Clear()
        {
            list.Clear();
        }

        public void Delete(int argIndex)
        {
            list.RemoveAt(argIndex);
        }

        public bool Find(string argS, ref int argIndex)
        {
            argIndex = list.IndexOfKey(argS);
            return argIndex != -1;
        }

        public int IndexOf(string argS)
        {
            return list.IndexOfKey(argS);
        }

        /// <summary>
        /// The index is ignored, so the string lands at its sorted position.
        /// </summary>
        public void Insert(int argIndex, string argS)
        {
            list.Add(argS, null);
        }

        /// <summary>
        /// Each key is wrapped in single quotes and joined with '|': keys b and a give 'a'|'b', and
        /// an empty list gives an empty string.
        /// </summary>
        public string DelimitedText()
        {
            var sb = new StringBuilder();
            foreach (var pair in list)
            {
                if (sb.Length > 0)
                    sb.Append(DelimiterChar);
                sb.Append(QuoteChar).Append(pair.Key).Append(QuoteChar);
            }

            return sb.ToString();
        }

        public int Count()
        {
            return list.Count;
        }
    }
}
