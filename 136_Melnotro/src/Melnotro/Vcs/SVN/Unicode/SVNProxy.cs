using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Melnotro.Vcs.SVN.Unicode.Utils;
using Melnotro.Vcs.Common.Classes;
using DXP;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>
    /// Stateless apart from the loop guard; each operation works through the ISharpSVNProxy carried
    /// by the SVNConnectionString it is given.
    /// </summary>
    class SVNProxy
    {
        /// <summary>
        /// Lazily created instance returned by GetInstance when no background thread is passed.
        /// </summary>
        private static SVNProxy instance;
        /// <summary>
        /// Lazily created instance returned by GetInstance when a background thread is passed, so
        /// background work has an object separate from the foreground one.
        /// </summary>
        private static SVNProxy backgroundInstance;

        private static ISharpSVNProxy sharpSVNProxy17; //class implementation version 1.7
        private static ISharpSVNProxy sharpSVNProxy18; //class implementation version 1.8
        private static ISharpSVNProxy sharpSVNProxy19; //class implementation version 1.9

        /// <summary>
        /// Re-entrancy guard for GetInfoOnWorkingCopyIfNeeded: while it is true, a nested call
        /// returns false at once instead of fetching working copy info again.
        /// </summary>
        private bool gettingInfoLoopDetect;

        /// <summary>
        /// Runs once, before the first use of the class. The resolve handler is registered before
        /// the proxies are built, so any SharpSvn load that default probing cannot satisfy while
        /// they are created reaches it. An exception from here surfaces as a
        /// TypeInitializationException on every later use of SVNProxy.
        /// </summary>
        static SVNProxy()
        {
            AppDomain.CurrentDomain.AssemblyResolve += LoadFromSVNFolder;
            sharpSVNProxy17 = GetSharpSVNProxy("1.7");
            sharpSVNProxy18 = GetSharpSVNProxy("1.8");
            sharpSVNProxy19 = GetSharpSVNProxy("1.9");
        }

        /// <summary>
        /// AssemblyResolve handler that supplies SharpSvn and SharpSvn.UI from a subfolder named by
        /// SVN version and process bitness. For example, a request for "SharpSvn, Version=1.8..."
        /// in a 64-bit process maps to &lt;this assembly's folder&gt;\1.8.x64\SharpSvn.dll.
        /// Returning null for any other request lets the runtime continue with its usual failure
        /// handling.
        /// </summary>
        private static Assembly LoadFromSVNFolder(object sender, ResolveEventArgs args)
        {
            // A cheap substring test on the display name comes before the more costly parse into
            // an AssemblyName.
            if (args.Name.IndexOf("SharpSvn,") >= 0 ||
                args.Name.IndexOf("SharpSvn.UI,") >= 0) {
                AssemblyName assemblyName = new AssemblyName(args.Name);

                // An exact match on the simple name drops names that only contain "SharpSvn,"
                // somewhere, such as an assembly whose name ends in that text.
                if (assemblyName.Name == "SharpSvn" ||
                    assemblyName.Name == "SharpSvn.UI") {
                    //platform
                    string platform = IntPtr.Size == 4 ? "x86" : "x64";
                    //svn version
                    string svnVer = String.Empty;

                    // The version is read by a substring search on the display name, and only 1.7,
                    // 1.8 and 1.9 are mapped to a subfolder.
                    if (args.Name.IndexOf("Version=1.7") >= 0)
                        svnVer = "1.7." + platform;
                    else if (args.Name.IndexOf("Version=1.8") >= 0)
                        svnVer = "1.8." + platform;
                    else if (args.Name.IndexOf("Version=1.9") >= 0)
                        svnVer = "1.9." + platform;

                    // Relative to the location of the running assembly, not the working directory,
                    // so the layout works wherever the application is installed.
                    string path = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        svnVer + "\\" + assemblyName.Name + ".dll");

                    // When the file is not there, control falls through to return null and the
                    // original load failure stands.
                    if (System.IO.File.Exists(path)) {
                        // LoadFile loads from this exact path rather than probing for the
                        // assembly.
                        return Assembly.LoadFile(path);
                    }
                }
            }

            return null;
        }

        private static ISharpSVNProxy GetSharpSVNProxy(string sharpSvnVersion) {
            // The proxy assemblies are expected next to this assembly and are named by version and
            // bitness, for example Melnotro.Vcs.SVN.Unicode.SharpSVNProxy.1.9.x86.dll for a 32-bit
            // process.
            var currentAssemblyDirectoryName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // A 4-byte pointer means a 32-bit process; every other size is treated as x64.
            var architecture = IntPtr.Size == 4 ? "x86": "x64";
            var proxyAssemblyPath = System.IO.Path.Combine(currentAssemblyDirectoryName, "Melnotro.Vcs.SVN.Unicode.SharpSVNProxy." + sharpSvnVersion + "." + architecture + ".dll");
            // Expects the type Melnotro.Vcs.SVN.Unicode.SharpSVNProxy to have a constructor taking
            // one ISVNVcsFileNamesFactory. If the file, type or constructor is absent, this chain
            // throws, which fails the type initializer.
            ConstructorInfo ctor = System.Reflection.Assembly.LoadFrom(proxyAssemblyPath).
                GetType("Melnotro.Vcs.SVN.Unicode.SharpSVNProxy").
                GetConstructor(new Type[] { typeof(Melnotro.Vcs.SVN.Unicode.Common.ISVNVcsFileNamesFactory) });
            // Each proxy receives its own new SVNVcsFileNamesFactory.
            object[] parameters = new object[] { 
                new Melnotro.Vcs.SVN.Unicode.Utils.SVNVcsFileNamesFactory() 
            };
            // The "as" cast gives null if the created object does not implement ISharpSVNProxy,
            // and that null is what the static field then holds.
            return ctor.Invoke(parameters) as ISharpSVNProxy;
        }
        
        public static ISharpSVNProxy GetSharpSvnProxy(ISVNConnectionString connection) {
            //check for url and working copy path
            var workingCopyFullPathNotEmpty = !String.IsNullOrEmpty(connection.GetState_WorkingCopyFullPath());
            var urlNotEmpty = !String.IsNullOrEmpty(connection.GetState_AsURL());
            // Neither location is known, so there is nothing to probe.
            if (!urlNotEmpty && !workingCopyFullPathNotEmpty) {
                return GetDefaultSvnProxy();
            } else if (urlNotEmpty && !workingCopyFullPathNotEmpty) {
                // Only local file repositories are probed by URL; other schemes use the default
                // without any GetInfo calls.
                if (VcsUtils.SameText(connection.GetState_Method(), "file")) {
                    //try to find the proxy by URL
                    return GetSharpSvnProxyByUrlOrWorkingCopy(connection.GetState_AsURL()) ?? GetDefaultSvnProxy();
                }
                return GetDefaultSvnProxy();
            } else if (!urlNotEmpty && workingCopyFullPathNotEmpty) {
                var workingCopyFullPath = connection.GetState_WorkingCopyFullPath();
                //try to find the proxy by working copy
                string repositoryRoot;
                // repositoryRoot holds the value from the last GetInfo call made, whether that
                // call succeeded or not; when the input is empty it is String.Empty.
                ISharpSVNProxy sharpSvnProxy = GetSharpSvnProxyByUrlOrWorkingCopy(workingCopyFullPath, out repositoryRoot) ?? GetDefaultSvnProxy();
                //if it is a badly configured path like this file://D:/Work/test
                //correct it is file:///D:/Work/test
                //guess if it is file URL 
                if (!String.IsNullOrEmpty(repositoryRoot)) {
                    // A working copy of a file repository gets a second, stricter probe that needs
                    // the same version to read both the root URL and the working copy.
                    if (IsFileRepository(repositoryRoot)) {
                        //try to find the proxy by URL and working copy
                        var betterSharpSvnProxy = GetSharpSvnProxyByUrlAndWorkingCopy(repositoryRoot, workingCopyFullPath);
                        // When no single version reads both, the proxy found from the working copy
                        // alone is kept.
                        if (betterSharpSvnProxy != null) {
                            sharpSvnProxy = betterSharpSvnProxy;
                        }
                    }
                }
                return sharpSvnProxy;
            } else if (urlNotEmpty && workingCopyFullPathNotEmpty && VcsUtils.SameText(connection.GetState_Method(), "file")) {
                //try to find the proxy by URL and working copy
                return GetSharpSvnProxyByUrlAndWorkingCopy(connection.GetState_AsURL(), connection.GetState_WorkingCopyFullPath()) ?? GetDefaultSvnProxy();
            }
            // Reached when both URL and working copy are set but the method is not "file".
            return GetDefaultSvnProxy();
        }

        /// <summary>
        /// Parses the URI through a fresh SVNConnectionString so the method is worked out the same
        /// way as for real connections, then compares it with "file".
        /// </summary>
        private static bool IsFileRepository(string uri) {
            var connection = new SVNConnectionString();
            connection.SetState_AsURL(uri);
            return VcsUtils.SameText(connection.GetState_Method(), "file");
        }

        /// <summary>
        /// Convenience overload that discards the repository root.
        /// </summary>
        private static ISharpSVNProxy GetSharpSvnProxyByUrlOrWorkingCopy(string urlOrWorkingCopy) {
            string repositoryRoot;
            return GetSharpSvnProxyByUrlOrWorkingCopy(urlOrWorkingCopy, out repositoryRoot);
        }

        /// <summary>
        /// Tries 1.7, then 1.8, then 1.9, and returns the first proxy whose GetInfo succeeds, so a
        /// location that several versions can read gets the oldest of them. It returns null when
        /// none succeeds or when the input is null or empty.
        /// </summary>
        private static ISharpSVNProxy GetSharpSvnProxyByUrlOrWorkingCopy(string urlOrWorkingCopy, out string repositoryRoot) {
            if (String.IsNullOrEmpty(urlOrWorkingCopy)) {
                repositoryRoot = String.Empty;
                return null;
            }
            string uri, fileName, repositoryGuid, revision;
            // Each attempt overwrites the out values, so on a full failure repositoryRoot is what
            // the 1.9 attempt left.
            if (sharpSVNProxy17.GetInfo(urlOrWorkingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy17;
            }
            if (sharpSVNProxy18.GetInfo(urlOrWorkingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy18;
            }
            if (sharpSVNProxy19.GetInfo(urlOrWorkingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy19;
            }
            return null;
        }

        /// <summary>
        /// Returns the first version, in order 1.7, 1.8, 1.9, whose GetInfo succeeds for both the
        /// URL and the working copy. It returns null early only when both are empty; when only one
        /// is empty, the probe still runs and GetInfo decides.
        /// </summary>
        private static ISharpSVNProxy GetSharpSvnProxyByUrlAndWorkingCopy(string url, string workingCopy) {
            if (String.IsNullOrEmpty(url) && String.IsNullOrEmpty(workingCopy)) {
                return null;
            }
            string uri, repositoryRoot, fileName, repositoryGuid, revision;
            // The && short-circuits, so the working copy is probed only by a version that already
            // read the URL.
            if (sharpSVNProxy17.GetInfo(url, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision) &&
                sharpSVNProxy17.GetInfo(workingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy17;
            }
            if (sharpSVNProxy18.GetInfo(url, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision) &&
                sharpSVNProxy18.GetInfo(workingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy18;
            }
            if (sharpSVNProxy19.GetInfo(url, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision) &&
                sharpSVNProxy19.GetInfo(workingCopy, out uri, out repositoryRoot, out fileName, out repositoryGuid, out revision)) {
                return sharpSVNProxy19;
            }
            return null;
        }

        /// <summary>
        /// Maps the SvnVersion preference to a proxy; any value other than "1.7", "1.8" or "1.9"
        /// gets the 1.9 proxy.
        /// </summary>
        private static ISharpSVNProxy GetDefaultSvnProxy() {
            switch (SVNPreferences.GetInstance().SvnVersion)
            {
            case "1.9":
                return sharpSVNProxy19;
            case "1.8":
                return sharpSVNProxy18;
            case "1.7":
                return sharpSVNProxy17;
            default:
                return sharpSVNProxy19;
            }
        }

        /// <summary>
        /// Walks relativePath one folder at a time, extending a copy of the connection's working
        /// copy path (with backslashes) and its repository subdirectory (with slashes). For
        /// example, relativePath "lib/x" on working copy C:\wc visits C:\wc\lib and then
        /// C:\wc\lib\x. Each unversioned folder is first checked out from the matching repository
        /// path; only when that fails is it added. It returns false on the first failed add or on
        /// any exception.
        /// </summary>
        private bool AddAllDirectories(SVNConnectionString connectionString, string relativePath, List<string> filesAndDirectoriesToCommit, List<string> directoriesToRevert)
        {
            bool result = true;

            // Fills in URL details from the working copy when they are missing, before the copy is
            // taken, so the copy starts from a complete connection.
            GetInfoOnWorkingCopyIfNeeded(connectionString);

            // Copy connectionString so that we can modfy it for sub directories...
            SVNConnectionString connectionStringCopy = new SVNConnectionString();
            // Works on a copy so the caller's WorkingCopyFullPath and SubDirectoryInRepository
            // stay unchanged while they are extended per segment.
            connectionStringCopy.ImportFrom_Copy(connectionString);

            try
            {
                // Slashes are turned into backslashes first, so both "lib/x" and "lib\x" split
                // into the same segments.
                string[] split = SVNUtil.SlashesToBackSlashes(relativePath).Split('\\'); // NB Not Path.DirectorySeparatorChar, but backslash expected.

                foreach (string subDirectory in split)
                {
                    // Both paths grow together, so the local folder and its repository location
                    // stay paired for the checkout attempt.
                    connectionStringCopy.WorkingCopyFullPath = SVNUtil.AppendSubDirectory(connectionStringCopy.WorkingCopyFullPath, subDirectory, '\\');
                    connectionStringCopy.SubDirectoryInRepository = SVNUtil.AppendSubDirectory(connectionStringCopy.SubDirectoryInRepository, subDirectory, '/');

                    if (!IsInRepository(connectionStringCopy, connectionStringCopy.WorkingCopyFullPath))
                    {
                        // The checkout is tried quietly (logError false) because a failure is
                        // expected when the folder does not exist in the repository yet, and it
                        // leads on to the add.
                        if (!(this.Checkout(connectionStringCopy, false, false)))
                        {
                            string replyAdd;

                            // The add goes through the original connection's proxy, using the
                            // extended local path from the copy.
                            result = connectionString.SharpSVNProxy.Add(connectionStringCopy.WorkingCopyFullPath, true, false, out replyAdd);

                            // Stops at the first failed add; the folders already added stay
                            // recorded in both lists so the caller can undo them.
                            if (!result)
                            {
                                break;
                            }
                            // Only folders added here are recorded; folders that were checked out
                            // are not committed or reverted later.
                            filesAndDirectoriesToCommit.Add(connectionStringCopy.WorkingCopyFullPath);
                            directoriesToRevert.Add(connectionStringCopy.WorkingCopyFullPath);

                        }
                    }
                }
            }
            catch
            {
                // Any exception counts as failure; entries added to the lists before the throw
                // stay there for the caller's revert.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the preference default proxy because a new repository has no connection to choose a
        /// version from. It returns an empty string on success, or the proxy's reply otherwise.
        /// </summary>
        private string DoCreateRepository(CreateRepositorySettings settings)
        {
            string reply;
            if (!GetDefaultSvnProxy().CreateRepository(settings.Folder, out reply)) {
                return reply;
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds one file through the connection's proxy and records it for the later commit. On
        /// failure it shows the reply and returns afrFailed; the reply is also passed back through
        /// the out parameter.
        /// </summary>
        private AddedFileReturn AddFile(SVNConnectionString connectionString, string fileName, List<string> filesAndDirectoriesToCommit, out string reply)
        {
            AddedFileReturn result = AddedFileReturn.afrFailed;
            if (connectionString.SharpSVNProxy.Add(fileName, false, true, out reply))
            {
                result = AddedFileReturn.afrSuccess;
                filesAndDirectoriesToCommit.Add(fileName);
            }
            else
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            }
            return result;
        }

        /// <summary>
        /// Returns true when localFolderFullPath is already versioned. Otherwise it works out the
        /// folder's path relative to the working copy root, in slash form, and versions each
        /// missing folder along it through AddAllDirectories, which adds to the two lists.
        /// </summary>
        private bool LinkLocalFolderNoCommit(SVNConnectionString connectionString, string localFolderFullPath, List<string> filesAndDirectoriesToCommit, List<string> directoriesToRevert)
        {
            bool isInRepository = IsInRepository(connectionString, localFolderFullPath);

            if (!isInRepository)
            {
                // Both paths get a trailing delimiter before ExtractRelativePath compares them.
                string relativePath = SVNUtil.BackSlashesToSlashes(SVNUtil.ExtractRelativePath(SVNUtil.IncludeTrailingPathDelimiter(connectionString.WorkingCopyFullPath), SVNUtil.IncludeTrailingPathDelimiter(localFolderFullPath)));
                SVNUtil.AppendSubDirectory(SVNUtil.URLDecode(connectionString.ExportTo_URL("")), relativePath, '/');
                isInRepository = AddAllDirectories(connectionString, relativePath, filesAndDirectoriesToCommit, directoriesToRevert);
            }

            return isInRepository;
        }

        /// <summary>
        /// Commits exactly the collected paths, with error display on; success means Commit
        /// returned an empty reply.
        /// </summary>
        private bool CommitAdded(SVNConnectionString connectionString, string comment, List<string> filesAndDirectoriesToCommit)
        {
            VcsFileNames fileNames = new VcsFileNames();

            foreach (string s in filesAndDirectoriesToCommit)
                fileNames.Add(s);

            return this.Commit(connectionString, comment, fileNames, true) == String.Empty;
        }

        /// <summary>
        /// Reverts exactly the collected paths; success means the reply is null or empty.
        /// </summary>
        private bool RevertAdded(SVNConnectionString connectionString, string comment, List<string> filesAndDirectoriesToCommit)
        {
            VcsFileNames fileNames = new VcsFileNames();

            foreach (string s in filesAndDirectoriesToCommit)
                fileNames.Add(s);

            return String.IsNullOrEmpty(this.Revert(connectionString, fileNames));
        }

        /// <summary>
        /// Posts the host command "Client:CheckOutsideModifiedDocuments" through the DXP message
        /// router, with an empty parameter and no document view. Update calls it after an update
        /// when reloadFiles is set.
        /// </summary>
        private void PostReloadIfModifiedFilesMessage()
        {
            String name = "Client:CheckOutsideModifiedDocuments";
            String paramStr = string.Empty;

            DXP.Utils.MessageRouterPostCommandToModule(name, ref paramStr, (IServerDocumentView)null);
        }

        // Constructor
        protected SVNProxy()
        {
            // Protected, so instances come from GetInstance.
            gettingInfoLoopDetect = false;
        }

        // Static methods
        public static SVNProxy GetInstance(IVcsBackgroundThread thread = null)
        {
            // The thread argument only selects the slot; its value is not used otherwise.
            SVNProxy result = (thread == null) ? SVNProxy.instance : SVNProxy.backgroundInstance;

            // Each slot is created on its first request and reused after that.
            if (result == null)
            {
                result = new SVNProxy();

                if (thread == null)
                    SVNProxy.instance = result;
                else
                    SVNProxy.backgroundInstance = result;
            }

            return result;
        }

        // Instance methods
        public bool IsInRepository(SVNConnectionString connectionString, string localFolderFullPath)
        {
            // Asks the connection's proxy whether the local path is under version control.
            return connectionString.SharpSVNProxy.IsInRepository(localFolderFullPath);
        }

        /// <summary>
        /// Treats the repository as reachable when listing the connection's URL, non-recursively
        /// and with its credentials, gives a non-null list.
        /// </summary>
        public bool CheckRepository(SVNConnectionString connectionString, SvnRunFlags flags)
        {
            string reply;
            return connectionString.SharpSVNProxy.GetList(connectionString.ExportTo_URL(""), false, connectionString.UserName, connectionString.Password, out reply) != null;
        }

        public bool CheckRepositoryWithReply(SVNConnectionString connectionString, SvnRunFlags flags, out string reply)
        {
            // Unlike CheckRepository, this passes the proxy's reply back to the caller.
            return connectionString.SharpSVNProxy.CheckRepository(connectionString.UserName, connectionString.Password, connectionString.ExportTo_URL(""), out reply);
        }

        /// <summary>
        /// Tries a listing first and falls back to the proxy's CheckRepository. The error shown
        /// comes from whichever call ran last.
        /// </summary>
        public bool CheckRepositoryShowError(SVNConnectionString connectionString, ErrorSet errorIgnore = null)
        {
            string reply;
            bool result = connectionString.SharpSVNProxy.GetList(connectionString.ExportTo_URL(""), false, connectionString.UserName, connectionString.Password, out reply) != null;
            if (!result)
            {
                result = connectionString.SharpSVNProxy.CheckRepository(connectionString.UserName, connectionString.Password, connectionString.ExportTo_URL(""), out reply);
            }
            if (!result)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            }
            return result;
        }

        public bool OpenProject(SVNConnectionString connectionString)
        {
            return false;
        }

        public void CloseProject(SVNConnectionString connectionString)
        {
            return;
        }

        /// <summary>
        /// Checks out from the full connection string into WorkingCopyFullPath. showDialog is
        /// passed to the proxy unchanged, and a failure is shown only when logError is true.
        /// </summary>
        public bool Checkout(SVNConnectionString connectionString, bool logError, bool showDialog)
        {
            string reply;
            bool success = connectionString.SharpSVNProxy.Checkout(connectionString.ExportTo_FullConnectionString(), connectionString.WorkingCopyFullPath, connectionString.UserName, connectionString.Password, showDialog, out reply);
            if (logError) {
                if (!success) {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");

                }
            }
            return success;
        }

        public bool Download(SVNConnectionString connectionString, string fileName)
        {
            return false;
        }

        public bool ShallowCheckOut(SVNConnectionString connectionString)
        {
            return false;
        }

        public string Import(SVNConnectionString connectionString, string directory, string comment)
        {
            return String.Empty;
        }

        /// <summary>
        /// Returns an empty string on success, or the proxy's reply on failure; nothing is shown
        /// here.
        /// </summary>
        public string Export(SVNConnectionString connectionString, string fileName, string directory)
        {
            string reply;
            if (!connectionString.SharpSVNProxy.Export(fileName, directory, out reply))
            {
                return reply;
            }
            return String.Empty;
        }

        public string ExportFolder(SVNConnectionString connectionString, string directory, bool logError, SvnRunFlags flags)
        {
            return String.Empty;
        }

        public string DeleteInRepository(SVNConnectionString connectionString, List<string> repositoryFullPaths, string comment)
        {
            return String.Empty;
        }

        /// <summary>
        /// Versions the working copy root, then each file's folder, then adds each file, collecting
        /// everything it added. When commit is set, it commits those items together with every
        /// requested file. If linking a folder or the commit fails, it reverts the collected items
        /// and deletes the admin folders of the folders it added. The result of AddFile is not
        /// checked; the method returns the reply from the last AddFile call, or an empty string.
        /// </summary>
        public string AddFiles(SVNConnectionString connectionString, string comment, IVcsFileNames fileNames, bool commit)
        {
            string reply = String.Empty;
            bool hasError = false;
            List<string> filesAndDirectoriesToCommit = new List<string>();
            List<string> filesAndDirectoriesToRevert = new List<string>();
            List<string> directoriesToRevert = new List<string>();

            // The root is linked first because each file's folder path is taken relative to
            // WorkingCopyFullPath.
            hasError = !LinkLocalFolderNoCommit(connectionString, connectionString.WorkingCopyFullPath, filesAndDirectoriesToCommit, directoriesToRevert);

            if (!hasError)
            {
                for (int i = 0; i < fileNames.GetCount(); i++)
                {
                    string next = fileNames.GetItems(i);
                    //try to add the file's folder

                    if (hasError = !LinkLocalFolderNoCommit(connectionString, Path.GetDirectoryName(next), filesAndDirectoriesToCommit, directoriesToRevert))
                        break;

                    // Runs only after the file's folder is versioned, since a file cannot be added
                    // under an unversioned folder.
                    AddFile(connectionString, next, filesAndDirectoriesToCommit, out reply);
                }
            }

            // Copied here, before the commit branch appends the requested files, so a revert
            // covers only the folders and files this call added.
            filesAndDirectoriesToRevert.AddRange(filesAndDirectoriesToCommit); // Don't have to remove undo those already undone

            if (commit && !hasError)
            {
                //make sure that the added files are in the correct list            
                for (int i = 0; i < fileNames.GetCount(); i++)
                {
                    string next = fileNames.GetItems(i);
                    // Requested files that were already versioned are not in the list yet;
                    // Contains keeps files that AddFile added from appearing twice.
                    if (!filesAndDirectoriesToCommit.Contains(next))
                    {
                        filesAndDirectoriesToCommit.Add(next);
                    }
                }

                // A failed commit sets hasError, so the block below undoes the additions.
                hasError = !this.CommitAdded(connectionString, comment, filesAndDirectoriesToCommit);
            }

            if (hasError)
            {
                // The SVN revert of the added items runs before the admin folders of the linked
                // folders are removed.
                RevertAdded(connectionString, comment, filesAndDirectoriesToRevert);
                RevertFolderLinks(directoriesToRevert);
            }

            return reply;
        }

        /// <summary>
        /// For each folder, a trailing backslash is added, and the ".svn" and "_svn" admin
        /// subfolders are deleted when they exist.
        /// </summary>
        public void RevertFolderLinks(List<string> fileNames)
        {

            foreach (string fileName in fileNames)
            {
                string folder = DXP.Utils.AddSlash(fileName, '\\');
                //problem when committing and\or updating folders (only dirs, not HEAD revisions )
                //#when files (non-directories) are added, the .svn directory is deleted and the data is stored in the parent folder's .svn/ folder under ./svn/props/list
                //#when folders/directories are added, the .svn directory is not deleted but is assigned an entry in ./svn/entries list. the file is state is set to "added" without the copyfrom attributes.
                //		the solution - remove the .svn folders and remove the entry under the parent folder's .svn/entries list
                if (System.IO.Directory.Exists(folder + ".svn"))
                {
                    System.IO.Directory.Delete(folder + ".svn");
                }

                if (System.IO.Directory.Exists(folder + "_svn"))
                {
                    System.IO.Directory.Delete(folder + "_svn");
                }
            }
        }
        /// <summary>
        /// Schedules the given files for deletion through the proxy and returns the proxy's result.
        /// An empty list returns true without doing anything. Before deleting, each existing file
        /// is renamed to "&lt;name&gt;.$$$"; a rename failure marks the file as in use and drops it
        /// from fileNames. A file that is both modified and out of date is updated first and left
        /// out if the update removed it. The finally block renames files back and reports in-use
        /// files and any SVN error.
        /// </summary>
        public bool Remove(SVNConnectionString connectionString, string comment, IVcsFileNames fileNames)
        {
            // An empty list counts as success.
            if (fileNames.GetCount() < 1)
            {
                return true;
            }

            bool result = false;
            string reply = string.Empty;

            var invalidFiles = new List<string>();

            var vcsFileNames = new VcsFileNames();
            try {

                // We need to find the files not checked in
                for (int fileIndex = fileNames.GetCount() - 1; fileIndex >= 0; fileIndex--) {
                    string fileName = fileNames.GetItems(fileIndex);

                    // Check if Out of Date File has changed and localy modified now
                    IVcsManager manager = null;
                    TVCSStatusSet localStatus;
                    // With no VCS manager the status set is empty, so the out-of-date special case
                    // never applies.
                    if (VcsUtils.GetVcsManager(ref manager)) {
                        localStatus = manager.GetDocumentStatus(fileName);
                    }
                    else {
                        localStatus = new TVCSStatusSet();
                    }

                    // Only files present on disk are renamed; missing files go straight on to the
                    // status check.
                    if (File.Exists(fileName))
                    {
                        string newName = fileName + ".$$$";
                        //Check if the file is missing
                        try
                        {
                            // The rename serves as a probe; a file that is locked, read-only or
                            // otherwise cannot be moved lands in the catch.
                            File.Move(fileName, newName);
                        }
                        catch
                        {
                            //build a message about the file that has may be missing or may be in use or it could be read-only
                            invalidFiles.Add(fileName);
                            // The dropped file is not processed further and is not added to
                            // vcsFileNames.
                            fileNames.Delete(fileIndex);
                            continue;
                        }
                    }

                    // Special case for out of date status
                    bool add = true;
                    // Needs both flags; a file that is only modified or only out of date is
                    // deleted as it stands.
                    if (localStatus.Contains(TVCSStatus.modified) && localStatus.Contains(TVCSStatus.outofdate)) {
                        VcsFileNames singleFileList = new VcsFileNames();
                        singleFileList.Add(fileName);
                        // force is true, so Update deletes and refetches a conflicted file without
                        // asking.
                        Update(connectionString, singleFileList, true, true);
                        // SVN update deletes the file. Lets see if this is the case
                        if (!File.Exists(fileName)) {
                            Melnotro.Controls.Wpf.MessageBox.ShowInfo(fileName + " was already removed remotely.", "Information");
                            add = false;
                        }
                    }
                    if (add)
                        vcsFileNames.Add(fileName);
                }

                // When no file remains, the proxy is not called and result stays false.
                if (vcsFileNames.GetCount() > 0) {
                    // The proxy's Delete runs while the renamed files are still under their "$$$"
                    // names.
                    result = connectionString.SharpSVNProxy.Delete(vcsFileNames, out reply);
                }

            }
            finally
            {
                // Runs whether the deletion succeeded or threw. fileNames no longer holds the
                // files dropped as in use, so only files that were renamed are moved back.
                for (int fileIndex = fileNames.GetCount() - 1; fileIndex >= 0; fileIndex--)
                {
                    string fileName = fileNames.GetItems(fileIndex);
                    string newName = fileName + ".$$$";
                    if (File.Exists(newName))
                    {
                        File.Move(newName, fileName);
                    }
                }

                // One in-use file gets a single-name message; several are joined with ", " into
                // one message.
                if (invalidFiles.Count == 1)
                {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(invalidFiles[0] + " could not be removed because it is currently in use.", "Error");
                }
                else if (invalidFiles.Count > 1)
                {
                    string files = string.Join(", ", invalidFiles);
                    Melnotro.Controls.Wpf.MessageBox.ShowError("The following files could not be removed because they are currently in use:\n\n" + files, "Error");
                }

                // The SVN error is shown only when the delete failed and the proxy gave a reply.
                if (!result && reply != string.Empty)
                {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                }
            }

            return result;
        }

        /// <summary>
        /// With files given, only those paths are committed; with none, the whole working copy at
        /// WorkingCopyFullPath is committed. It returns an empty string on success, or the reply,
        /// which is also shown when showError is true.
        /// </summary>
        public string Commit(SVNConnectionString connectionString, string comment, IVcsFileNames fileNames, bool showError = true)
        {
            string reply;
            bool success;
            if (fileNames.GetCount() > 0)
            {
                success = connectionString.SharpSVNProxy.Commit(connectionString.WorkingCopyFullPath, fileNames, comment, connectionString.UserName, connectionString.Password, out reply);
            }
            else 
            {
                success = connectionString.SharpSVNProxy.Commit(connectionString.WorkingCopyFullPath, comment, connectionString.UserName, connectionString.Password, out reply);
            }
            if (!success) {
                if (showError) {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                }
                return reply;
            }
            return String.Empty;
        }

        /// <summary>
        /// Updates the given files through the proxy. Any file that is both modified and in
        /// conflict is first confirmed with the user, or accepted without asking when force is
        /// true. "Yes" deletes the local copy before the update so a fresh version is fetched, "No"
        /// removes the file from fileNames (and so from the update), and "Cancel" returns false at
        /// once. Afterwards it optionally asks the host to reload modified documents.
        /// </summary>
        public bool Update(SVNConnectionString connectionString, IVcsFileNames fileNames, bool force, bool showError = true, bool reloadFiles = false)
        {
            List<string> toDelete = new List<string>();
            string reply;

            //if the file is modified and in conflict we need to delete it before we update it to get a fresh version
            for (int i = fileNames.GetCount() - 1; i >= 0; i--)
            {
                string fileName = fileNames.GetItems(i);

                IVcsManager manager = null;
                TVCSStatusSet localStatus;
                if (VcsUtils.GetVcsManager(ref manager))
                {
                    localStatus = manager.GetDocumentStatus(fileName);
                }
                else
                {
                    localStatus = new TVCSStatusSet();
                }

                if (localStatus.Contains(TVCSStatus.modified) && localStatus.Contains(TVCSStatus.conflict))
                {
                    TaskDialogResult result;
                    if (!force) {
                        result = SVNUtil.ConfirmNoYesCancel("File: " + fileName + " has changed.\nContinuing with the checkout may result in loss of changes.\n\nCheck this file out anyway?");
                    } else {
                        result = TaskDialogResult.Yes;
                    }

                    switch(result)
                    {
                    case TaskDialogResult.Yes:
                        toDelete.Add(fileName);
                        break;
                    case TaskDialogResult.No:
                        fileNames.Delete(i);
                        break;
                    case TaskDialogResult.Cancel:
                        // Returning here is safe for the files already confirmed, because
                        // deletions happen only after the loop ends.
                        return false;
                    }
                }
            }

            foreach (string file in toDelete)
            {
                // Files are deleted only after every file has been confirmed, so the proxy's
                // update recreates them from the repository.
                File.Delete(file);
            }

            bool res = connectionString.SharpSVNProxy.Update(fileNames, connectionString.UserName, connectionString.Password, out reply);
            if (!res && showError)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            }
            // The reload request is posted whether or not the update succeeded.
            if (reloadFiles) { 
                PostReloadIfModifiedFilesMessage();
            }

            return res;
        }

        /// <summary>
        /// Updates the files first and gives up if that fails. Then it marks each file resolved,
        /// stopping at the first failure. It returns the last result, so an empty list returns the
        /// update's result.
        /// </summary>
        public bool Resolve(SVNConnectionString connectionString, IVcsFileNames fileNames)
        {
            string reply;
            bool result = connectionString.SharpSVNProxy.Update(fileNames, connectionString.UserName, connectionString.Password, out reply);
            if (!result)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                return result;
            }

            for (int fileIndex = 0, count = fileNames.GetCount(); fileIndex < count; fileIndex++)
            {
                result = connectionString.SharpSVNProxy.Resolve(fileNames.GetItems(fileIndex), out reply);
                if (!result)
                {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string on success; on failure it returns the reply, shown only when
        /// showError is true.
        /// </summary>
        public string Move(SVNConnectionString connectionString, string source, string destination, bool showError = true)
        {
            string reply;
            if (connectionString.SharpSVNProxy.Move(source, destination, out reply))
            {
                return string.Empty;
            }
            if (showError)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            }
            return reply;
        }

        /// <summary>
        /// Updates the whole working copy at WorkingCopyFullPath; only a failure is shown.
        /// </summary>
        public bool BringToDate(SVNConnectionString connectionString)
        {
            string reply;
            bool success = connectionString.SharpSVNProxy.Update(connectionString.WorkingCopyFullPath, connectionString.UserName, connectionString.Password, out reply);
            if (success) {
                return success;
            }
            Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            return false;
        }

        /// <summary>
        /// Returns only whether GetInfo succeeded; the proxy's reply is not passed on or shown.
        /// </summary>
        public bool Info(SVNConnectionString connectionString, string fileName, IVcsBackgroundThread thread, 
            out string uri, out string repositoryRoot, out string repositoryGuid, out string revision)
        {

            string reply;

            bool success = connectionString.SharpSVNProxy.GetInfo(fileName,out uri, out repositoryRoot, out repositoryGuid, out revision, out reply);

            return success;
        }

        /// <summary>
        /// The proxy's boolean result is ignored, and the reply text is the only outcome; callers
        /// treat an empty reply as success. forceLock is passed through for the retry in Lock.
        /// </summary>
        private string DoLock(SVNConnectionString connectionString, IVcsFileNames fileNames, string comment, bool forceLock = false)
        {
            string reply;
            connectionString.SharpSVNProxy.Lock(fileNames, comment, forceLock, out reply);
            return reply;
        }

        /// <summary>
        /// Refreshes the status of the given files and collects those now marked out of date. It
        /// updates them with confirmation prompts (force false) and locks only them again. If no
        /// manager is available, no file is out of date or the update fails, it returns the
        /// original reply unchanged.
        /// </summary>
        private string HandleOutOfDateFiles(SVNConnectionString connectionString, IVcsFileNames fileNames, string comment, string reply)
        {
            string result = reply;
            IVcsManager manager = null;
            if (VcsUtils.GetVcsManager(ref manager))
            {
                manager.Refresh(fileNames);
                IVcsFileNames localFiles = new VcsFileNames();
                for (int i = 0, count = fileNames.GetCount(); i < count; i++)
                {
                    if (manager.GetDocumentStatus(fileNames.GetItems(i)).Contains(TVCSStatus.outofdate))
                    {
                        localFiles.Add(fileNames.GetItems(i));
                    }
                }
                if (localFiles.GetCount() > 0)
                {
                    // Only when the update succeeds is the lock retried; otherwise the original
                    // failure reply stands.
                    if (this.Update(connectionString, localFiles, false, true))
                    {
                        result = DoLock(connectionString, localFiles, comment);
                        if (result != String.Empty)
                        {
                            Melnotro.Controls.Wpf.MessageBox.ShowError(result, "SVN Error");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries a normal lock first. A reply containing "Lock failed: newer version of" offers to
        /// update and retry; any other non-empty reply offers a forced lock. Declining either
        /// prompt returns the first reply.
        /// </summary>
        public string Lock(SVNConnectionString connectionString, IVcsFileNames fileNames, string comment)
        {
            string reply = DoLock(connectionString, fileNames, comment);

            if (reply != String.Empty)
            {
                if (reply.IndexOf("Lock failed: newer version of") >= 0)
                {
                    if (Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(reply + "\nWould you like to perform an update and try again?", "Confirm", null))
                    {
                        reply = this.HandleOutOfDateFiles(connectionString, fileNames, comment, reply);
                    }
                }
                else if (Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(reply + "\nForce the lock?", "Confirm", null))
                {
                    reply = DoLock(connectionString, fileNames, comment, true);
                    if (reply != String.Empty)
                    {
                        Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                    }
                }
            }

            return reply;
        }

        /// <summary>
        /// Tries a normal unlock. A failure, or a success whose reply contains "warning", leads to
        /// a prompt to force the unlock. It returns an empty string when the last unlock attempt
        /// succeeded, or the failing reply otherwise. For example, a success with a warning that
        /// the user declines to force still returns an empty string.
        /// </summary>
        public string Unlock(SVNConnectionString connectionString, IVcsFileNames fileNames)
        {
            string result = String.Empty;
            string reply;
            bool wantForcedUnlock = false;

            if (connectionString.SharpSVNProxy.Unlock(fileNames, false, out reply)) {
                if (reply.IndexOf("warning") >= 0) {
                    wantForcedUnlock = true;
                }
                result = String.Empty;
            } else {
                result = reply;
                wantForcedUnlock = true;
            }
            //try forced unlock
            if (wantForcedUnlock) { 
                if (Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(reply + "\nForce the unlock?", "Confirm", null))
                {
                    if (connectionString.SharpSVNProxy.Unlock(fileNames, true, out reply)) {
                        result = String.Empty;
                    } else {
                        result = reply;
                        Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the log for url with the connection's credentials. A malformed url makes new Uri
        /// throw, and the catch turns that into false with logItems left null.
        /// </summary>
        public bool Log(SVNConnectionString connectionString, string url, IVcsBackgroundThread thread, out Collection<LogItem> logItems)
        {
            logItems = null;
            try
            {
                string reply;
                return connectionString.SharpSVNProxy.GetLog(new Uri(url), connectionString.UserName, connectionString.Password, out logItems, out reply);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Matches GetLocalStatus except for the last argument passed to the proxy, which is true
        /// here and false there.
        /// </summary>
        public TVCSStatusSet GetStatus(SVNConnectionString connectionString, string fileName, IVcsBackgroundThread thread, IVcsProject vcsProject)
        {
            return connectionString.SharpSVNProxy.GetStatus(fileName, connectionString.UserName, connectionString.Password, true);
        }

        public TVCSStatusSet GetLocalStatus(SVNConnectionString connectionString, string fileName, IVcsProject vcsProject)
        {
            return connectionString.SharpSVNProxy.GetStatus(fileName, connectionString.UserName, connectionString.Password, false);
        }

        /// <summary>
        /// For an existing directory, and only when a background thread is given, reports an empty
        /// status set for the directory and for each file in it, excluding the names "..", ".",
        /// ".svn" and "_svn".
        /// </summary>
        private void NegativelyCacheAllFilesInDirectory(string fileDirectory, IVcsBackgroundThread thread, IVcsProject vcsProject)
        {
            if (!Directory.Exists(fileDirectory))
            {
                return;
            }

            if (thread == null)
            {
                return;
            }

            // For directories that are not in the repository, report its files with an empty status...
            IVcsBackgroundThreadHelper.ReportStatus(thread, vcsProject, fileDirectory, new TVCSStatusSet());

            // The trailing backslash lets file names be appended directly when each status is
            // reported.
            fileDirectory = DXP.Utils.AddSlash(fileDirectory, '\\');

            string[] files = Directory.GetFiles(fileDirectory);
            for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
            {
                // _svn and .svn are special admin folders, no need to decorate these...
                string fileName = Path.GetFileName(files[fileIndex]);
                if (fileName != ".." && fileName != "." && fileName != ".svn" && fileName != "_svn")
                {
                    IVcsBackgroundThreadHelper.ReportStatus(thread, vcsProject, fileDirectory + fileName, new TVCSStatusSet());
                }
            }
        }

        /// <summary>
        /// Returns an empty status set for a bare file name, which has no directory part. For a
        /// folder that is not versioned, it reports empty statuses for the whole folder on the
        /// background thread and returns an empty set. Otherwise the proxy computes the status,
        /// with prefetch through the thread.
        /// </summary>
        public TVCSStatusSet GetStatusWithPrefetch(SVNConnectionString connectionString, string fileName, IVcsBackgroundThread thread, IVcsProject vcsProject)
        {
            TVCSStatusSet result = new TVCSStatusSet();

            string fileDirectory = Path.GetDirectoryName(fileName);
            if (fileDirectory == String.Empty)
            {
                return result;
            }

            // Unversioned folders are reported here without calling the proxy's status query.
            if (!IsInRepository(connectionString, fileDirectory))
            {
                NegativelyCacheAllFilesInDirectory(fileDirectory, thread, vcsProject);
                return result;
            }

            result = connectionString.SharpSVNProxy.GetStatusWithPrefetch(thread, vcsProject, fileName, connectionString.UserName, connectionString.Password);

            return result;
        }

        public string[] GetStatusString(SVNConnectionString connectionString, string fileName)
        {
            return connectionString.SharpSVNProxy.GetStatusString(fileName, connectionString.UserName, connectionString.Password);
        }

        /// <summary>
        /// Builds the file's repository path from the manager's repository location of its folder
        /// plus "/" plus the file name, then has the proxy write that revision to revisionFileName.
        /// The revision string goes through Int32.Parse, so a non-numeric value throws
        /// FormatException.
        /// </summary>
        public bool ExtractRevision(SVNConnectionString connectionString, string fileName, string revision, string revisionFileName, IVcsProject vcsProject)
        {
            IVcsManager manager = null;
            VcsUtils.GetVcsManager(ref manager);

            string repositoryItemPath = manager.GetLocationInRepository(vcsProject, Path.GetDirectoryName(fileName)) + "/" + Path.GetFileName(fileName);
            return connectionString.SharpSVNProxy.ExtractRevision(repositoryItemPath, Int32.Parse(revision), revisionFileName);
        }

        /// <summary>
        /// Creates the directory at the connection's URL with the log message "Folder created". It
        /// returns an empty string on success, or the reply.
        /// </summary>
        public string CreateModule(SVNConnectionString connectionString)
        {
            string reply;
            if (connectionString.SharpSVNProxy.CreateDirectory(connectionString.ExportTo_URL(""), "Folder created", connectionString.UserName, connectionString.Password, out reply))
            {
                return string.Empty;
            }
            else
            {
                return reply;
            }
        }

        /// <summary>
        /// Removes the directory at the connection's URL with the log message "Folder deleted". It
        /// returns an empty string on success, or the reply.
        /// </summary>
        public string DeleteModule(SVNConnectionString connectionString)
        {
            string reply;
            if (connectionString.SharpSVNProxy.RemoveDirectory(connectionString.ExportTo_URL(""), "Folder deleted", connectionString.UserName, connectionString.Password, out reply))
            {
                return string.Empty;
            }
            else
            {
                return reply;
            }
        }

        /// <summary>
        /// modulePath is appended to the connection URL exactly as given, with no separator added.
        /// The result is the proxy's non-recursive listing, which CheckRepository treats as a
        /// failure when it is null.
        /// </summary>
        public IVcsFileNames GetModuleList(SVNConnectionString connectionString, string modulePath)
        {
            string reply;
            return connectionString.SharpSVNProxy.GetList(connectionString.ExportTo_URL("") + modulePath, false, connectionString.UserName, connectionString.Password, out reply);
        }

        /// <summary>
        /// Shows the create-repository dialog, starting from the folder parsed out of
        /// repositoryAddress, with TypeIsBDB set to false. It returns the DialogResult as an int:
        /// Cancel when the dialog is dismissed, Yes after a successful creation (with
        /// repositoryAddress rewritten to the chosen folder) and No when creation fails.
        /// </summary>
        public int CreateRepository(ref string repositoryAddress)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            SVNConnectionString defaultConnection = new SVNConnectionString();
            defaultConnection.ImportFrom_FullConnectionString(repositoryAddress);

            CreateRepositorySettings settings = new CreateRepositorySettings();
            settings.Folder = defaultConnection.FileRepositoryLocation;
            settings.TypeIsBDB = false;

            SVNCreateRepositoryForm form = new SVNCreateRepositoryForm();
            form.SetStateControls(settings);

            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // NOTE: did not Save Connection Info to preferences server or repository

                form.GetStateControls(settings);

                // repositoryAddress is updated only on success, so it stays unchanged after a
                // failure or a cancel.
                if (DoCreateRepository(settings) == String.Empty)
                {
                    result = System.Windows.Forms.DialogResult.Yes;
                    defaultConnection.FileRepositoryLocation = settings.Folder;
                    repositoryAddress = defaultConnection.ExportTo_FullConnectionString();
                }
                else
                {
                    result = System.Windows.Forms.DialogResult.No;
                }
            }

            return (int)result;
        }

        /// <summary>
        /// Same creation as CreateRepository without any dialog: the folder comes from
        /// repositoryAddress and the type from typeIsBDB. It returns an empty string on success, or
        /// the proxy's reply.
        /// </summary>
        public string CreateRepositorySilently(string  repositoryAddress, bool typeIsBDB)
        {
            SVNConnectionString defaultConnection = new SVNConnectionString();
            defaultConnection.ImportFrom_FullConnectionString(repositoryAddress);

            CreateRepositorySettings settings = new CreateRepositorySettings();
            settings.Folder = defaultConnection.FileRepositoryLocation;
            settings.TypeIsBDB = typeIsBDB;

            return DoCreateRepository(settings);
        }

        public bool SelectModule(SVNConnectionString connectionString, ref string module)
        {
            // The module choice comes back through the ref parameter.
            return SVNModuleSelectForm.Run(connectionString, ref module);
        }

        private string EscapePlusSigns(string url) {
            // Work around some the API bug where the '+' sign is not being escaped. 
            var result = string.Empty;
            if (url.StartsWith("svn+ssh:", StringComparison.OrdinalIgnoreCase)) {
                result = "svn+ssh:";
                // "svn+ssh:" is 8 characters long, so Substring(8) keeps everything after the
                // scheme.
                url = url.Substring(8);
            }
            result += url.Replace("+", "%2b");
            return result;
        }

        /// <summary>
        /// Only when the working copy path, without its trailing slash, is versioned does it read
        /// the URI and repository root and import them into the connection. An unversioned path
        /// returns false without a message; a GetInfo failure shows the reply.
        /// </summary>
        public bool GetInfoOnWorkingCopy(SVNConnectionString connectionString, IVcsBackgroundThread thread = null)
        {
            bool success = false;
            if (IsInRepository(connectionString, SVNUtil.RemoveSlash(connectionString.WorkingCopyFullPath)))
            {
                string uri, repositoryRoot, repositoryGuid, revision, reply;
                success = connectionString.SharpSVNProxy.GetInfo(connectionString.WorkingCopyFullPath, out uri, out repositoryRoot, out repositoryGuid, out revision, out reply);
                if (success) {
                    // Both values are escaped before import because they go into the connection's
                    // URL.
                    uri = EscapePlusSigns(uri);
                    repositoryRoot = EscapePlusSigns(repositoryRoot);
                    connectionString.ImportFrom_FullConnectionString(uri, repositoryRoot);
                } else {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                }
            }
            return success;
        }

        /// <summary>
        /// Fetches working copy info only when the connection has none yet. It returns false when
        /// the info was already present or when a nested call arrives while the guard is set, and
        /// the guard is cleared again afterwards.
        /// </summary>
        public bool GetInfoOnWorkingCopyIfNeeded(SVNConnectionString connectionString)
        {
            bool success = false;
            if (this.gettingInfoLoopDetect)
            {
                return success;
            }

            this.gettingInfoLoopDetect = true;

            if (!connectionString.HasConnectionInfo())
            {
                success = GetInfoOnWorkingCopy(connectionString);
            }
            this.gettingInfoLoopDetect = false;
            return success;
        }

        public bool List(SVNConnectionString connectionString, string repositoryFullPath, List<string> files, bool recursive = false)
        {
            string reply;
            // On success the items are appended to files, which is not cleared first; a null list
            // returns false and leaves files unchanged.
            IVcsFileNames list = connectionString.SharpSVNProxy.GetList(repositoryFullPath, recursive, connectionString.UserName, connectionString.Password, out reply);
            if (list != null)
            {
                // Copy to not have marshalling issues across out of proc.
                for (int i = 0, count = list.GetCount(); i < count; i++)
                    files.Add(list.GetItems(i));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Cleans each folder in turn and stops at the first failure, showing its reply. An empty
        /// list returns true.
        /// </summary>
        public bool CleanUp(SVNConnectionString connectionString, IVcsFileNames folders)
        {
            bool result = true;
            string reply = string.Empty;
            for (int fileIndex = 0, count = folders.GetCount(); fileIndex < count; fileIndex++)
            {
                result = connectionString.SharpSVNProxy.CleanUp(folders.GetItems(fileIndex), out reply);
                if (!result)
                {
                    Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string on success; on failure it shows the reply and returns it.
        /// </summary>
        public string Delete(SVNConnectionString connectionString, IVcsFileNames fileNames)
        {
            string reply;
            if (connectionString.SharpSVNProxy.Delete(fileNames, out reply))
            {
                return String.Empty;
            }
            Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            return reply;
        }

        /// <summary>
        /// Overload for callers that do not need the list of reverted files.
        /// </summary>
        public string Revert(SVNConnectionString connectionString, IVcsFileNames fileNames)
        {
            IVcsFileNames revertedFiles;
            return Revert(connectionString, fileNames, out revertedFiles);
        }

        /// <summary>
        /// revertedFiles is filled by the proxy; on failure the reply is shown and returned.
        /// </summary>
        public string Revert(SVNConnectionString connectionString, IVcsFileNames fileNames, out IVcsFileNames revertedFiles)
        {
            string reply;
            if (connectionString.SharpSVNProxy.Revert(fileNames, out revertedFiles, out reply))
            {
                return String.Empty;
            }
            Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            return reply;
        }

        /// <summary>
        /// Reverts the working copy to the given revision of the connection's full URL. The
        /// revision string goes through Int32.Parse, so a non-numeric value throws before the proxy
        /// is called.
        /// </summary>
        public string RevertToRevision(SVNConnectionString connectionString, string revision)
        {
            string workingCopyFullPath = connectionString.WorkingCopyFullPath;
            string url = connectionString.ExportTo_FullConnectionString();
            int revisionInt = Int32.Parse(revision);
            string reply;
            if (connectionString.SharpSVNProxy.RevertToRevision(workingCopyFullPath, url, revisionInt, out reply))
            {
                return string.Empty;
            }
            Melnotro.Controls.Wpf.MessageBox.ShowError(reply, "SVN Error");
            return reply;
        }

        public String GetOldPath(SVNConnectionString connectionString, String path)
        {
            return connectionString.SharpSVNProxy.GetOldPath(path);
        }

        public IVcsFileNames GetOldPaths(SVNConnectionString connectionString, IVcsFileNames fileNames)
        {
            return connectionString.SharpSVNProxy.GetOldPaths(fileNames);
        }

        /// <summary>
        /// Returns only the proxy's boolean; its reply is not passed on or shown.
        /// </summary>
        public bool TestConnection(SVNConnectionString connectionString, string target) {
            string reply;
            bool result = connectionString.SharpSVNProxy.TestConnection(target, connectionString.UserName, connectionString.Password, out reply);

            return result;
        }
    }
}
