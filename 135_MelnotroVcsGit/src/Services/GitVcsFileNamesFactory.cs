/*
 * Builds VcsFileNames lists for the Git provider and converts them back through the file-name
 * extensions.
 */
using System.Collections.Generic;
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using Melnotro.Vcs.Git.Extensions;
using DXP;

namespace Melnotro.Vcs.Git.Services
{
    public class GitVcsFileNamesFactory : IGitVcsFileNamesFactory
    {
        public IVcsFileNames GetEmptyList() => new VcsFileNames();

        public IVcsFileNames CreateFromFileNames(IEnumerable<string> fileNames)
        {
            var result = new VcsFileNames();
            // AddRange copies every name in order; a null sequence is not accepted.
            result.AddRange(fileNames);
            return result;
        }

        /// <summary>
        /// A null list converts to an empty list, since ToList treats it as count zero.
        /// </summary>
        public IList<string> ConvertToStringList(IVcsFileNames fileNames) => fileNames.ToList();
    }
}
