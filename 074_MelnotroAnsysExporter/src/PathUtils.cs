/*
 * Joins loose two-point tracks into chains that meet end to end. GenerateTrackPaths indexes every
 * track under both endpoints and repeatedly takes a remaining track as a seed. It then walks
 * outward from each end of the seed with CollectTracks, removing each track from the index as it
 * is taken. Endpoints join only when their Point values are exactly equal.
 */
using Melnotro.Ansys.Exporter.Types;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Melnotro.Ansys.Exporter
{
    internal static class PathUtils
    {
        /// <summary>
        /// Removes the track from both endpoint lists. Emptied lists stay in the dictionary, which
        /// is why callers treat an empty list as "no track here".
        /// </summary>
        public static void RemoveTrackFromDict(TrackInfo track, Dictionary<Point, List<TrackInfo>> tracksDict)
        {
            List<TrackInfo> tracksAtPoint;
            if (tracksDict.TryGetValue(track.P1, out tracksAtPoint))
                tracksAtPoint.Remove(track);

            if (tracksDict.TryGetValue(track.P2, out tracksAtPoint))
                tracksAtPoint.Remove(track);
        }

        /// <summary>
        /// Seeds from the first non-empty list in dictionary enumeration order. It returns null
        /// once every list is empty, which ends the loop in GenerateTrackPaths.
        /// </summary>
        public static TrackInfo GetAndRemoveStartTrack(Dictionary<Point, List<TrackInfo>> tracksDict)
        {
            TrackInfo track = null;
            foreach (var tracksAtPoint in tracksDict.Values)
            {
                track = tracksAtPoint.FirstOrDefault();
                if (track != null)
                {
                    RemoveTrackFromDict(track, tracksDict);
                    break;
                }
            }
            return track;
        }

        /// <summary>
        /// At a branch point it takes the first listed track only; the other tracks stay in the
        /// index and later become parts of other paths.
        /// </summary>
        public static TrackInfo GetAndRemoveTrackAtPoint(Point point, Dictionary<Point, List<TrackInfo>> tracksDict)
        {
            List<TrackInfo> tracksAtPoint;
            if (!tracksDict.TryGetValue(point, out tracksAtPoint))
                return null;

            var track = tracksAtPoint.FirstOrDefault();
            if (track == null)
                return null;

            RemoveTrackFromDict(track, tracksDict);
            return track;
        }

        /// <summary>
        /// Returns P1 whenever the point is not P1, including when the point matches neither end.
        /// </summary>
        public static Point GetTrackOppositeEnd(Point point, TrackInfo track)
        {
            return track.P1 == point ? track.P2 : track.P1;
        }

        public static Point GetTracksCommonPoint(TrackInfo track1, TrackInfo track2)
        {
            if (track1.P1 == track2.P1 || track1.P1 == track2.P2)
                return track1.P1;
            if (track1.P2 == track2.P1 || track1.P2 == track2.P2)
                return track1.P2;

            // Returns (0,0) when the tracks share no endpoint.
            return new Point(0, 0);
        }

        /// <summary>
        /// Walks from startPoint, hopping to each track's far end until no unused track touches the
        /// current point. With reverse set, the list is flipped so that it ends at the track
        /// nearest startPoint.
        /// </summary>
        public static List<TrackInfo> CollectTracks(Point startPoint, Dictionary<Point, List<TrackInfo>> tracksDict, bool reverse)
        {
            var tracks = new List<TrackInfo>();

            var track = GetAndRemoveTrackAtPoint(startPoint, tracksDict);
            while (track != null)
            {
                tracks.Add(track);
                startPoint = GetTrackOppositeEnd(startPoint, track);
                track = GetAndRemoveTrackAtPoint(startPoint, tracksDict);
            }

            if (reverse)
                tracks.Reverse();

            return tracks;
        }

        /// <summary>
        /// Example: for A (0,0)-(1,0), B (1,0)-(2,0) and C (2,0)-(3,0), seeded with B, the walk
        /// from (1,0) collects [A], which reversed is still [A]. The walk from (2,0) collects [C],
        /// so the path is [A, B, C].
        /// </summary>
        public static List<List<TrackInfo>> GenerateTrackPaths(IEnumerable<TrackInfo> inputTracks)
        {
            var tracksDict = new Dictionary<Point, List<TrackInfo>>();
            foreach (var track in inputTracks)
            {
                List<TrackInfo> tracksAtPoint;
                if (!tracksDict.TryGetValue(track.P1, out tracksAtPoint))
                {
                    tracksAtPoint = new List<TrackInfo>();
                    tracksDict.Add(track.P1, tracksAtPoint);
                }
                tracksAtPoint.Add(track);

                if (!tracksDict.TryGetValue(track.P2, out tracksAtPoint))
                {
                    tracksAtPoint = new List<TrackInfo>();
                    tracksDict.Add(track.P2, tracksAtPoint);
                }
                tracksAtPoint.Add(track);
            }

            var allPaths = new List<List<TrackInfo>>();
            var startTrack = GetAndRemoveStartTrack(tracksDict);

            while (startTrack != null)
            {
                var path = new List<TrackInfo>();
                allPaths.Add(path);

                var firstTracks = CollectTracks(startTrack.P1, tracksDict, true);
                var secondTracks = CollectTracks(startTrack.P2, tracksDict, false);

                path.AddRange(firstTracks);
                path.Add(startTrack);
                path.AddRange(secondTracks);

                startTrack = GetAndRemoveStartTrack(tracksDict);
            }

            return allPaths;
        }
    }
}
