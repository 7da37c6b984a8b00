extern alias Svn;
using DXP;
using Host;
using Svn::Melnotro.Vcs.SVN.Unicode;
using Xunit;

namespace Vcs.Tests
{
    /// <summary>
    /// SharpSvn's natives are Windows-only (under Mono its client aborts the process), so what runs here is the
    /// provider's start, its connection strings and its choice of proxy where no client call is made.
    /// </summary>
    public class SvnProxyTests
    {
        [Fact]
        public void HostGetsTheSubversionProviderFromItsFactory()
        {
            var host = new PluginHost();
            var provider = Assert.IsType<SVNVcsProject>(host.Load(typeof(SVNVcsProject).Assembly.Location));

            provider.SetAuxProj("svn://example.com/repos/board");
            Assert.Equal("svn://example.com/repos/board", provider.GetAuxProj());
            Assert.False(provider.SupportsCommand(TVcsCommand.tvcs_project_push, ""));
            Assert.True(provider.SupportsCommand(TVcsCommand.tvcs_project_update, ""));
        }

        [Fact]
        public void ConnectionStringSplitsAnItemUrlAndJoinsPathsBelowIt()
        {
            var connection = new SVNConnectionString();
            connection.ImportFrom_FullConnectionString("https://example.com/svn/team/Board Projects/Main", "https://example.com/svn/team");
            Assert.Equal("Board Projects/Main", connection.SubDirectoryInRepository);
            Assert.Equal("https", connection.GetState_Method());
            Assert.Equal("https://example.com/svn/team/Board%20Projects/Main/Sheets/A.SchDoc", connection.ExportTo_URL("/Sheets/A.SchDoc"));

            connection.ImportFrom_FullConnectionString("https://other.example.com/x", "https://example.com/svn/team");
            Assert.Equal(string.Empty, connection.SubDirectoryInRepository);

            connection.SetState_AsURL("file:///tmp/repository");
            Assert.Equal("/tmp/repository", connection.FileRepositoryLocation);
            Assert.Equal(string.Empty, new SVNConnectionString().GetState_Method());
        }

        /// <summary>
        /// The three versioned proxies are loaded from beside the provider. Without a working copy, and with no
        /// file repository to ask, the version comes from the preferences, read from the host's options; 1.9 is the default.
        /// </summary>
        [Fact]
        public void ProxyVersionForAConnectionComesFromThePreferences()
        {
            var host = new PluginHost();
            host.Options.Values["VersionControl/SVN/SvnVersion"] = "1.8";
            var preferences = SVNPreferences.GetInstance();
            Assert.Equal("1.8", preferences.SvnVersion);

            var remote = new SVNConnectionString();
            remote.SetState_AsURL("svn://example.com/repos");
            var version18 = remote.SharpSVNProxy;
            Assert.NotNull(version18);
            Assert.Same(version18, new SVNConnectionString().SharpSVNProxy);

            preferences.SvnVersion = "1.9";
            var version19 = remote.SharpSVNProxy;
            preferences.SvnVersion = "1.7";
            var version17 = remote.SharpSVNProxy;
            Assert.NotSame(version18, version19);
            Assert.NotSame(version17, version19);
            Assert.NotSame(version17, version18);

            preferences.SvnVersion = "2.0";
            Assert.Same(version19, remote.SharpSVNProxy);
        }
    }
}
