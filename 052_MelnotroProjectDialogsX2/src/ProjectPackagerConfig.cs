/*
 * Holds the settings of a project packaging run as plain fields behind get/set method pairs,
 * exposed to COM so the host can read and update them. Nothing is validated or derived: each
 * getter returns whatever the matching setter last stored. Fields start at their defaults, null
 * for the archive file name and false for the flags, except unlinkFromServer, which starts true.
 */
using System.Runtime.InteropServices;
using RT_Workspace;

namespace Melnotro.ProjectDialogs.X2
{
    /// <summary>
    /// ClassInterfaceType.None means COM gets no generated class interface, so COM callers reach
    /// the object only through IProjectPackagerConfig.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    internal class ProjectPackagerConfig : IProjectPackagerConfig
    {
        string archiveFileName;

        /// <summary>
        /// Strings cross the COM boundary as BSTRs in both directions, on the getter's return and
        /// on the setter's argument.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetArchiveFileName()
        {
            return archiveFileName;
        }

        public void SetArchiveFileName([In, MarshalAs(UnmanagedType.BStr)] string argValue)
        {
            archiveFileName = argValue;
        }

        bool useAbsolutePaths;

        /// <summary>
        /// Booleans are marshaled as one-byte values (UnmanagedType.I1) rather than the default
        /// four-byte form, matching a one-byte native bool on the other side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetUseAbsolutePaths()
        {
            return useAbsolutePaths;
        }

        public void SetUseAbsolutePaths([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            useAbsolutePaths = argValue;
        }

        bool archiveGenerated;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetArchiveGenerated()
        {
            return archiveGenerated;
        }

        public void SetArchiveGenerated([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            archiveGenerated = argValue;
        }

        bool archiveOutputFolder;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetArchiveOutputFolder()
        {
            return archiveOutputFolder;
        }

        public void SetArchiveOutputFolder([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            archiveOutputFolder = argValue;
        }

        bool archiveHistory;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetArchiveHistory()
        {
            return archiveHistory;
        }

        public void SetArchiveHistory([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            archiveHistory = argValue;
        }

        bool archiveEDIF;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetArchiveEDIF()
        {
            return archiveEDIF;
        }

        public void SetArchiveEDIF([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            archiveEDIF = argValue;
        }

        bool archiveEntireProjectTree;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetArchiveEntireProjectTree()
        {
            return archiveEntireProjectTree;
        }

        public void SetArchiveEntireProjectTree([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            archiveEntireProjectTree = argValue;
        }

        bool copyFilesInDiffDrive;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetCopyFilesInDiffDrive()
        {
            return copyFilesInDiffDrive;
        }

        public void SetCopyFilesInDiffDrive([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            copyFilesInDiffDrive = argValue;
        }

        /// <summary>
        /// The only field with a non-default initial value: GetUnlinkFromServer returns true until
        /// a caller sets it false.
        /// </summary>
        bool unlinkFromServer = true;

        [return: MarshalAs(UnmanagedType.I1)]
        public bool GetUnlinkFromServer()
        {
            return unlinkFromServer;
        }

        public void SetUnlinkFromServer([MarshalAs(UnmanagedType.I1)] bool argValue)
        {
            unlinkFromServer = argValue;
        }
    }
}
