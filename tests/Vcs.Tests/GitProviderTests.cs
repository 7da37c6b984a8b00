/*
 * Exercises the Git provider end to end on real repositories in temporary folders, checking
 * results through the project's own status and history calls and, where those can't show it, by
 * opening the repository directly with LibGit2Sharp. Most tests start from
 * NewRepositoryWithTwoFiles, a local repository with two committed files; those that need a remote
 * make a bare one with NewRemote, clone it with Clone, and use NewProject for a second clone that
 * pushes or pulls against the same remote. Project calls report success as 0 or an empty string.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using DXP;
using Interop;
using LibGit2Sharp;
using Melnotro.Vcs.Git;
using Melnotro.Vcs.Git.Contracts;
using Melnotro.Vcs.Git.Contracts.Models;
using Melnotro.Vcs.Git.Implementation;
using RT_ClientServerInterface;
using Xunit;

namespace Vcs.Tests
{
    public class GitProviderTests
    {
        /// <summary>
        /// Identity given to CreateSilently for the repository's initial commit.
        /// </summary>
        private static readonly UserIdentity Ann = new UserIdentity { Name = "Ann", Email = "ann@example.com" };

        /// <summary>
        /// Creates a repository with an initial commit in the fixture's folder, points the project
        /// at it and commits a top-level board and a schematic in a subfolder in one commit. The
        /// initial commit touches neither file, so each file's history starts at that second
        /// commit. The caller owns the returned fixture and must dispose it.
        /// </summary>
        private static GitProvider NewRepositoryWithTwoFiles(out string board, out string schematic)
        {
            var git = new GitProvider();
            Assert.True(git.Service.CreateSilently(new RepositorySettings { RepositoryLocation = git.Folder }, "Initial", Ann).IsSuccess);
            git.Project.SetLocalProj(git.Folder);
            board = git.Write("Board.PcbDoc", "board 1");
            schematic = git.Write("Sheets/Main.SchDoc", "sheet 1");
            // Add reports success with an empty string and Commit with 0; both take the full paths
            // Write returned.
            Assert.Equal(string.Empty, git.Project.Add(GitProvider.Files(board, schematic), "", default(TVcsAddFlagSet)));
            Assert.Equal(0, git.Project.Commit(GitProvider.Files(board, schematic), "Two documents"));
            return git;
        }

        private static string Clone(GitProvider git, GitVcsProject project, string remote, string folder)
        {
            var working = Path.Combine(git.Folder, folder);
            // The vault is found by the remote's path, which NewRemote registered; SetLocalProj
            // then points the project at the new working folder, which later Add and Commit calls
            // work in.
            Assert.Equal(string.Empty, project.CheckoutProject(git.Preferences.GetDesignVaultByAddress(remote), "", working, ""));
            project.SetLocalProj(working);
            return working;
        }

        [Fact]
        public void CreatedRepositoryCommitsTwoFilesAndReportsStatusAndHistory()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out var schematic))
            {
                File.WriteAllText(board, "board 2");
                // Only the board changes here, so the schematic stays unchanged and its history
                // keeps its single entry.
                Assert.Equal(0, git.Project.Commit(GitProvider.Files(board), "Board changed"));

                var status = git.Project.GetStatus(schematic);
                Assert.True(status.Contains(TVCSStatus.tvcss_Unchanged));
                Assert.False(status.Contains(TVCSStatus.tvcss_Modified));

                var history = git.Project.GetRevisions(board);
                // History comes newest first, and each stored message ends with a newline added to
                // the text given to Commit.
                Assert.Equal(new[] { "Board changed\n", "Two documents\n" },
                    Enumerable.Range(0, history.GetCount()).Select(i => history.GetItems(i).GetComment()));
                Assert.Equal("Ann", history.GetItems(0).GetUserName());
                Assert.Equal(1, git.Project.GetRevisions(schematic).GetCount());
            }
        }

        [Fact]
        public void StatusTellsModifiedFromUntrackedFiles()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out _))
            {
                File.WriteAllText(board, "board 2");
                Assert.True(git.Project.GetStatus(board).Contains(TVCSStatus.tvcss_Modified));
                // An untracked file yields a status whose RawData is null, unlike the Modified
                // flag a tracked, changed file gets.
                Assert.Null(git.Project.GetStatus(git.Write("Notes.txt", "new")).RawData);
            }
        }

        [Fact]
        public void ClonedFromBareRepositoryCommitsAndPushesBack()
        {
            using (var git = new GitProvider())
            {
                var remote = git.NewRemote("remote.git");
                // Cloning an empty bare repository gives a working folder with no commits, so the
                // first commit is the only one ahead of the remote.
                var working = Clone(git, git.Project, remote, "working");
                var board = git.Write("working/Board.PcbDoc", "board");
                git.Project.Add(GitProvider.Files(board), "", default(TVcsAddFlagSet));
                Assert.Equal(0, git.Project.Commit(GitProvider.Files(board), "Board"));
                Assert.Equal(1, git.Project.GetAheadCount());

                // After Push returns 0 the remote's tip carries the local commit's message and
                // author, and nothing remains ahead.
                Assert.Equal(0, git.Project.Push());
                using (var bare = new Repository(remote))
                {
                    Assert.Equal("Board\n", bare.Head.Tip.Message);
                    Assert.Equal("Ann", bare.Head.Tip.Author.Name);
                }
                Assert.Equal(0, git.Project.GetAheadCount());
            }
        }

        [Fact]
        public void HeadRevisionIsExportedToZip()
        {
            using (var git = NewRepositoryWithTwoFiles(out _, out _))
            {
                // The archive is written outside the repository folder, so the fixture doesn't
                // delete it and the test does at the end.
                var zip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
                Assert.True(git.Service.Export(zip, git.Folder).IsSuccess);
                using (var archive = ZipFile.OpenRead(zip))
                {
                    // Entries hold only the committed files, with a forward slash in the subfolder
                    // path, and their content matches what was committed.
                    Assert.Equal(new[] { "Board.PcbDoc", "Sheets/Main.SchDoc" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                    using (var reader = new StreamReader(archive.GetEntry("Sheets/Main.SchDoc").Open()))
                        Assert.Equal("sheet 1", reader.ReadToEnd());
                }
                File.Delete(zip);
            }
        }

        [Fact]
        public void CommitWithNothingStagedStillRecordsACommit()
        {
            using (var git = NewRepositoryWithTwoFiles(out _, out _))
            {
                // With an empty file set Commit still succeeds and makes a new commit whose tree
                // equals its parent's, so nothing changed in it.
                Assert.Equal(0, git.Project.Commit(GitProvider.Files(), "Nothing"));
                using (var repository = new Repository(git.Folder))
                {
                    Assert.Equal("Nothing\n", repository.Head.Tip.Message);
                    Assert.Equal(repository.Head.Tip.Parents.Single().Tree.Id, repository.Head.Tip.Tree.Id);
                }
                // Add, unlike Commit, refuses an empty set and returns its message instead of an
                // empty string.
                Assert.Equal("There is nothing to stage.", git.Project.Add(GitProvider.Files(), "", default(TVcsAddFlagSet)));
            }
        }

        [Fact]
        public void OlderRevisionIsExtractedAndUnknownOneFails()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out _))
            {
                // Taken before the next commit, item 0 is the newest revision at that point, the
                // one holding the board's first text.
                var first = git.Project.GetRevisions(board).GetItems(0).GetRevision();
                File.WriteAllText(board, "board 2");
                git.Project.Commit(GitProvider.Files(board), "Board changed");
                var copy = Path.Combine(git.Folder, "old.PcbDoc");

                Assert.Equal(0, git.Project.GetRevision(board, first, copy));
                Assert.Equal("board 1", File.ReadAllText(copy));
                // A revision id the repository doesn't hold gives a nonzero result.
                Assert.NotEqual(0, git.Project.GetRevision(board, new string('0', 40), copy));
            }
        }

        [Fact]
        public void RenameMovesTheFileAndRefusesMissingOrTakenNames()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out var schematic))
            {
                var renamed = Path.Combine(git.Folder, "Renamed.PcbDoc");
                // A source that doesn't exist and a target that is already a tracked file both
                // fail, and the single status entry checked below shows they left no change
                // behind.
                Assert.NotEqual(0, git.Project.Rename(Path.Combine(git.Folder, "Missing.PcbDoc"), renamed));
                Assert.NotEqual(0, git.Project.Rename(board, schematic));
                Assert.Equal(0, git.Project.Rename(board, renamed));
                Assert.True(File.Exists(renamed));
                using (var repository = new Repository(git.Folder))
                    Assert.Equal(FileStatus.RenamedInIndex, repository.RetrieveStatus(new StatusOptions { DetectRenamesInIndex = true }).Single().State);
            }
        }

        [Fact]
        public void SshRemoteIsNotPushedWhenTheUserKeepsIt()
        {
            using (var git = NewRepositoryWithTwoFiles(out _, out _))
            {
                git.Project.SetAuxProj("git@example.com:team/board.git");
                // With an SSH-style address as the remote, Push reports failure instead of
                // pushing.
                Assert.NotEqual(0, git.Project.Push());
            }
        }

        [Fact]
        public void PreferencesSaveVaultsAndFindTheActiveOneByAddress()
        {
            using (var git = new GitProvider())
            {
                var options = new System.Collections.Generic.Dictionary<string, string>();
                var writer = HostObject.Create<IOptionsWriter>();
                // Whatever is written lands in a dictionary keyed by the first two arguments
                // joined with a slash, and the reader answers from it, falling back to the third
                // argument for keys never written.
                HostObject.Answer(writer, "WriteString", args => options[args[0] + "/" + args[1]] = (string)args[2]);
                var reader = HostObject.Create<IOptionsReader>();
                HostObject.Answer(reader, "ReadString", args => options.TryGetValue(args[0] + "/" + args[1], out var v) ? v : args[2]);
                var manager = GlobalVars.Client.GetOptionsManager();
                HostObject.Answer(manager, "GetOptionsWriter", writer);
                HostObject.Answer(manager, "GetOptionsReader", reader);

                // Two vaults whose addresses differ only in the letter case of the last path
                // segment: the first is switched off, the second is left as added and given a
                // repository type.
                var off = git.Preferences.AddDesignVault();
                off.SetRepositoryAddress("https://example.com/team");
                off.SetActivated(false);
                var on = git.Preferences.AddDesignVault();
                on.SetRepositoryAddress("https://example.com/Team");
                on.SetRepositoryType(TRepositoryType.GITEA);
                git.Preferences.SaveToIni();

                // A fresh preferences object built on a new vault factory reads back what
                // SaveToIni wrote through the same dictionary.
                var loaded = new GitPreferences(new GitDesignVaultFactory(null, () => git.Service, null, null, new Melnotro.Vcs.Git.Services.CredentialsService(), null, null));
                Assert.Equal(2, ((Melnotro.Vcs.Git.Contracts.Interfaces.IGitPreferences)loaded).DesignVaultCount());
                // A repository address under a vault's address, with the scheme in capitals, finds
                // the activated vault even though the switched-off one matches its path case
                // exactly; an unrelated address or an empty one finds nothing.
                var found = loaded.GetDesignVaultByAddress("HTTPS://example.com/team/board.git");
                Assert.Equal("https://example.com/Team", found.GetRepositoryAddress());
                Assert.Equal(TRepositoryType.GITEA, found.GetRepositoryType());
                Assert.Null(loaded.GetDesignVaultByAddress("https://example.com/other"));
                Assert.Null(loaded.GetDesignVaultByAddress(""));
            }
        }

        [Fact]
        public void UpdatePullsWhatAnotherClonePushed()
        {
            using (var git = new GitProvider())
            {
                var remote = git.NewRemote("remote.git");
                // Each clone gets its own folder under the fixture's folder; the second project
                // comes from NewProject, so both share one set of preferences and the same vault.
                Clone(git, git.Project, remote, "ann");
                var board = git.Write("ann/Board.PcbDoc", "board 1");
                git.Project.Add(GitProvider.Files(board), "", default(TVcsAddFlagSet));
                git.Project.Commit(GitProvider.Files(board), "Board");
                Assert.Equal(0, git.Project.Push());
                var bob = git.NewProject();
                Clone(git, bob, remote, "bob");

                File.WriteAllText(board, "board 2");
                git.Project.Commit(GitProvider.Files(board), "Board changed");
                git.Project.Push();
                // Fetch only brings the remote's new commit in: the second clone stays one commit
                // behind until Update brings it into the working tree.
                Assert.True(bob.Fetch());
                Assert.Equal(1, bob.GetBehindCount());

                // With an empty file set and false, Update still brings the board up to date and
                // leaves nothing behind.
                Assert.Equal(0, bob.Update(GitProvider.Files(), false));
                Assert.Equal("board 2", File.ReadAllText(Path.Combine(git.Folder, "bob", "Board.PcbDoc")));
                Assert.Equal(0, bob.GetBehindCount());
            }
        }

        [Fact]
        public void ConnectionIsTestedAgainstTheRemote()
        {
            using (var git = new GitProvider())
            {
                // TestConnection is tried against a bare repository that exists and then against a
                // path where none was made.
                git.Project.SetAuxProj(git.NewRemote("remote.git"));
                Assert.True(git.Project.TestConnection(true));
                git.Project.SetAuxProj(Path.Combine(git.Folder, "missing.git"));
                Assert.False(git.Project.TestConnection(true));
            }
        }

        [Fact]
        public void RevertRestoresCommittedContentAndRevertToRevisionAnOlderOne()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out _))
            {
                var first = git.Project.GetRevisions(board).GetItems(0).GetRevision();
                File.WriteAllText(board, "board 2");
                git.Project.Commit(GitProvider.Files(board), "Board changed");

                File.WriteAllText(board, "board 3");
                // Revert drops the uncommitted text and restores the last committed one, reporting
                // success as an empty string.
                Assert.Equal(string.Empty, git.Project.Revert(GitProvider.Files(board)));
                Assert.Equal("board 2", File.ReadAllText(board));

                // RevertToRevision takes the working file back past the last commit to the older
                // revision's content.
                Assert.Equal(string.Empty, git.Project.RevertToRevision(first));
                Assert.Equal("board 1", File.ReadAllText(board));
            }
        }

        [Fact]
        public void RemoveTakesTheFileOutOfGitAndKeepsIt()
        {
            using (var git = NewRepositoryWithTwoFiles(out var board, out _))
            {
                // Remove returns 0 yet keeps the file on disk: in the repository it is deleted
                // from the index and shows as new in the working folder.
                Assert.Equal(0, git.Project.Remove(GitProvider.Files(board), ""));
                Assert.True(File.Exists(board));
                using (var repository = new Repository(git.Folder))
                    Assert.Equal(FileStatus.DeletedFromIndex | FileStatus.NewInWorkdir, repository.RetrieveStatus(board));
            }
        }

        [Fact]
        public void ImportedFolderBecomesARepositoryOfTheRemoteWithFilesStaged()
        {
            using (var git = new GitProvider())
            {
                var remote = git.NewRemote("remote.git");
                var folder = Path.Combine(git.Folder, "project");
                var board = git.Write("project/Board.PcbDoc", "board");

                // ImportFiles makes the folder Write created a repository whose origin is the bare
                // remote and stages the given file without committing it.
                Assert.True(git.Service.ImportFiles(remote, folder, new[] { board }).IsSuccess);
                using (var repository = new Repository(folder))
                {
                    Assert.Equal(remote, repository.Network.Remotes["origin"].Url);
                    Assert.Equal(FileStatus.NewInIndex, repository.RetrieveStatus(board));
                }
            }
        }

        [Fact]
        public void ProjectMovedToAnotherRepositoryTakesItsHistory()
        {
            using (var git = NewRepositoryWithTwoFiles(out _, out _))
            {
                var target = git.NewProject();
                var remote = git.NewRemote("moved.git");
                target.SetAuxProj(remote);

                // SwitchTo leaves the target remote's master branch at the source's head commit
                // and repoints the source's origin at that remote.
                git.Project.SwitchTo(target, "", null);
                using (var moved = new Repository(remote))
                using (var source = new Repository(git.Folder))
                {
                    Assert.Equal(source.Head.Tip.Id, moved.Branches["master"].Tip.Id);
                    Assert.Equal(remote, source.Network.Remotes["origin"].Url);
                }
            }
        }

        /// <summary>The host's dialogs are cancelled here, so the conflict stays until the user chooses a side.</summary>
        [Fact]
        public void ConflictingPullFailsAndResolveWaitsForTheUser()
        {
            using (var git = new GitProvider())
            {
                var remote = git.NewRemote("remote.git");
                Clone(git, git.Project, remote, "ann");
                var board = git.Write("ann/Board.PcbDoc", "board");
                git.Project.Add(GitProvider.Files(board), "", default(TVcsAddFlagSet));
                git.Project.Commit(GitProvider.Files(board), "Board");
                git.Project.Push();
                var bob = git.NewProject();
                Clone(git, bob, remote, "bob");
                var bobBoard = git.Write("bob/Board.PcbDoc", "bob");
                // The second clone commits its own text for the board without pushing, while the
                // first commits different text and pushes, so the two histories diverge on the
                // same file.
                bob.Commit(GitProvider.Files(bobBoard), "Bob's board");
                File.WriteAllText(board, "ann");
                git.Project.Commit(GitProvider.Files(board), "Ann's board");
                git.Project.Push();

                // Both Update and Resolve return nonzero, and the status checked after each still
                // holds the Conflicted flag.
                Assert.NotEqual(0, bob.Update(GitProvider.Files(), false));
                Assert.True(bob.GetStatus(bobBoard).Contains(TVCSStatus.tvcss_Conflicted));
                Assert.NotEqual(0, bob.Resolve(GitProvider.Files(bobBoard)));
                Assert.True(bob.GetStatus(bobBoard).Contains(TVCSStatus.tvcss_Conflicted));
            }
        }

        [Fact]
        public void ResolveWithNothingToStashLeavesAnOlderStashAlone()
        {
            using (var git = new GitProvider())
            {
                var remote = git.NewRemote("remote.git");
                var working = Clone(git, git.Project, remote, "ann");
                var board = git.Write("ann/Board.PcbDoc", "board");
                git.Project.Add(GitProvider.Files(board), "", default(TVcsAddFlagSet));
                git.Project.Commit(GitProvider.Files(board), "Board");
                git.Project.Push();
                File.WriteAllText(board, "draft");
                // Stashing saves the draft text and resets the board to its committed content, so
                // the working tree is clean when Resolve runs.
                using (var repository = new Repository(working))
                    repository.Stashes.Add(new Signature("Ann", "ann@example.com", System.DateTimeOffset.Now), "Draft");

                // Resolve succeeds with nothing to stash, keeps the committed text and leaves the
                // earlier stash in place rather than applying or dropping it.
                Assert.Equal(0, git.Project.Resolve(GitProvider.Files(board)));
                Assert.Equal("board", File.ReadAllText(board));
                using (var repository = new Repository(working))
                    Assert.Single(repository.Stashes);
            }
        }
    }
}
