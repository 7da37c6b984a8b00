using System;
using System.IO;
using Melnotro.Vcs.SVN.Unicode;
using Xunit;

namespace Vcs.Tests
{
    public class SvnProxyTests
    {
        /// <summary>SharpSvn is Windows-only, so its versioned proxy assemblies are not here: the first one looked for is named.</summary>
        [Fact]
        public void ProxyIsLoadedByVersionAndArchitectureBesideTheProvider()
        {
            var failure = Assert.Throws<TypeInitializationException>(() => SVNProxy.GetInstance());
            var missing = Assert.IsType<FileNotFoundException>(failure.InnerException);
            var expected = Path.Combine(Path.GetDirectoryName(typeof(SVNProxy).Assembly.Location),
                "Melnotro.Vcs.SVN.Unicode.SharpSVNProxy.1.7." + (IntPtr.Size == 4 ? "x86" : "x64") + ".dll");
            Assert.Equal(expected, missing.FileName);
        }
    }
}
