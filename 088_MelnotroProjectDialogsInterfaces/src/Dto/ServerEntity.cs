/*
 * Base for server records such as Project and ServerFolder: GUID, HRID, creation and last-modified
 * times; the debugger shows it as HRID|GUID.
 */
using System;
using System.Diagnostics;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    [DebuggerDisplay("{HRID}|{GUID}")]
    public class ServerEntity
    {
        public string GUID { get; set; }

        public string HRID { get; set; }

        public DateTime CREATEDAT { get; set; }

        public DateTime LASTMODIFIEDAT { get; set; }
    }
}
