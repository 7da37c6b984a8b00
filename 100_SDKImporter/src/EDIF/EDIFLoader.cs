/*
 * Turns S-expression text into a tree of nodes in one left-to-right pass, with the node being
 * filled as the cursor. An open parenthesis adds a numbered child one level deeper and descends
 * into it, and a closing one climbs back to the parent. Every list must be closed and every atom
 * must sit inside a list, or an ImporterException names the line. Progress is reported after each
 * closing parenthesis and once at the end.
 */
using System.IO;
using System.Text;
using SDKImporter.Common;

namespace EDIF
{
    /// <summary>
    /// Reads an S-expression file into a tree of EDIFNode: '(' opens a list, ')' closes it, atoms are
    /// split by white space, and "quoted" atoms keep their spaces and take \" and \\ escapes.
    /// </summary>
    internal class EDIFLoader
    {
        public event ProgressDelegate OnProgress;

        public void LoadFromFile(string fileName, EDIFNode root)
        {
            string text;
            try
            {
                text = File.ReadAllText(fileName);
            }
            catch (IOException e)
            {
                // Only IOException and its subclasses, such as a missing file, are turned into an
                // import error; other exceptions pass through unchanged.
                throw new ImporterException(string.Format("Can't read file '{0}': {1}", fileName, e.Message));
            }
            Load(text, root);
        }

        public void Load(string text, EDIFNode root)
        {
            EDIFNode current = root;
            int tag = 0;
            int line = 1;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\n')
                {
                    line++;
                    i++;
                }
                else if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(')
                {
                    // Tags count opening parentheses across the whole text from 1, so the first
                    // list gets 1 and the third, however it is nested, gets 3.
                    var node = new EDIFNode(current.Level + 1) { Tag = ++tag };
                    current.AddChild(node);
                    current = node;
                    i++;
                }
                else if (c == ')')
                {
                    // The root stands for the file itself, so reaching it means there are more
                    // closing than opening parentheses.
                    if (current == root)
                    {
                        throw new ImporterException(string.Format("Unexpected ')' at line {0}.", line));
                    }
                    current = current.Parent;
                    i++;
                    Progress(text.Length, i);
                }
                else if (c == '"')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (i < text.Length && text[i] != '"')
                    {
                        // A backslash is dropped and the next character is kept as it is, so \"
                        // does not end the atom and a backslash before n yields just n. A
                        // backslash that is the last character of the text is kept.
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            i++;
                        }
                        if (text[i] == '\n')
                        {
                            line++;
                        }
                        sb.Append(text[i++]);
                    }
                    if (i >= text.Length)
                    {
                        throw new ImporterException(string.Format("Unterminated string at line {0}.", line));
                    }
                    i++;
                    AddAtom(current, root, sb.ToString(), line);
                }
                else
                {
                    int start = i;
                    // An unquoted atom runs up to white space or a parenthesis, so (a b) gives
                    // atoms a and b, and a quote mark inside it is kept as an ordinary character.
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')')
                    {
                        i++;
                    }
                    AddAtom(current, root, text.Substring(start, i - start), line);
                }
            }
            if (current != root)
            {
                throw new ImporterException(string.Format("Unexpected end of file: '{0}' is not closed.", current.Name));
            }
            Progress(text.Length, text.Length);
        }

        private static void AddAtom(EDIFNode current, EDIFNode root, string atom, int line)
        {
            if (current == root)
            {
                throw new ImporterException(string.Format("Value '{0}' outside of a list at line {1}.", atom, line));
            }
            current.AddValue(atom);
        }

        private void Progress(int total, int done)
        {
            OnProgress?.Invoke(this, new ProgressEventArgs(total, done));
        }
    }
}
