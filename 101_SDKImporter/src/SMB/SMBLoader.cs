/*
 * Reads a symbol text file line by line into a tree of SMBNode objects, stored as the Root of the
 * given SMBData. LoadFromFile opens the reader, and LoadNode then recurses once per "{" and
 * returns at the matching "}". Each ordinary line is held back in previousLine for one step, so
 * that a following "{" can use it as the name of the new child node. Otherwise the line is split
 * on spaces and stored in the node's Data. When a progress handler is attached, each line adds its
 * byte count to a running total, and the handler can cancel the load.
 */
using System.IO;
using SDKImporter.Common;
using SDKImporter.Zuken.CR5000;
using System;

namespace SDKImporter.SMB
{

    class SMBLoader
    {
        public SMBLoader()
        {
        }

        private LoaderStatus status;
        private SMBData fileData;

        public LoaderStatus Status { get => status; private set => status = value; }

        public void LoadFromFile(string fileName, SMBData data)
        {
            // The target is kept in a field because Load writes its Root after the whole tree has
            // been read.
            fileData = data;

            // The file length is only measured when a handler is attached, because only progress
            // reports read totalCount.
            if (null != OnProgress)
            {
                FileInfo fileInfo = new FileInfo(fileName);
                totalCount = fileInfo.Length;
            }

            // Passing true makes the reader detect the encoding from a byte order mark.
            using (StreamReader bStream = new StreamReader(fileName,true))
            {
                Load(bStream);
            }
        }

        private long totalCount;
        private long processedCount;

        int currentLineNumber;

        private void Load(StreamReader streamReader)
        {
            currentLineNumber = 0;
            // Root becomes null when the first line does not start with "$Version". An empty file
            // yields an empty node named "root".
            fileData.Root = LoadNode("root", streamReader);
        }

        private SMBNode LoadNode(string name, StreamReader streamReader)
        {
            string line;
            string previousLine=null;
            SMBNode node = new SMBNode { Name = name };
            // Only the first line read for the root is checked; child calls pass other names.
            bool rootFlag = name == "root";

            while ((line = streamReader.ReadLine())!=null)
            {
                if (rootFlag)
                {
                    if (!line.StartsWith("$Version"))
                    {
                        return null;
                    }
                }
                rootFlag = false;

                switch (line)
                {
                    case "{":
                        {
                            // For example, "$PropBox" followed by "{" creates a child node named
                            // "$PropBox", and that name line is not stored as data.
                            if (previousLine != null) //Master record
                            {
                                if (previousLine.StartsWith("$", System.StringComparison.OrdinalIgnoreCase) || previousLine.StartsWith("Lex", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    SMBNode child = LoadNode(previousLine, streamReader); //CHILD NODE
                                    node.Childs.Add(child); //ADD CHILD
                                    previousLine = null;
                                }
                                else //Unnamed list
                                {
                                    // For any other pending line, an unnamed child is read first,
                                    // and the pending line is then added to this node's Data.
                                    SMBNode child = LoadNode(string.Empty, streamReader); //CHILD NODE
                                    node.Childs.Add(child); //ADD CHILD
                                    if (previousLine!=null)
                                    {
                                        // Split(' ') keeps empty tokens when spaces repeat, so the
                                        // column positions used by the SMB classes follow the raw
                                        // spacing.
                                        node.Data.Add(previousLine.Split(' '));
                                    }
                                    previousLine = null;
                                    break;
                                }
                            }
                            else //Unnamad list
                            {
                                SMBNode child = LoadNode(string.Empty, streamReader); //CHILD NODE
                                node.Childs.Add(child); //ADD CHILD
                                if (previousLine != null)
                                {
                                    node.Data.Add(previousLine.Split(' '));
                                }
                                previousLine = null;
                                break;
                            }
                            break;
                        }
                    case "}":
                        {
                            // A pending line is flushed before returning; otherwise the last line
                            // of a block would be lost.
                            if (previousLine != null)
                            {
                                node.Data.Add(previousLine.Split(' '));
                            }

                            // Returning here resumes the parent's loop right after the child's
                            // closing brace, so "}" lines never reach the progress step below.
                            return node;
                        }
                    default:
                        {
                            if (previousLine != null)
                            {
                                node.Data.Add(previousLine.Split(' '));
                            }
                            previousLine = line;
                            break;
                        }
                }

                if (null != OnProgress)
                {
                    currentLineNumber++;
                    // Two bytes are added per line for the line break, so processedCount
                    // approximates the bytes consumed against totalCount.
                    int byteCount = streamReader.CurrentEncoding.GetByteCount(line);
                    bool cancel = false;
                    this.LineProcessed(byteCount + 2, out cancel);
                    if (cancel)
                    {
                        // On cancel, the node built so far goes back to its caller.
                        return node;
                    }
                }
            }
            // If the stream ends before a closing brace, the partial node is returned.
            return node; //RETURN CHILD NODE START
        }

        private void ProcessLine(string line)
        {
            string stockName = line.Split(' ')[0].ToUpper();

            switch (stockName)
            {
                case "$VERSION":
                case "LEXDATABASE":
                case "LEXZONE":
                case "LEXGRID":
                case "LEXSHEET":
                case "$LEXPROPERTYLIST":
                case "LEXPROPERTY":
                case "$LEXPROPBOXLIST":
                case "LEXPROPBOX":
                case "$LEXARCLIST":
                case "$LEXCIRCLELIST":
                case "$LEXTEXTLIST":
                case "$LEXPOLYLINELIST":
                case "LEXPOLYLINE":
                case "$POINT":
                case "$LEXPOLYGONLIST":
                case "$LEXFRAMELIST":
                case "$LEXCOMPONENTLIST":
                case "$LEXPINLIST":
                case "LEXSYMBPIN":
                case "$LEXNETLIST":
                    break;
                default:
                    break;
            }
        }

        public event ProgressDelegate OnProgress;

        /// <summary>
        /// The handler reports cancellation by setting Cancel on the arguments it receives.
        /// </summary>
        private void DoProgress(out bool cancel)
        {
            cancel = false;
            if (this.OnProgress != null)
            {
                ProgressEventArgs tArgs = new ProgressEventArgs(this.totalCount, this.processedCount);
                this.OnProgress(this, tArgs);
                cancel = tArgs.Cancel;
            }
        }

        private void LineProcessed(int byteCount, out bool cancel)
        {
            this.processedCount += byteCount;
            this.DoProgress(out cancel);
        }
    }
}
