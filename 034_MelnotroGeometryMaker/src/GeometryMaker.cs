/*
 * Builds and draws a tree of named geometry groups. Each Node pairs a group context with its child
 * nodes. The root has no context and only holds the top-level groups, and a dictionary maps each
 * context back to its node so callers can pass a context as a parent. Groups are found or created
 * by id under a parent, cleared by id with their whole subtree disposed, and drawn depth first in
 * insertion order. WorldTransform goes to every group created after it is set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Melnotro.GeometryMaker.GeometryItem;
using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Keeps a tree of named geometry groups, each recorded through its own GeometryGroupContext,
    /// and draws them parent before child in the order they were made.
    /// </summary>
    public class GeometryMaker : I2DGeometryMaker
    {
        private class Node
        {
            public IGeometryGroupContext Context;
            public readonly List<Node> Children = new List<Node>();
        }

        private readonly Node root = new Node();
        /// <summary>
        /// Holds every node except the root; Remove takes entries out, so cleared contexts leave it
        /// too.
        /// </summary>
        private readonly Dictionary<IGeometryGroupContext, Node> nodes = new Dictionary<IGeometryGroupContext, Node>();

        public IDrawTransform WorldTransform { get; set; }

        public IGeometryGroupContext CreateOrFindGroup(IGeometryGroupContext parent, string groupId)
        {
            CreateOrFindEmptyGroup(parent, groupId, out var group);
            return group;
        }

        /// <summary>
        /// True when the group is new or holds nothing yet, so that the caller draws into it.
        /// </summary>
        public bool CreateOrFindEmptyGroup(IGeometryGroupContext parent, string groupId, out IGeometryGroupContext group)
        {
            // A null parent, or a context this maker does not hold, places the group at the top
            // level.
            var parentNode = parent != null && nodes.TryGetValue(parent, out var found) ? found : root;
            // Ids are matched only among siblings, so the same id may exist under different
            // parents.
            var node = parentNode.Children.FirstOrDefault(n => n.Context.Group.GroupId == groupId);
            if (node == null)
            {
                node = new Node { Context = new GeometryGroupContext(new GeometryItemsGroup(groupId, parentNode.Context?.Group), WorldTransform) };
                parentNode.Children.Add(node);
                nodes.Add(node.Context, node);
            }
            group = node.Context;
            // A found group counts as empty only if it has neither items nor child groups; a newly
            // made one always does.
            return group.Group.Items.Count == 0 && node.Children.Count == 0;
        }

        public bool HasGroup(string parentGroupId, string groupId, bool recursive)
        {
            // parentGroupId is searched at any depth. groupId is searched only among each match's
            // direct children unless recursive is set. An id that names no group gives false.
            return Find(root, parentGroupId, true).Any(p => Find(p, groupId, recursive).Any());
        }

        public void ClearGroup(string parentGroupId, string groupId)
        {
            // Both lists are copied first, because removing children while an iterator walks them
            // would break the enumeration.
            foreach (var parent in Find(root, parentGroupId, true).ToList())
            {
                foreach (var node in parent.Children.Where(n => n.Context.Group.GroupId == groupId).ToList())
                {
                    // Remove disposes the whole subtree and unregisters it before the node leaves
                    // its parent's list.
                    Remove(node);
                    parent.Children.Remove(node);
                }
            }
        }

        // Every caller measures for the screen (forPrecisionDraw false): GDI+ measures the same for both.
        public RawVector2 MeasureString(string text, FontInfo font, bool includeExtent = false, bool forPrecisionDraw = false)
        {
            // A 1×1 bitmap gives a Graphics to measure with, independent of any surface.
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // GenericTypographic leaves out the padding GDI+ adds around text; includeExtent
                // keeps that padding through GenericDefault.
                var format = includeExtent ? StringFormat.GenericDefault : StringFormat.GenericTypographic;
                var size = graphics.MeasureString(text, font.ToGdiMeasureFont(), PointF.Empty, format);
                // Scales from the measuring font to the requested size. If MeasureSize were 100
                // and Size 12, a measured width of 500 would become 60.
                var scale = (float)(font.Size / FontInfo.MeasureSize);
                return new RawVector2(size.Width * scale, size.Height * scale);
            }
        }

        public void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            Draw(root, graphics, drawRect, zoom);
        }

        private static void Draw(Node node, I2DGraphics graphics, RawRectangleF drawRect, float zoom)
        {
            node.Context?.Group.Draw(graphics, drawRect, zoom);
            foreach (var child in node.Children)
                Draw(child, graphics, drawRect, zoom);
        }

        private static IEnumerable<Node> Find(Node node, string groupId, bool recursive)
        {
            foreach (var child in node.Children)
            {
                if (child.Context.Group.GroupId == groupId)
                    yield return child;
                if (recursive)
                    foreach (var found in Find(child, groupId, true))
                        yield return found;
            }
        }

        private void Remove(Node node)
        {
            // Children go first, so every group in the subtree is unregistered and disposed.
            foreach (var child in node.Children)
                Remove(child);
            nodes.Remove(node.Context);
            node.Context.Group.Dispose();
        }
    }
}
