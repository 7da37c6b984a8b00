/*
 * Finds an orthogonal, grid-stepped route between two points with a best-first search. Find seeds
 * a priority queue with first steps from the source. Search repeatedly takes the cheapest node and
 * expands it in every direction except straight back, while Move prices each step from turns,
 * obstacle costs and progress toward the destination. The best cost and arrival direction for each
 * cell live in Solutions, which Move writes and Search reads. RecoverSolution then follows those
 * arrival directions backwards from the destination. The queue and Solutions belong to the
 * instance and are cleared at the start of each Find, so one instance runs one search at a time.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Rt_Schematic;
using LogManager = NLog.LogManager;
using Logger = NLog.Logger;

namespace Melnotro.Sch.Core.Router
{
    public class RouterPathSearch
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IRouteCanvas canvas;
        private readonly ObstacleCollection obstacles;
        private readonly Solutions solutions = new Solutions();
        private readonly PriorityQueue<QueueNode> queue = new PriorityQueue<QueueNode>(1024 * 256);
        /// <summary>
        /// Step offsets indexed by the integer value of a TLeftRightSide: entries 0 and 1 move X by
        /// minus and plus one grid, and entries 2 and 3 move Y by plus and minus one grid.
        /// </summary>
        private readonly int[] moveX = new int[4];
        private readonly int[] moveY = new int[4];
        private Point locationSrc;
        private Point locationDst;
        private Orientations orientationDest;

        public RouterPathSearch(IRouteCanvas canvas, ObstacleCollection obstacles)
        {
            this.canvas = canvas;
            this.obstacles = obstacles;
            moveX[1] = canvas.Grid;
            moveX[0] = -canvas.Grid;
            moveX[2] = 0;
            moveX[3] = 0;
            moveY[1] = 0;
            moveY[0] = 0;
            moveY[2] = canvas.Grid;
            moveY[3] = -canvas.Grid;
        }

        private void Enqueue(PriorityQueue<QueueNode> q, QueueNode move)
        {
            q.Enqueue(move, move.Value);
        }

        private void EnqueueCheck(PriorityQueue<QueueNode> q, QueueNode move)
        {
            if (move != null)
            {
                q.Enqueue(move, move.Value);
            }
        }

        /// <summary>
        /// Distance in grid steps; with a grid of 10, (0,0) to (30,20) gives 50 / 10 = 5.
        /// </summary>
        private int ManhattanDistance(Point p1, Point p2)
        {
            return (Math.Abs(p1.X - p2.X) + Math.Abs(p1.Y - p2.Y)) / canvas.Grid;
        }

        private int ManhattanDistanceSimple(Point p1, Point p2)
        {
            return Math.Abs(p1.X - p2.X) + Math.Abs(p1.Y - p2.Y);
        }

        /// <summary>
        /// Estimates route cost in grid steps. The bare distance counts only when the two
        /// orientations are opposite, the points share a row or column, and the source faces toward
        /// the target. Any other case adds 5, the plain turn cost in Move. For example, with a grid
        /// of 10, (0,0) to (40,0) scores 4 in the straight case and 9 otherwise.
        /// </summary>
        public int PossibleBestSolutionScore(Point location1, TLeftRightSide orientation1, Point location2, TLeftRightSide orientation2)
        {
            var dist = ManhattanDistance(location1, location2);
            if (GeometryUtils.Opposite(orientation1) == orientation2)
            {
                if (location1.Y == location2.Y)
                {
                    if (orientation1 == TLeftRightSide.eRight && location1.X <= location2.X ||
                        orientation1 == TLeftRightSide.eLeft && location1.X >= location2.X)
                    {
                        return dist;
                    }
                }
                else if (location1.X == location2.X)
                {
                    if (orientation1 == TLeftRightSide.eTop && location1.Y <= location2.Y ||
                        orientation1 == TLeftRightSide.eBottom && location1.Y >= location2.Y)
                    {
                        return dist;
                    }
                }
            }

            return dist + 5;
        }

        /// <summary>
        /// Returns an empty RoutePath when either point lies outside the canvas or the two points
        /// are equal; eAny is rejected because a concrete start direction and end direction are
        /// needed.
        /// </summary>
        public RoutePath Find(Point location1, Orientations orientation1, Point location2, Orientations orientation2)
        {
            if (orientation1 == Orientations.eAny) throw new ArgumentException("Orientation = eAny", nameof(orientation1));
            if (orientation2 == Orientations.eAny) throw new ArgumentException("Orientation = eAny", nameof(orientation2));
            if (!canvas.IsInRange(location1.X, location1.Y)
                || !canvas.IsInRange(location2.X, location2.Y)
                || location1.Equals(location2))
            {
                return new RoutePath();
            }

            locationSrc = location1;
            locationDst = location2;
            // Stores the opposite of the end orientation, because Move compares it against the
            // direction in which the route arrives.
            orientationDest = orientation2.Opposite();

            obstacles.Reset(location1.X, location1.Y);
            obstacles.Reset(location2.X, location2.Y);

            var loc = location1;

            queue.Clear();
            solutions.Clear();
            // For each allowed start direction, a straight first step is seeded at base cost 0.
            // Perpendicular first steps also go through Move as turns, and start from base 200
            // unless source and destination lie on the perpendicular line, where turning at once
            // can lead straight there.
            foreach (var direction1 in orientation1.GetDirections())
            {
                var sub = new QueueNode(loc.X, loc.Y, 0, direction1, false);
                var sub2 = new QueueNode(loc.X, loc.Y, 200, direction1, false);

                EnqueueCheck(queue, Move(sub, direction1));
                if (direction1.IsHorizontal())
                {
                    var subJ = locationSrc.X == locationDst.X ? sub : sub2;

                    EnqueueCheck(queue, Move(subJ, TLeftRightSide.eTop));
                    EnqueueCheck(queue, Move(subJ, TLeftRightSide.eBottom));
                }
                else
                {
                    var subI = locationSrc.Y == locationDst.Y ? sub : sub2;

                    EnqueueCheck(queue, Move(subI, TLeftRightSide.eRight));
                    EnqueueCheck(queue, Move(subI, TLeftRightSide.eLeft));
                }
            }

            Search();

            return RecoverSolution(location1, location2);
        }

        /// <summary>
        /// Walks back from the destination, stepping against the arrival direction recorded for
        /// each cell, then reverses the points so the route runs from source to destination.
        /// </summary>
        private RoutePath RecoverSolution(Point srcLocation, Point dstLocation, bool merge = true)
        {
            var points = new List<Point>() {dstLocation};
            var currentPoint = dstLocation;
            while (currentPoint != srcLocation)
            {
                var d = (uint) GeometryUtils.Opposite(solutions.Get(currentPoint.X, currentPoint.Y).Direction);
                currentPoint = new Point(currentPoint.X + moveX[d], currentPoint.Y + moveY[d]);
                points.Add(currentPoint);
            }

            points.Reverse();

            if (merge)
            {
                // Drops the middle point of every collinear triple. It scans from the end, so a
                // removal never shifts points that are still to be checked; for example
                // (0,0),(10,0),(20,0),(20,10) becomes (0,0),(20,0),(20,10).
                for (var i = points.Count - 3; i >= 0; i--)
                {
                    var sameX = points[i].X == points[i + 1].X && points[i + 1].X == points[i + 2].X;
                    var sameY = points[i].Y == points[i + 1].Y && points[i + 1].Y == points[i + 2].Y;
                    if (sameX || sameY)
                    {
                        points.RemoveAt(i + 1);
                    }
                }
            }

            return new RoutePath(points, solutions.Get(dstLocation.X, dstLocation.Y).Value);
        }

        private void Search()
        {
            // Holds the destination's record itself, so its Value drops as Move finds cheaper
            // arrivals and the pruning test tightens during the search.
            var solution = solutions.Get(locationDst.X, locationDst.Y);
            var count = 0;

            while (queue.Count != 0)
            {
                var node = queue.Dequeue();
                ++count;
                var p = solutions.Get(node.X, node.Y);
                // A node is expanded only if no cheaper path has since claimed its cell and it
                // still beats the best known cost at the destination.
                if (p.Value >= node.Value && node.Value < solution.Value)
                {
                    p.Direction = node.Direction;
                    p.Value = node.Value;

                    foreach (var d in BasicTypes.AllDirections)
                    {
                        // Reversing is never allowed, so a route cannot fold back onto itself.
                        if (d == GeometryUtils.Opposite(node.Direction))
                        {
                            continue;
                        }

                        var newNode = Move(node, d);
                        if (newNode != null && canvas.IsInRange(newNode.X, newNode.Y))
                        {
                            Enqueue(queue, newNode);
                        }
                    }
                }
            }

            Logger.Warn("search positions count: {0}", count);
        }

        /// <summary>
        /// Prices one step from node in direction and records it in Solutions. It returns null when
        /// the target cell already holds a strictly lower cost; a tie overwrites the record.
        /// </summary>
        private QueueNode Move(QueueNode node, TLeftRightSide direction)
        {
            var value = node.Value;
            var firstTurnDone = node.FirstTurnDone;
            if (direction != node.Direction)
            {
                // A turn costs 500 where the current cell holds a connection and 5 elsewhere, so
                // routes avoid bending on existing connections.
                value += obstacles.GetConnection(node.X, node.Y) != 0
                    ? 500
                    : 5;
                
                // On the first turn only, one extra point is added for moving away from the nearer
                // canvas edge on that axis; for eRight, for example, when node.X is closer to MinX
                // than to MaxX.
                if (!firstTurnDone)
                {
                    switch (direction)
                    {
                        case TLeftRightSide.eRight:
                            if (node.X - canvas.MinX < canvas.MaxX - node.X)
                            {
                                value += 1;
                            }

                            break;

                        case TLeftRightSide.eLeft:
                            if (node.X - canvas.MinX > canvas.MaxX - node.X)
                            {
                                value += 1;
                            }

                            break;

                        case TLeftRightSide.eTop:
                            if (node.Y - canvas.MinY < canvas.MaxY - node.Y)
                            {
                                value += 1;
                            }

                            break;

                        case TLeftRightSide.eBottom:
                            if (node.Y - canvas.MinY > canvas.MaxY - node.Y)
                            {
                                value += 1;
                            }

                            break;
                    }

                    firstTurnDone = true;
                }
            }

            var dist = ManhattanDistanceSimple(new Point(node.X, node.Y), locationDst);
            var x1 = node.X + moveX[(int) direction];
            var y1 = node.Y + moveY[(int) direction];
            value += obstacles.Get(x1, y1);

            var dist2 = ManhattanDistanceSimple(new Point(x1, y1), locationDst);
            // Each step costs 1, then 1 is added when the step moves away from the destination and
            // 1 is subtracted otherwise, so a step toward it adds nothing net and a step away adds
            // 2, plus the obstacle cost of the target cell.
            value += 1;
            value += dist < dist2 ? 1 : -1;

            // Arriving at the destination from a direction outside orientationDest costs 200
            // extra, but only once a turn has been made.
            if (x1 == locationDst.X && y1 == locationDst.Y)
            {
                value +=
                    !orientationDest.HasFlag(direction.Convert()) && firstTurnDone
                        ? 200
                        : 0;
            }

            var s = solutions.Get(x1, y1);
            if (s.Value < value)
            {
                return null;
            }

            // Writing the record here is what RecoverSolution later follows, and what lets Search
            // throw away stale queue entries for this cell.
            s.Value = value;
            s.Direction = direction;

            return new QueueNode(x1, y1, value, direction, firstTurnDone);
        }

        /// <summary>
        /// Immutable queue entry; the queue is ordered by Value.
        /// </summary>
        private class QueueNode : PriorityQueueNode
        {
            public QueueNode(int x, int y, int value, TLeftRightSide direction, bool firstTurnDone)
            {
                X = x;
                Y = y;
                Value = value;
                Direction = direction;
                FirstTurnDone = firstTurnDone;
            }

            public int X { get; }

            public int Y { get; }

            public int Value { get; }

            public TLeftRightSide Direction { get; }

            public bool FirstTurnDone { get; }
        }
    }

    /// <summary>
    /// Best known cost and arrival direction for one grid cell.
    /// </summary>
    class Solution
    {
        public Solution()
        {
            // int.MaxValue / 2 marks the cell as not yet reached, since every real cost found is
            // below it.
            Value = int.MaxValue / 2;
        }

        public int Value { get; set; }

        public TLeftRightSide Direction { get; set; }

        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Direction);
        }
    }

    /// <summary>
    /// Records keyed by cell coordinates. Get creates a default record on first access, so it never
    /// returns null and even a read adds an entry.
    /// </summary>
    public class Solutions
    {
        private readonly Dictionary<(int x, int y), Solution> dp = new Dictionary<(int x, int y), Solution>();

        internal Solution Get(int x, int y)
        {
            if (!dp.TryGetValue((x, y), out var p))
            {
                dp[(x, y)] = p = new Solution();
            }

            return p;
        }

        public void Clear()
        {
            dp.Clear();
        }
    }
}
