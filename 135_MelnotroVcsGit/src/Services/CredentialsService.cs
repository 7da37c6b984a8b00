/*
 * Session-only sign-in store keyed by repository address; a concurrent dictionary lets several
 * threads read and write it.
 */
using System;
using System.Collections.Concurrent;
using Melnotro.Vcs.Git.Contracts;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>Keeps the sign-ins of this session by repository address, ignoring case and a trailing slash.</summary>
    public class CredentialsService : ICredentialsService
    {
        private readonly ConcurrentDictionary<string, AuthSettings> auths = new ConcurrentDictionary<string, AuthSettings>(StringComparer.OrdinalIgnoreCase);

        public AuthSettings GetAuth(string address)
        {
            // Trailing slashes are trimmed before lookup, so an address written with or without
            // them, in any case, finds the same entry; a null or empty address gives null.
            return !string.IsNullOrEmpty(address) && auths.TryGetValue(address.TrimEnd('/'), out var auth) ? auth : null;
        }

        public void SetAuth(string address, AuthSettings auth)
        {
            // Empty addresses and null sign-ins are ignored; a second sign-in for the same key
            // replaces the first.
            if (!string.IsNullOrEmpty(address) && auth != null)
                auths[address.TrimEnd('/')] = auth;
        }
    }
}
