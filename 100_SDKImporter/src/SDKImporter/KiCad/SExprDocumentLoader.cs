/*
 * Gives KiCad S-expression loaders typed access to node values and progress reporting over an
 * EDIFNode tree. Setting RootNode records the tag of the tree's last node as MaxTag. Each
 * NodeProcessed call stores the node's tag as LastProcessedTag and then calls DoProgress, so
 * loaders set RootNode before walking and report nodes as they go. All value readers go through
 * GetNodeValueOrNull, so a null node or a missing value gives null, or an empty string from
 * GetNodeValue.
 */
using System.Globalization;
using EDIF;
using SDKImporter.Common;

namespace SDKImporter.KiCad
{
    /// <summary>
    /// Base of the loaders of KiCad's S-expression files: reads values of a node, value 1 being the
    /// first after the node's name, and counts walked nodes for progress.
    /// </summary>
    internal abstract class SExprDocumentLoader : DocumentLoader
    {
        private EDIFNode rootNode;

        protected SExprDocumentLoader(Document document) : base(document)
        {
        }

        protected EDIFNode RootNode
        {
            get { return rootNode; }
            set
            {
                rootNode = value;
                // Setting a null root resets MaxTag to 0, so LastTag is never called with null.
                MaxTag = value == null ? 0 : LastTag(value);
            }
        }

        private static int LastTag(EDIFNode node)
        {
            // Only the last child is followed at each level, so MaxTag is the tag of the leaf
            // reached by always taking the last branch, whatever tags earlier branches carry.
            return node.Childs.Count == 0 ? node.Tag : LastTag(node.Childs[node.Childs.Count - 1]);
        }

        protected void NodeProcessed(EDIFNode node)
        {
            LastProcessedTag = node.Tag;
            DoProgress();
        }

        protected EDIFNode GetNodeChildByName(EDIFNode node, string name)
        {
            // Returns the first child whose name matches, or null when none matches or the node is
            // null.
            return node?.Childs.Find(child => child.NameIs(name));
        }

        protected string GetNodeValueOrNull(EDIFNode node, int index = 1)
        {
            return node?.GetValue(index);
        }

        protected string GetNodeValue(EDIFNode node, int index = 1)
        {
            return GetNodeValueOrNull(node, index) ?? string.Empty;
        }

        protected int? GetNodeValueAsInt(EDIFNode node, int index = 1)
        {
            int value;
            // Uses the invariant culture and integer style: "12" gives 12, while "1.5", "abc" or a
            // missing value give null.
            return int.TryParse(GetNodeValueOrNull(node, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
        }

        protected double? GetNodeValueAsCoord(EDIFNode node, int index = 1)
        {
            double value;
            // Float style with the invariant culture reads "1.27" and "-2e-3", but "1,27" is not a
            // number here and gives null.
            return double.TryParse(GetNodeValueOrNull(node, index), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
        }

        protected bool? GetNodeValueAsBool(EDIFNode node, int index = 1)
        {
            // The match is exact, so only lowercase "yes"/"true" and "no"/"false" count; "Yes",
            // any other text and a missing value give null.
            switch (GetNodeValueOrNull(node, index))
            {
                case "yes":
                case "true":
                    return true;
                case "no":
                case "false":
                    return false;
                default:
                    return null;
            }
        }
    }
}
