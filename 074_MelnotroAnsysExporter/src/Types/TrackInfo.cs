/*
 * Plain data for one straight track: its layer, net, width and the two endpoints used for joining
 * paths.
 */
using System.Windows;

namespace Melnotro.Ansys.Exporter.Types
{
    internal class TrackInfo
    {
        public string LayerName { get; set; }
        public string NetName { get; set; }
        public int LineWidth { get; set; }
        public Point P1 { get; set; }
        public Point P2 { get; set; }
    }
}
