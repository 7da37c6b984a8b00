using System;

namespace Melnotro.Vcs.SVN.Unicode
{
    public interface ISVNConnectionString
    {
        string GetState_AsURL();
        void SetState_AsURL(string url);
        string GetState_Method();
        string GetState_WorkingCopyFullPath();
    }

    /// <summary>
    /// Where a project lives in Subversion: the repository root URL, the folder below it, the local
    /// working copy and the sign-in. The full connection string is the URL of that folder.
    /// </summary>
    public class SVNConnectionString : ISVNConnectionString
    {
        public string RepositoryRoot { get; set; } = string.Empty;

        public string SubDirectoryInRepository { get; set; } = string.Empty;

        public string WorkingCopyFullPath { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>The client library version that reads this repository and working copy.</summary>
        public ISharpSVNProxy SharpSVNProxy => SVNProxy.GetSharpSvnProxy(this);

        /// <summary>The local folder of a file:// repository.</summary>
        public string FileRepositoryLocation
        {
            get => Uri.TryCreate(RepositoryRoot, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : string.Empty;
            set => SetState_AsURL(new Uri(value).AbsoluteUri);
        }

        public string GetState_AsURL()
        {
            var subDirectory = SubDirectoryInRepository.Trim('/');
            return subDirectory.Length == 0 ? RepositoryRoot : RepositoryRoot.TrimEnd('/') + "/" + subDirectory;
        }

        public void SetState_AsURL(string url)
        {
            RepositoryRoot = url ?? string.Empty;
            SubDirectoryInRepository = string.Empty;
        }

        /// <summary>The URL scheme: file, svn, svn+ssh, http or https; empty without a URL.</summary>
        public string GetState_Method()
        {
            var colon = RepositoryRoot.IndexOf(':');
            return colon > 0 ? RepositoryRoot.Substring(0, colon) : string.Empty;
        }

        public string GetState_WorkingCopyFullPath() => WorkingCopyFullPath;

        public bool HasConnectionInfo() => !string.IsNullOrEmpty(RepositoryRoot);

        /// <summary>The escaped URL of a path below the project folder.</summary>
        public string ExportTo_URL(string path) => Uri.EscapeUriString(Utils.SVNUtil.AppendSubDirectory(GetState_AsURL(), path, '/'));

        public string ExportTo_FullConnectionString() => GetState_AsURL();

        public void ImportFrom_FullConnectionString(string connectionString) => SetState_AsURL(connectionString);

        /// <summary>Splits an item URL into its repository root and the folder below it.</summary>
        public void ImportFrom_FullConnectionString(string uri, string repositoryRoot)
        {
            RepositoryRoot = repositoryRoot ?? string.Empty;
            SubDirectoryInRepository = uri != null && uri.StartsWith(RepositoryRoot, StringComparison.OrdinalIgnoreCase)
                ? uri.Substring(RepositoryRoot.Length).Trim('/')
                : string.Empty;
        }

        public void ImportFrom_Copy(SVNConnectionString source)
        {
            RepositoryRoot = source.RepositoryRoot;
            SubDirectoryInRepository = source.SubDirectoryInRepository;
            WorkingCopyFullPath = source.WorkingCopyFullPath;
            UserName = source.UserName;
            Password = source.Password;
        }
    }
}
