/*
 * Builds the Git provider the way the host does, through its plugin factory, with the host's user
 * info answering a fixed user name and domain, and gives each test its own temporary folder.
 * NewProject makes further projects from the same factory, so several clones share one Preferences
 * and Service. Write and NewRemote put files and bare repositories inside that folder, and Dispose
 * deletes the whole tree, so everything a test creates there goes with it.
 */
using System;
using System.IO;
using CSharpProviderFactory_Plugin;
using DXP;
using Host;
using Interop;
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.Git;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using Melnotro.Vcs.Git.Implementation;

namespace Vcs.Tests
{
    /// <summary>The Git provider as the host makes it, through its factory, in a temporary folder, with a signed-in host user.</summary>
    public sealed class GitProvider : IDisposable
    {
        public GitProvider()
        {
            new PluginHost();
            var userInfo = GlobalVars.Client.GetDXPServerManager().GetUserInfo();
            HostObject.Answer(userInfo, "GetUserName", "Ann");
            HostObject.Answer(userInfo, "GetDomain", "example.com");

            Folder = Path.Combine(Path.GetTempPath(), "git-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var factory = new ProviderFactory_Plugin();
            NewProject = () => (GitVcsProject)factory.InvokeProviderFactory((IClient)GlobalVars.Client);
            Project = NewProject();
            Preferences = factory.Preferences;
            Service = factory.NewGitService();
        }

        public Func<GitVcsProject> NewProject { get; }

        public string Folder { get; }

        public GitPreferences Preferences { get; }

        public IGitService Service { get; }

        public GitVcsProject Project { get; }

        public string Write(string relativePath, string text)
        {
            var path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>An empty bare repository in the folder, with a design vault of the preferences for it.</summary>
        public string NewRemote(string name)
        {
            var remote = Path.Combine(Folder, name);
            LibGit2Sharp.Repository.Init(remote, true);
            // Registering the bare folder's path as a vault address lets Clone look the vault up
            // by that same path.
            Preferences.AddDesignVault().SetRepositoryAddress(remote);
            return remote;
        }

        public static IVcsFileNames Files(params string[] paths)
        {
            var fileNames = new VcsFileNames();
            foreach (var path in paths)
                fileNames.Add(path);
            return fileNames;
        }

        public void Dispose()
        {
            try
            {
                // Files in a repository's object store can be read-only, and Directory.Delete
                // fails on read-only files, so attributes are reset first; only an IOException is
                // swallowed, which leaves the folder behind.
                foreach (var file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
                    File.SetAttributes(file, FileAttributes.Normal);
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
