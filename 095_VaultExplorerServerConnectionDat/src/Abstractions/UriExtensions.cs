/*
 * Joins path segments onto a URI with one slash at each join.
 */
using System;
using System.Linq;

namespace VaultExplorer.ServerConnection.Datalayer.Abstractions
{
    public static class UriExtensions
    {
        public static Uri Append(this Uri uri, params string[] paths)
        {
            return new Uri(paths.Aggregate(uri.AbsoluteUri, (current, path) => $"{current.TrimEnd('/')}/{path.TrimStart('/')}"));
        }
    }
}
