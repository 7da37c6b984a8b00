/*
 * Composes draw transforms into one. Coordinates, angles and zoom pass through the list from the
 * newest entry to the oldest, and ReverseZoom walks the list oldest first to undo that. Add
 * appends for good. Push appends for a scope, and disposing its result removes the last entry, so
 * scopes must be disposed in the reverse order of pushing.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Transforms applied one after another: the last pushed applies first, the first added last.
    /// </summary>
    public class StackTransform : IDrawTransform
    {
        private readonly List<IDrawTransform> transforms = new List<IDrawTransform>();

        public void Add(IDrawTransform transform)
        {
            transforms.Add(transform);
        }

        /// <summary>
        /// Disposing the result takes the transform off again.
        /// </summary>
        public IDisposable Push(IDrawTransform transform)
        {
            transforms.Add(transform);
            // Removes whatever entry is last when disposed, so disposals must mirror the pushes in
            // reverse order.
            return new EventDisposible(() => transforms.RemoveAt(transforms.Count - 1));
        }

        public double ReverseZoom(double value)
        {
            // Oldest first, the inverse of ApplyZoom, because the oldest transform was applied
            // last.
            for (int i = 0; i < transforms.Count; i++)
                value = transforms[i].ReverseZoom(value);
            return value;
        }

        public double ApplyZoom(double value)
        {
            for (int i = transforms.Count - 1; i >= 0; i--)
                value = transforms[i].ApplyZoom(value);
            return value;
        }

        public Point ApplyCoord(double x, double y)
        {
            ApplyCoordXY(ref x, ref y);
            return new Point(x, y);
        }

        public void ApplyCoordXY(ref double x, ref double y)
        {
            // Example: with the list [outer, inner], a point goes through inner first, then outer.
            for (int i = transforms.Count - 1; i >= 0; i--)
                transforms[i].ApplyCoordXY(ref x, ref y);
        }

        public Point ApplyCoord(Point point)
        {
            return ApplyCoord(point.X, point.Y);
        }

        public void ApplyRotation(ref double angle)
        {
            for (int i = transforms.Count - 1; i >= 0; i--)
                transforms[i].ApplyRotation(ref angle);
        }

        public void ApplyArcRotation(ref double startAngle, ref double endAngle)
        {
            for (int i = transforms.Count - 1; i >= 0; i--)
                transforms[i].ApplyArcRotation(ref startAngle, ref endAngle);
        }
    }
}
