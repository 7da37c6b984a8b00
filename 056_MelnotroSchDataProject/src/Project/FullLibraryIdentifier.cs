/*
 * Identifies a library by a kind plus an identifier string, treating two as equal when the kinds
 * match and the strings match ignoring case, so it can serve as a dictionary key.
 */
using System;

namespace Melnotro.Sch.Data.Project.Project
{
    public struct FullLibraryIdentifier : IEquatable<FullLibraryIdentifier>
    {
        public static FullLibraryIdentifier Empty = new FullLibraryIdentifier(default(RT_Library.TLibIdentifierKind), string.Empty);

        public RT_Library.TLibIdentifierKind LibIdentifierKind { get; }

        public string LibraryIdentifier { get; }

        public FullLibraryIdentifier(RT_Library.TLibIdentifierKind libIdentifierKind, string libraryIdentifier)
        {
            this.LibIdentifierKind = libIdentifierKind;
            this.LibraryIdentifier = libraryIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is FullLibraryIdentifier)
            {
                FullLibraryIdentifier other = (FullLibraryIdentifier)obj;
                return this.Equals(other);
            }

            return false;
        }

        public bool Equals(FullLibraryIdentifier other)
        {
            // Both sides must hold a non-null LibraryIdentifier, or this call throws; with equal
            // kinds, "Lib" and "LIB" compare equal.
            return this.LibIdentifierKind.Equals(other.LibIdentifierKind) &&
                this.LibraryIdentifier.Equals(other.LibraryIdentifier, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The string is hashed with the same ignore-case comparer that Equals uses, so equal
            // keys hash alike. For example, a kind hashing to 2 gives (589 + 2) * 31 = 18321
            // before the string hash is added.
            return unchecked(19 * 31 + this.LibIdentifierKind.GetHashCode()) * 31 +
                StringComparer.OrdinalIgnoreCase.GetHashCode(this.LibraryIdentifier);
        }
    }
}
