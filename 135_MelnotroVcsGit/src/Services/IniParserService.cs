using System;
using System.Collections.Generic;
using System.Linq;
using IniParser.Model;
using IniParser.Parser;
using LibGit2Sharp;

namespace Melnotro.Vcs.Git.Services
{
    public enum DiffTarget
    {
        Ours,
        Theirs
    }

    /// <summary>Reads both sides of a conflicted ini file, such as a project file, to tell what each side adds.</summary>
    public class IniParserService
    {
        private IniData ours;
        private IniData theirs;

        /// <summary>False when a side is missing or is not ini text.</summary>
        public bool ParseConflictDiff(Repository repository, Conflict conflict)
        {
            ours = Parse(repository, conflict.Ours);
            theirs = Parse(repository, conflict.Theirs);
            return ours != null && theirs != null;
        }

        /// <summary>The values of a key, in sections whose names start with the header, that only the target side has.</summary>
        public IEnumerable<string> GetAddings(string header, string key, DiffTarget target)
        {
            var added = Values(target == DiffTarget.Ours ? ours : theirs, header, key);
            var other = new HashSet<string>(Values(target == DiffTarget.Ours ? theirs : ours, header, key), StringComparer.OrdinalIgnoreCase);
            return added.Where(value => !other.Contains(value)).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        private static IEnumerable<string> Values(IniData data, string header, string key)
        {
            if (data == null)
            {
                return Enumerable.Empty<string>();
            }

            return data.Sections
                .Where(section => section.SectionName.StartsWith(header, StringComparison.OrdinalIgnoreCase))
                .Select(section => section.Keys[key])
                .Where(value => !string.IsNullOrEmpty(value));
        }

        private static IniData Parse(Repository repository, IndexEntry entry)
        {
            var blob = entry == null ? null : repository.Lookup<Blob>(entry.Id);
            if (blob == null)
            {
                return null;
            }

            var parser = new IniDataParser();
            parser.Configuration.AllowDuplicateKeys = true;
            parser.Configuration.AllowDuplicateSections = true;
            parser.Configuration.SkipInvalidLines = true;
            try
            {
                return parser.Parse(blob.GetContentText());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
