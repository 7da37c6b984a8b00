/*
 * Checks the Utils extension rules for design reuse on a vault and on item revisions. A feature is
 * available only when the vault supports design reuse and the user holds the matching suffixed
 * feature. Snippet content types are compared without regard to case, and form captions are
 * derived from a file path.
 */
using Interop;
using Melnotro.DesignReuse.Contracts;
using RT_ClientServerInterface;
using Rt_EDMS;
using Xunit;

namespace DesignReuse.Tests
{
    public class UtilsRulesTests
    {
        /// <summary>
        /// The user allows only the one named feature. The vault supports only
        /// "DesignReuseSupport", and only when the flag is set.
        /// </summary>
        private static IEDMS_Vault Vault(bool designReuseSupported, string allowedFeature)
        {
            var vault = HostObject.Create<IEDMS_Vault>();
            var user = HostObject.Create<IEDMS_UserDetails>();
            HostObject.Answer(user, "IsSuffixedFeatureAllowed", a => (string)a[0] == allowedFeature);
            HostObject.Answer(vault, "GetUserDetails", user);
            HostObject.Answer(vault, "IsFeatureSupported", a => designReuseSupported && (string)a[0] == "DesignReuseSupport");
            return vault;
        }

        [Fact]
        public void FeaturesNeedServerSupportAndTheUsersFeature()
        {
            Assert.True(Vault(true, "Melnotro_AFS_Reuse_Snippets").IsReuseSnippetsFeatureAvailable());
            // The snippets feature does not enable blocks. Blocks also need server support, so the
            // third vault fails even though the user has the blocks feature.
            Assert.False(Vault(true, "Melnotro_AFS_Reuse_Snippets").IsReuseBlocksFeatureAvailable());
            Assert.False(Vault(false, "Melnotro_AFS_Reuse_Blocks").IsReuseBlocksFeatureAvailable());
            // A null vault gives false rather than throwing.
            Assert.False(Utils.IsReuseSnippetsFeatureAvailable(null));
        }

        [Fact]
        public void ContentTypesAreMatchedIgnoringCase()
        {
            var revision = HostObject.Create<IULB_ItemRevision>();
            // A lowercase GUID still counts as a snippet of the PCB kind, so content type
            // comparison ignores case.
            HostObject.Answer(revision, "GetContentTypeGUID", "4c32a6fb-76e4-4546-9f6e-f7c2a6a7b4a2");

            Assert.True(revision.IsSnippet());
            Assert.False(revision.IsReuseBlock());
            Assert.Equal(TSnippetKind.Pcb, revision.GetContentTypeGUID().GetSnippetKindByGuid());
            Assert.Equal(TSnippetKind.Unknown, ((string)null).GetSnippetKindByGuid());
            // A .pcbdoc path gives the PCB snippet caption, and a null path gives an empty string.
            Assert.Equal("New PCB Snippet", Utils.GetFormCaption(@"C:\a\b.pcbdoc"));
            Assert.Equal(string.Empty, Utils.GetFormCaption(null));
        }
    }
}
