/*
 * Checks the local snippet provider from ReuseItemsDataProviderFactory against a temporary folder
 * registered with the host's snippet manager. Each test gets its own folder holding a schematic
 * snippet with a text description, a markdown file that is not a snippet, and a PCB snippet in a
 * subfolder; Dispose deletes the folder. Refresh runs the provider's refresh and asserts success.
 * The tests cover listing, renaming and deleting with change events, and releasing a snippet as
 * one command recorded in host.Sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Host;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.DataProvider;
using RT_ClientServerInterface;
using Xunit;

// The host stand-in is one client for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DesignReuse.Tests
{
    public class LocalSnippetsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's files apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly PluginHost host = new PluginHost();

        public LocalSnippetsTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Boards"));
            File.WriteAllText(Path.Combine(folder, "Amp.SchDoc"), "sch");
            // The text file beside Amp.SchDoc becomes Amp's description; readme.md is expected to
            // be ignored.
            File.WriteAllText(Path.Combine(folder, "Amp.txt"), "Amplifier");
            File.WriteAllText(Path.Combine(folder, "readme.md"), "not a snippet");
            File.WriteAllText(Path.Combine(folder, "Boards", "Conn.PcbDoc"), "pcb");
            host.SnippetManager.Folders.Add(folder);
        }

        public void Dispose() => Directory.Delete(folder, true);

        private static IReuseItemsProvider Refresh(IReuseItemsProvider provider)
        {
            bool? success = null;
            // success stays null unless the callback runs before AsyncRefreshProviderData returns,
            // so a late or missing callback fails the assert.
            provider.AsyncRefreshProviderData((p, isSuccess, message) => success = isSuccess);
            Assert.True(success);
            return provider;
        }

        [Fact]
        public void LocalProviderListsTheSnippetsOfItsFoldersAtAnyDepth()
        {
            IReuseItemsProvider provider = Refresh(ReuseItemsDataProviderFactory.CreateLocalProvider());

            Assert.Equal(ConnectionType.File, provider.ConnectionType);
            Assert.True(provider.IsLoaded);
            // The markdown file is skipped and the snippet in the subfolder is found.
            Assert.Equal(new[] { "Amp", "Conn" }, provider.ReuseItems.Select(i => i.Name));
            Assert.Equal("Amplifier", provider.ReuseItems[0].Description);
            Assert.Equal(new[] { TSnippetKind.Schematic, TSnippetKind.Pcb }, provider.ReuseItems.Select(i => i.ModelList.Single().Kind).ToArray());
            Assert.Equal(Path.Combine(folder, "Boards", "Conn.PcbDoc"), provider.ReuseItems[1].ModelList[0].DataFullFileName);
            Assert.Equal("Boards", provider.ReuseItemsFolders.Single().SubFolders.Single().Name);
        }

        [Fact]
        public void DeletingOrRenamingASnippetTellsListenersAndTheNextRefreshShowsIt()
        {
            IReuseItemsProvider provider = Refresh(ReuseItemsDataProviderFactory.CreateLocalProvider());
            var changes = new List<ReuseItemChangedEventArgs>();
            provider.ReuseItemChanged += (s, e) => changes.Add(e);
            string amp = Path.Combine(folder, "Amp.SchDoc");
            string conn = Path.Combine(folder, "Boards", "Conn.PcbDoc");

            // A property change is reported as a Delete of the old path, as the assertions below
            // expect.
            Assert.True(provider.ChangeSnippetProperties("Filter", "Low pass", amp, folder));
            Assert.True(provider.DeleteReuseItem(null, conn));
            // Deleting the same file again returns false and raises no second event.
            Assert.False(provider.DeleteReuseItem(null, conn));

            Assert.Equal(new[] { amp, conn }, changes.Select(c => c.ItemFolderPath));
            Assert.All(changes, c => Assert.Equal(ChangeAction.Delete, c.Action));
            Refresh(provider);
            // After the refresh only the renamed snippet remains, with its new description.
            Assert.Equal("Filter:Low pass", string.Join(",", provider.ReuseItems.Select(i => $"{i.Name}:{i.Description}")));
        }

        [Fact]
        public void SavingALocalSnippetToTheServerReleasesItsFileWithTheDescriptionCutAndEncoded()
        {
            IReuseItemsProvider provider = ReuseItemsDataProviderFactory.CreateLocalProvider();
            string amp = Path.Combine(folder, "Amp.SchDoc");
            // 300 characters, so the sent description is cut to 255 before UTF-8 Base64 encoding.
            string description = new string('d', 300);

            Assert.True(provider.SaveSnippetToServer("Amp", description, amp));

            // The release must send exactly one command.
            string sent = host.Sent.Single();
            Assert.StartsWith("WorkspaceManager:SendToVault(", sent);
            Assert.Contains($"FileName={amp}|", sent);
            Assert.Contains("|RevisionDescriptionBase64=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(description.Substring(0, 255))) + "|", sent);
            Assert.Contains("|ContentTypeGUID=CC117CB3-AF0B-42E0-B518-02199C8E4578|", sent);
            Assert.Contains("|SimplifiedMode=True|", sent);
            Assert.Contains("|Caption=New Schematic Snippet", sent);
            // No folder is given, so the command carries no FolderGUID.
            Assert.DoesNotContain("FolderGUID", sent);
        }

        [Fact]
        public void ASnippetFileThatIsMissingOrNotNamedIsNotReleased()
        {
            IReuseItemsProvider provider = ReuseItemsDataProviderFactory.CreateLocalProvider();

            // A missing file returns false; an empty path throws ArgumentNullException; a file
            // that is not a snippet throws a plain Exception (Assert.Throws matches the exact
            // type). Nothing is sent in any of these cases.
            Assert.False(provider.SaveSnippetToServer("Gone", "", Path.Combine(folder, "Gone.SchDoc")));
            Assert.Throws<ArgumentNullException>(() => provider.SaveSnippetToServer("None", "", ""));
            Assert.Throws<Exception>(() => provider.SaveSnippetToServer("Notes", "", Path.Combine(folder, "readme.md")));
            Assert.Empty(host.Sent);
        }
    }
}
