using System.Collections.Generic;

namespace SDKImporter.SMB
{
    /// <summary>
    /// A brace block of a symbol file: its header line ($ or Lex names, empty for an unnamed list), its own lines split
    /// on spaces, and its nested blocks.
    /// </summary>
    class SMBNode
    {
        public string Name { get; set; }

        public List<string[]> Data { get; } = new List<string[]>();

        public List<SMBNode> Childs { get; } = new List<SMBNode>();
    }
}
