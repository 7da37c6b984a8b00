namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The chain of harness entries (each with the harness type it belongs to) that leads from a
    /// signal harness to the traced signal; an empty path means the harness itself. It is an
    /// immutable stack: the top is the outermost entry, the one that follows the label's text in a
    /// signal name ("Label.Top.Inner"); <see cref="TryPush"/> and <see cref="Pop"/> give new paths.
    /// Entries and types compare ignoring case.
    /// </summary>
    public class HarnessEntriesPath : IEquatable<HarnessEntriesPath>
    {
        /// <summary>
        /// Bottom (innermost) first, top last.
        /// </summary>
        private readonly string[] harnessEntries;
        private readonly string[] harnessTypes;

        /// <summary>
        /// Builds the path by pushing the entries in the given order, so the last one is the top.
        /// </summary>
        public HarnessEntriesPath(IEnumerable<string> harnessEntries, IEnumerable<string> harnessTypes)
        {
            this.harnessEntries = harnessEntries.ToArray();
            this.harnessTypes = harnessTypes.ToArray();
        }

        public int Count => this.harnessEntries.Length;

        /// <summary>
        /// Gets the entries from the bottom (innermost) up; the top is the last one.
        /// </summary>
        public IReadOnlyList<string> HarnessEntries => this.harnessEntries;

        /// <summary>
        /// Gets the harness types of the entries, in the order of <see cref="HarnessEntries"/>.
        /// </summary>
        public IReadOnlyList<string> HarnessTypes => this.harnessTypes;

        public bool IsEmpty() => this.harnessEntries.Length == 0;

        /// <summary>
        /// Gets the top entry; the path must not be empty.
        /// </summary>
        public string Peek() => this.harnessEntries[this.harnessEntries.Length - 1];

        /// <summary>
        /// Gets the path without its top entry; the path must not be empty.
        /// </summary>
        public HarnessEntriesPath Pop() => new HarnessEntriesPath(this.harnessEntries.Take(this.Count - 1), this.harnessTypes.Take(this.Count - 1));

        /// <summary>
        /// Gives the path with <paramref name="harnessEntry"/> on top; an empty entry name can't be pushed.
        /// </summary>
        public bool TryPush(string harnessEntry, string harnessType, out HarnessEntriesPath newPath)
        {
            if (string.IsNullOrEmpty(harnessEntry))
            {
                newPath = this;
                return false;
            }

            newPath = new HarnessEntriesPath(this.harnessEntries.Concat(new[] { harnessEntry }), this.harnessTypes.Concat(new[] { harnessType }));
            return true;
        }

        public bool Equals(HarnessEntriesPath other)
        {
            return other != null &&
                   this.harnessEntries.SequenceEqual(other.harnessEntries, StringComparer.OrdinalIgnoreCase) &&
                   this.harnessTypes.SequenceEqual(other.harnessTypes, StringComparer.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) => obj is HarnessEntriesPath other && this.Equals(other);

        public override int GetHashCode()
        {
            int hash = 19;
            foreach (var entry in this.harnessEntries)
            {
                hash = unchecked(hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(entry));
            }

            return hash;
        }

        public override string ToString() => string.Join(".", Enumerable.Reverse(this.harnessEntries));
    }
}
