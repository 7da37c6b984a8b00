/*
 * Spatial index over the axis-aligned bounds of T. Each node covers a rectangle and keeps a list
 * of objects. When a node's list exceeds ObjectsMax, the node splits into four equal quadrants and
 * pushes down every object that fits wholly inside one of them; objects that straddle a midline
 * stay at the node. Queries gather the objects on every node whose quadrant may touch the query,
 * then filter them with each object's own Intersect, so the tree only narrows the candidates.
 * Remove routes the same way as Add, which finds the object only while its bounds are the same as
 * when it was inserted.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
    /// Quadtree - 2D spatial index
    ///
    /// A quadtree is a tree data structure in which each internal node has exactly four children: northeast, northwest,
    /// southeast, and southwest, these nodes represent two-dimensional regions. Quadtrees are the two-dimensional
    /// analog of octrees and are most often used to partition a two-dimensional space by recursive subDividing it into four quadrants.
    /// The lowest node on quadtree is called a node-leaf or leaf which contains a number of objects up to certain limit.
    /// The indexes on the quadtree are widely used in the engineering of spatial data systems, e. g. 2D applications
    /// like DesignForm Print, Progecad or AutoCAD, where the system is concerned with two dimensions.
    /// Most 2D applications use the 2d-based quadtree which represents formally two dimensional indexed spaces.
    public class QuadTree<T> where T : ISurfaceObject
    {
        /// <summary>
        /// A node holds up to this many objects before it tries to push them down; objects that
        /// straddle its midlines can keep it above this count.
        /// </summary>
        private const int ObjectsMax = 16;
        /// <summary>
        /// Nodes at this depth never split, so objects accumulate there without limit. The root is
        /// level 0.
        /// </summary>
        private const int LevelsMax = 32;
        private readonly int level;
        /// <summary>
        /// Lower-left corner and size of the node's region. Midlines sit at x + width/2 and y +
        /// height/2 using integer division.
        /// </summary>
        private readonly int x;
        private readonly int y;
        private readonly int width;
        private readonly int height;

        // node ids
        // [1]   | [0]
        // ------+------
        // [2]   | [3]
        private readonly QuadTree<T> [] nodes;

        /// <summary>
        /// Index order matches the diagram above. Split places the top quadrants at y + newHeight,
        /// so "top" means the larger y.
        /// </summary>
        private enum Node
        {
            eTopRight = 0,
            eTopLeft = 1,
            eBottomLeft = 2,
            eBottomRight = 3,
        }

        /// <summary>
        /// Converts corner coordinates to origin plus size for a root at level 0. Example:
        /// (0,0,1000,800) gives width 1000 and height 800, with midlines at x=500 and y=400.
        /// </summary>
        public QuadTree(int minX, int minY, int maxX, int maxY) : this(0, minX, minY, maxX - minX, maxY - minY)
        {
        }

        /// <summary>
        /// In a leaf this holds every object; in an inner node it holds only those that no single
        /// child quadrant can take.
        /// </summary>
        private readonly List<T> objects = new List<T>();

        private QuadTree(int level, int x, int y, int width, int height)
        {
            this.level = level;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            // All four slots stay null until Split, which fills all of them at once.
            nodes = new QuadTree<T>[4];
        }

        private void Split()
        {
            // Halving is integer division. Example: width 5 gives two children of width 2, but
            // routing still uses the parent midline x+2, so objects in the last unit go to the
            // right-hand child.
            int newWidth = width / 2;
            int newHeight = height / 2;

            // |1|0|
            // |2|3|
            nodes[(int) Node.eBottomRight] = new QuadTree<T>(level + 1, x + newWidth, y, newWidth, newHeight);
            nodes[(int) Node.eBottomLeft] = new QuadTree<T>(level + 1, x, y, newWidth, newHeight);
            nodes[(int) Node.eTopLeft] = new QuadTree<T>(level + 1, x, y + newHeight, newWidth, newHeight);
            nodes[(int) Node.eTopRight] = new QuadTree<T>(level + 1, x + newWidth, y + newHeight, newWidth, newHeight);
        }

        public bool IsLeaf()
        {
            // A split node always has all four children, so checking slot 0 is enough.
            return nodes[0] == null;
        }

        public void Add(T obj)
        {
            // On an inner node, an object that fits a single quadrant goes straight down; an
            // object that crosses a midline is kept here.
            if (!IsLeaf())
            {
                var node = GetSubNodeForAdd(obj);
                if (node != null)
                {
                    node.Add(obj);
                    return;
                }
            }

            objects.Add(obj);
            // Nothing splits while the node is within capacity or at the maximum depth.
            if (objects.Count <= ObjectsMax || level >= LevelsMax)
            {
                return;
            }

            if (IsLeaf())
            {
                // split only once, do not de-split even if we're able to move objects to nodes
                Split();
            }

            // The loop walks backwards so RemoveAt does not shift entries not yet visited. A
            // child's Add can split that child in turn, so the push-down may cascade down to
            // LevelsMax.
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                QuadTree<T> node = GetSubNodeForAdd(objects[i]);
                if (node == null)
                {
                    continue;
                }

                node.Add(objects[i]);
                objects.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns the child that holds the whole box, or null when the box touches or crosses a
        /// midline, since left and bottom need Max &lt; middle while right and top need Min &gt;=
        /// middle. Example: node 0..1000 with middleX 500 sends X 100..499 left, but X 400..600
        /// gets null. On a leaf the slots are null, so the result is null.
        /// </summary>
        private QuadTree<T> GetSubNodeForAdd(ISurfaceObject box)
        {
            QuadTree<T> newNode = null;
            var middleX = x + width / 2;
            var middleY = y + height / 2;
            if (box.Max.X < middleX)
            {
                if (box.Max.Y < middleY)
                {
                    newNode = nodes[(int) Node.eBottomLeft];
                }
                else if (box.Min.Y >= middleY)
                {
                    newNode = nodes[(int) Node.eTopLeft];
                }
            }
            else if (box.Min.X >= middleX)
            {
                if (box.Max.Y < middleY)
                {
                    newNode = nodes[(int) Node.eBottomRight];
                }
                else if (box.Min.Y >= middleY)
                {
                    newNode = nodes[(int) Node.eTopRight];
                }
            }

            return newNode;
        }

        /// <summary>
        /// Follows the same routing as Add. Removal relies on the object's Equals, so SurfacePoint
        /// matches by ObjId, point and sub-id and SurfaceSection by ObjId and both endpoints.
        /// </summary>
        public void Remove(T obj)
        {
            // Removal never merges children back into their parent.
            if (!IsLeaf())
            {
                QuadTree<T> node = GetSubNodeForAdd(obj);
                if (node != null)
                {
                    node.Remove(obj);
                    return;
                }
            }

            // List.Remove drops only the first equal entry and does nothing if none matches.
            objects.Remove(obj);
        }

        /// <summary>
        /// Collects candidates down the single path of quadrants containing the point, then keeps
        /// those whose own Intersect accepts it: a SurfacePoint needs an exact match, a
        /// SurfaceSection's box counts its edges.
        /// </summary>
        public List<T> CollidesWith(Point point)
        {
            var list = new List<T>();
            RetrieveInternal(point, list);
            // Filtering in reverse keeps the RemoveAt indices valid.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].Intersect(point))
                {
                    list.RemoveAt(i);
                }
            }

            return list;
        }

        /// <summary>
        /// Descends into every quadrant the box may touch, then keeps the objects whose Intersect
        /// accepts the box, where touching edges count.
        /// </summary>
        public List<T> CollidesWith(Box2 box)
        {
            var list = new List<T>();
            RetrieveInternal(box, list);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!list[i].Intersect(box))
                {
                    list.RemoveAt(i);
                }
            }

            return list;
        }

        private void RetrieveInternal(Box2 box, List<T> list)
        {
            list.AddRange(this.objects);
            if (!IsLeaf())
            {
                foreach (var node in GetCollideNodes(box))
                {
                    node.RetrieveInternal(box, list);
                }
            }
        }

        /// <summary>
        /// collidesLeft is true when the box reaches below middleY and collidesRight when it
        /// reaches at or above it; a box that spans a midline visits both sides. Example: with
        /// midlines 500/400, box X 450..550, Y 100..200 visits bottom-left and bottom-right only.
        /// </summary>
        private IEnumerable<QuadTree<T>> GetCollideNodes(Box2 box)
        {
            var nodeList = new List<QuadTree<T>>(4);
            var middleX = x + width / 2;
            var middleY = y + height / 2;
            var collidesLeft = box.Min.Y < middleY;
            var collidesRight = box.Max.Y >= middleY;
            if (box.Min.X < middleX)
            {
                if (collidesLeft)
                {
                    nodeList.Add(nodes[(int) Node.eBottomLeft]);
                }

                if (collidesRight)
                {
                    nodeList.Add(nodes[(int) Node.eTopLeft]);
                }
            }

            if (box.Max.X >= middleX)
            {
                if (collidesLeft)
                {
                    nodeList.Add(nodes[(int) Node.eBottomRight]);
                }

                if (collidesRight)
                {
                    nodeList.Add(nodes[(int) Node.eTopRight]);
                }
            }

            return nodeList;
        }

        /// <summary>
        /// Objects stored at every node along the path become candidates. On a leaf GetSubNode
        /// returns null and the recursion stops.
        /// </summary>
        private void RetrieveInternal(Point point, List<T> list)
        {
            list.AddRange(this.objects);
            var node = GetSubNode(point);
            node?.RetrieveInternal(point, list);
        }

        /// <summary>
        /// Exactly one child is chosen, and a point lying on a midline goes to the right or top
        /// quadrant.
        /// </summary>
        private QuadTree<T> GetSubNode(Point point)
        {
            QuadTree<T> newNode = null;
            var middleX = x + width / 2;
            var middleY = y + height / 2;
            var collidesLeft = point.Y < middleY;
            var collidesRight = point.Y >= middleY;

            if (point.X < middleX)
            {
                if (collidesLeft)
                {
                    newNode = nodes[(int) Node.eBottomLeft];
                }
                else if (collidesRight)
                {
                    newNode = nodes[(int) Node.eTopLeft];
                }
            }
            else if (point.X >= middleX)
            {
                if (collidesLeft)
                {
                    newNode = nodes[(int) Node.eBottomRight];
                }
                else if (collidesRight)
                {
                    newNode = nodes[(int) Node.eTopRight];
                }
            }

            return newNode;
        }

        /// <summary>
        /// Debug text: each node that holds objects prints its region, then its objects indented by
        /// depth (points as one coordinate, boxes as min and max). Children follow in index order
        /// 0..3, and every node appends a newline.
        /// </summary>
        public string Dump()
        {
            string indent = new string(' ', level * 2);
            string result = string.Empty;
            if (objects.Count != 0)
            {
                result += indent;
                result += $"T({level}):{x},{y} -> {x + width},{y + height}:\n";
                foreach (var obj in objects)
                {
                    indent = new string(' ', level * 2 + 1);
                    result += indent;
                    if (obj.Min == obj.Max)
                    {
                        result += $"{obj.Min} -> {obj.ToString()}\n";
                    }
                    else
                    {
                        result += $"({obj.Min},{obj.Max}) -> {obj.ToString()}\n";
                    }
                }
            }

            if (!IsLeaf())
            {
                foreach (var tree in nodes)
                {
                    result += tree.Dump();
                }
            }

            result += "\n";
            return result;
        }

        public void Clear()
        {
            // Split replaces all four children with fresh empty ones, so everything stored below
            // is dropped, and a former leaf becomes an inner node.
            Split();
            objects.Clear();
        }
    }
}
